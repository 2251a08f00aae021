/*
 * Victory overlay, also reachable through the static instance. Start hides it. Show(true) shows
 * it, plays the "musictrans" effect and stops every playing AudioSource under the MusicController.
 * While it is shown, any left click reloads the scene named "01".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class VictoryScreen : MonoBehaviour
{
    [SerializeField]
    public static VictoryScreen instance;

    [SerializeField]
    public GameObject victoryRoot;

    /// <summary>
    /// Gates the click check in Update, so clicks do nothing until Show(true) runs.
    /// </summary>
    bool isShowingVictory;


    private void Awake()
    {
        instance = this;
        isShowingVictory = false;
    }

    private void OnEnable()
    {
        instance = this;
    }

    private void OnDisable()
    {
        instance = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        victoryRoot.gameObject.SetActive(false);
    }

    public void Show(bool on)
    {
        victoryRoot.gameObject.SetActive(on);
        isShowingVictory = on;
        if(on)
        {
            AudioControl.instance.FireSFX("musictrans");
            // The controller is found by searching the scene; if none is found, only the
            // transition effect plays.
            MusicController mc = FindObjectOfType<MusicController>();
            if(mc)
            {
                // GetComponentsInChildren includes the controller's own object, so sources there
                // are stopped too. Sources on other objects, such as those AudioControl uses, keep
                // playing.
                AudioSource[] sources = mc.GetComponentsInChildren<AudioSource>();
                foreach(AudioSource s in sources)
                {
                    if(s.isPlaying)
                    {
                        s.Stop();
                    }
                }
            }
        }
    }

    private void Update()
    {
        if(isShowingVictory)
        {
            if(Input.GetMouseButtonDown(0))
            {
                // The scene is loaded by name and replaces the current one, so the next round
                // starts from the scene's initial state.
                SceneManager.LoadScene("01");
                

            }
        }
    }

}
