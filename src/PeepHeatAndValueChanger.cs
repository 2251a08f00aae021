/*
 * Peep that adds its fixed extraHeat and extraValue to every packet it receives.
 */
using UnityEngine;

public class PeepHeatAndValueChanger : Peep 
{
    [SerializeField]
    public int extraValue;
    [SerializeField]
    public int extraHeat;
    public override void OnPacketReceived(Packet p)
    {
        p.heat += extraHeat;
        p.mojo += extraValue;
    }
    
}
