/*
 * Base component for a character the player drops onto a node. PlacedOntoNode links the peep and
 * the node to each other, parents the peep under the node's placement root, then plays its entry
 * speech, dialogue image and the "place" sound. OnGameBeginsSpecial and OnBurntOut only play
 * sounds and dialogue images. OnPacketReceived and OnBurntOut are virtual hooks that subclasses
 * override to change packets or the board.
 */
using UnityEngine;



public class Peep : MonoBehaviour
{
    [SerializeField]
    public string peepName;


    
    [SerializeField]
    public Node node;
    [SerializeField]
    public Sprite icon;
    [SerializeField]
    public string description;
    [SerializeField]
    public Sprite descriptionIcon;
    [SerializeField]
    public Sprite placedDialogueSprite;
    [SerializeField]
    public Sprite specialDialogueSprite;
    [SerializeField]
    public Sprite fizzleSprite;

    [SerializeField]
    public Sprite bigPortrait;


    [SerializeField]
    public AudioClip enterSpeechSFX;
    [SerializeField]
    public AudioClip fizzleSFX;
    [SerializeField]
    public AudioClip specialSFX;

    [SerializeField]
    public AudioSource audioSource;

    


    public void PlacedOntoNode(Node a_node)
    {
        // Both links are set so code holding either the peep or the node can reach the other.
        node = a_node;
        node.peep = this;

        //parent to node
        transform.SetParent(node.peepPlacementRoot);
        // Zero local position puts the peep exactly on the node's peepPlacementRoot, whatever its
        // world position was before.
        transform.localPosition = Vector3.zero;
        Debug.LogWarning("placed a peep onto " + node.transform.name);

        //show speech bubble
        if(placedDialogueSprite != null)
        {
            DialogueBar.instance.ShowDialogueImage(placedDialogueSprite, 3, bigPortrait);

        }

        if(audioSource && enterSpeechSFX)
        {
            audioSource.clip = enterSpeechSFX;
            // The entry line plays once; the special and fizzle clips reuse the same source and
            // keep whatever loop setting it has at that moment.
            audioSource.loop = false;
            audioSource.Play();
        }

        AudioControl.instance.FireSFX("place");

    }

    public void OnGameBeginsSpecial()
    {
        //show speech bubble
        if (audioSource && specialSFX)
        {
            audioSource.clip = specialSFX;
            audioSource.Play();

            // The special dialogue image is nested inside the audio check, so a peep with a
            // specialDialogueSprite but no specialSFX or audioSource shows nothing.
            if(specialDialogueSprite)
            {   
                DialogueBar.instance.ShowDialogueImage(specialDialogueSprite, 2, bigPortrait);

            }
        }
    }

    /// <summary>
    /// Empty here, so a plain Peep leaves packets unchanged.
    /// </summary>
    public virtual void OnPacketReceived(Packet p)
    {

    }

    /// <summary>
    /// Subclasses that override this without calling base skip the fizzle sound, the fizzle image
    /// and the "fizzle" effect.
    /// </summary>
    public virtual void OnBurntOut()
    {

        if (audioSource && fizzleSFX)
        {
            audioSource.clip = fizzleSFX;
            audioSource.Play();
        }

        if (fizzleSprite)
        {
            DialogueBar.instance.ShowDialogueImage(fizzleSprite, 2, bigPortrait);

        }

        AudioControl.instance.FireSFX("fizzle");

    }


}
