/*
 * Peep that spawns a new packet from packetRef at its own position for each packet it receives,
 * copies mojo, heat and speed into it, and passes it to its own node as a fresh arrival.
 */
using UnityEngine;

public class PeepPacketDuplicator : Peep 
{
    [SerializeField]
    public GameObject packetRef;

    


    public override void OnPacketReceived(Packet p)
    {
        GameObject  go = Instantiate(packetRef);
        go.transform.position = transform.position;

        //make it a clone
        Packet pack = go.GetComponent<Packet>();
        if(pack)
        {
            pack.mojo = p.mojo;
            pack.heat = p.heat;
            pack.speed = p.speed;
            // The copy is marked as having last visited this peep's node, so the node handles it
            // as if it had just come through here.
            pack.lastNodeVisited = node;
            node.OnPacketReceived(pack, false);
        }
    }
    
}
