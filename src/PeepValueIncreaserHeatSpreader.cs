/*
 * Peep that adds extraMojoValue to each packet it receives, spawns a copy of fxRef at its own
 * position, and adds heatToNeighbours to the node at the far end of each connection from its node.
 */
using UnityEngine;

//on packet recieved, show an effect
//also make heat spread to neighbours
public class PeepValueIncreaserHeatSpreader : Peep 
{
    [SerializeField]
    public int extraMojoValue = 1;
    [SerializeField]
    public int heatToNeighbours = 1;
    [SerializeField]
    public GameObject fxRef;





    public override void OnPacketReceived(Packet p)
    {
        Debug.Log(peepName + " doing it");
        p.mojo += extraMojoValue;
        if(fxRef)
        {
            GameObject go = GameObject.Instantiate(fxRef);
            if(go)
            {
                go.transform.position = transform.position;
            }

        }

        // node is set by PlacedOntoNode, so a peep that has not been placed changes the packet but
        // spreads no heat.
        if(node)
        {
            foreach(NodeConnection nc in node.neighbours)
            {
                // Connections with no destination are skipped. Example: three connected neighbours
                // at the default of 1 each get +1 heat, and the peep's own node gets none from
                // this loop.
                if(nc.destination != null)
                {
                    nc.destination.AddHeat(heatToNeighbours);
                }
            }
        }

    }

    
}
