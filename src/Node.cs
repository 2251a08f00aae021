using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of the network. Sends each packet on to a neighbour other than the one it came from.
/// </summary>
public class Node : MonoBehaviour
{
    [SerializeField]
    public Peep peep;
    [SerializeField]
    public Transform peepPlacementRoot;
    [SerializeField]
    public List<NodeConnection> neighbours = new List<NodeConnection>();
    [SerializeField]
    public int heat;
    [SerializeField]
    public int maxHeat = 10;
    [SerializeField]
    public bool isAStartPoint;
    [SerializeField]
    public bool isAnEndPoint;

    public NodeConnection GetFirstNeighbourConnection()
    {
        if(neighbours.Count > 0)
        {
            return neighbours[0];
        }
        return null;
    }

    /// <summary>
    /// At maxHeat the placed peep burns out once: the node lets go of it first.
    /// </summary>
    public void AddHeat(int amount)
    {
        heat += amount;
        if(heat >= maxHeat && peep)
        {
            Peep burntOut = peep;
            peep = null;
            burntOut.OnBurntOut();
        }
    }

    /// <summary>
    /// arrived is false for a copy made here that is only sent on, so the peep never acts on it.
    /// </summary>
    public void OnPacketReceived(Packet p, bool arrived)
    {
        if(arrived)
        {
            if(peep)
            {
                peep.OnPacketReceived(p);
            }
            AddHeat(p.heat);
        }

        if(isAnEndPoint)
        {
            MojoProgress.instance.AddMojo(p.mojo);
            Destroy(p.gameObject);
            return;
        }

        List<Node> next = new List<Node>();
        foreach(NodeConnection nc in neighbours)
        {
            if(nc.destination != null && nc.destination != p.lastNodeVisited)
            {
                next.Add(nc.destination);
            }
        }

        if(next.Count == 0)
        {
            Destroy(p.gameObject);
            return;
        }

        p.lastNodeVisited = this;
        p.MoveToDestination(next[Random.Range(0, next.Count)]);
    }
}
