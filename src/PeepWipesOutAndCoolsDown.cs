/*
 * Peep whose burn-out replaces the base OnBurntOut, so its fizzle sound, fizzle image and "fizzle"
 * effect never play. Instead it spawns fxRef at its position and cuts the heat of every other
 * ordinary node by a fifth.
 */
using UnityEngine;

//on burning out, show an effect
//also cool down all other nodes
public class PeepWipesOutAndCoolsDown : Peep 
{

    [SerializeField]
    public GameObject fxRef;

    public override void OnBurntOut()
    {
        Debug.Log("wipe out man");
        if (fxRef)
        {
            GameObject go = GameObject.Instantiate(fxRef);
            if (go)
            {
                go.transform.position = transform.position;
            }

        }

        Node[] nodes = GameObject.FindObjectsOfType<Node>();
        foreach(Node n in nodes)
        {
            // The peep's own node, start points and end points keep their heat.
            if(n != node && !n.isAnEndPoint && !n.isAStartPoint)
            {
                // The fifth is rounded to a whole number. Heat 7 gives 1.4, which rounds to 1, so
                // the node drops to 6. Heat 2 gives 0.4, which rounds to 0, so nodes with low heat
                // do not change.
                int cooldown = Mathf.RoundToInt(n.heat * 0.2f);
                n.AddHeat(-cooldown);

            }

        }
    }
    
}
