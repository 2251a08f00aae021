using UnityEngine;

/// <summary>
/// Singleton for the sound effects, played by their clips' names.
/// </summary>
public class AudioControl : MonoBehaviour
{
    [SerializeField]
    public static AudioControl instance;

    [SerializeField]
    public AudioSource audioSource;
    [SerializeField]
    public AudioClip[] sfx;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        instance = this;
    }

    private void OnDisable()
    {
        instance = null;
    }

    /// <summary>
    /// A name with no clip plays nothing.
    /// </summary>
    public void FireSFX(string sfxName)
    {
        foreach(AudioClip clip in sfx)
        {
            if(clip.name == sfxName)
            {
                audioSource.PlayOneShot(clip);
                return;
            }
        }
    }
}
