/*
 * UI button tied to one peep prefab. Awake puts the prefab's icon on the button and clears the
 * label. Each click instantiates a new copy, hands it to the PeepPlacer singleton and registers
 * this button there, so the placer can hide the button once that peep is placed.
 */
using UnityEngine;
using UnityEngine.UI;


public class PeepPlaceButton : MonoBehaviour
{
    public Peep peepRef;
    public Image buttonImage;
    public Text label;
    

    private void Awake()
    {
        if(peepRef)
        {
            if(peepRef.icon)
            {
                buttonImage.sprite = peepRef.icon;

            }

            if(label)
            {
                label.text = string.Empty;

            }
        }
    }

    public void ClickButton()
    {
        //instantiate this peep
        Peep peep = GameObject.Instantiate(peepRef);

        if(peep)
        {
            if(label)
            {
                label.text = string.Empty;
            }

            Debug.Log("preparing " + peep.peepName);
            PeepPlacer.instance.PrepareToPlace(peep);
            PeepPlacer.instance.currentPeepButton = this;
            AudioControl.instance.FireSFX("click");

        }
    }

}
