using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton speech bar. Shows an image with a portrait and hides itself after the given seconds;
/// a later call starts the time again.
/// </summary>
public class DialogueBar : MonoBehaviour
{
    [SerializeField]
    public static DialogueBar instance;

    [SerializeField]
    public GameObject barRoot;
    [SerializeField]
    public Image dialogueImage;
    [SerializeField]
    public Image portraitImage;

    private float hideTimer;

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

    void Start()
    {
        barRoot.SetActive(false);
    }

    void Update()
    {
        if(hideTimer > 0)
        {
            hideTimer -= Time.deltaTime;
            if(hideTimer <= 0)
            {
                barRoot.SetActive(false);
            }
        }
    }

    public void ShowDialogueImage(Sprite image, float seconds, Sprite portrait)
    {
        barRoot.SetActive(true);
        dialogueImage.sprite = image;
        portraitImage.sprite = portrait;
        portraitImage.gameObject.SetActive(portrait != null);
        hideTimer = seconds;
    }
}
