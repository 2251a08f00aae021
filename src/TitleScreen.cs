/*
 * Title menu, also reachable through the static instance. Start shows it, which plays the title
 * audio and the "cracka" effect, and hides the credits. Update copies the input field into
 * inputText every frame and closes the credits on a left click. ClickedGO checks that text as a
 * level number, then hides the screen with a 1.5 s music fade and asks NodeManager to load the
 * level. FadeAudioSourceToVolume changes the volume over time and stops the source once it has
 * faded to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TitleScreen : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and OnEnable and cleared in OnDisable, so other scripts see it only while the
    /// menu is enabled.
    /// </summary>
    [SerializeField]
    public static TitleScreen instance;

    [SerializeField]
    public string inputText;

    [SerializeField]
    public InputField inputField;

    [SerializeField]
    public GameObject screenRoot;

    [SerializeField]
    public AudioSource audioSource;

    [SerializeField]
    public GameObject creditsScreen;
    private bool showingCreditsScreen;


    private void Awake()
    {
        instance = this;
        showingCreditsScreen = false;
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
        Show(true);
        creditsScreen.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // ClickedGO reads this copy rather than the field, so it uses the text as it stood at the
        // last Update.
        inputText = inputField.text;

        if(showingCreditsScreen)
        {
            //if left click
            if(Input.GetMouseButtonDown(0))
            {
                // Any left click anywhere closes the credits, not only a click on the credits
                // panel.
                showingCreditsScreen = false;
                creditsScreen.gameObject.SetActive(false);
            }


        }
    }

    public void Show(bool on)
    {
        if(on)
        {
            AudioControl.instance.FireSFX("cracka");
            audioSource.Play();
        }
        else
        {
            // Hiding fades the title audio out instead of cutting it off; the screen root is
            // hidden at once, while the fade runs on.
            StartCoroutine(FadeAudioSourceToVolume(audioSource, 0, 1.5f));
        }

        screenRoot.gameObject.SetActive(on);
    }

    
    public void ClickedGO()
    {
        AudioControl.instance.FireSFX("click");

        // The field must hold a level's number. Otherwise the screen stays and no level loads.
        if(!int.TryParse(inputText, out int val) || val < 1 || val > NodeManager.instance.levels.Length)
        {
            // Example: with 5 levels, "3" loads level 3, while "0", "6" and "abc" all return here.
            return;
        }
        Debug.Log("loading: " + val);
        Show(false);
        NodeManager.instance.LoadLevel(val);

        
    }

    public void ClickedQuit()
    {
        AudioControl.instance.FireSFX("click");
        Application.Quit();
    }

    public void ClickedCredits()
    {
        AudioControl.instance.FireSFX("click");
        if(creditsScreen)
        {
            creditsScreen.SetActive(true);
            showingCreditsScreen = true;
            
        }     
        
    }

    /// <summary>
    /// Fades the volume from its current value to newVolume over interval seconds. Example: from 1
    /// to 0 over 1.5 s, the volume is 0.5 after 0.75 s.
    /// </summary>
    IEnumerator FadeAudioSourceToVolume(AudioSource source, float newVolume, float interval)
    {
        //fade out the currently playing audioSource
        if(source)
        {

            float originalVolume = source.volume;
            float timer = 0;
            while(timer < interval)
            {
                timer += Time.deltaTime;

                // The clamp keeps the last step from overshooting when the final frame takes timer
                // past interval.
                float t = Mathf.Clamp01(timer/interval);
                float vol = Mathf.Lerp(originalVolume, newVolume, t );

                source.volume = vol;

                // Waiting for the end of each frame gives one volume step per frame, paced by
                // Time.deltaTime.
                yield return new WaitForEndOfFrame();

            }

            // The source is stopped only when fading to exactly 0; a fade to any other volume
            // leaves it playing.
            if(newVolume == 0)
            {
                source.Stop();

            }

        }

        // This final yield adds one more frame before the coroutine ends.
        yield return null;
    }
}
