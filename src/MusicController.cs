/*
 * Keeps the latest enabled music controller in a static instance, cleared when it is disabled;
 * StartIntro sets the intro source to loop and plays it.
 */
using UnityEngine;

/// <summary>
/// Singleton for the music.
/// </summary>
public class MusicController : MonoBehaviour
{
    [SerializeField]
    public static MusicController instance;

    [SerializeField]
    public AudioSource introSource;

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

    public void StartIntro()
    {
        introSource.loop = true;
        introSource.Play();
    }
}
