/*
 * Peep that multiplies the speed of every packet it receives by speedScalar. At the default 0.5, a
 * packet at speed 4 leaves at 2.
 */
using UnityEngine;

public class PeepSpeedChanger : Peep 
{
    [SerializeField]
    public float speedScalar = 0.5f;



    public override void OnPacketReceived(Packet p)
    {
        p.speed = p.speed * speedScalar;

    }
    
}
