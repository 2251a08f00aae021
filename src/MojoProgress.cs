using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton mojo bar. The mojo that reaches an end point fills it; at mojoToWin victory shows,
/// once.
/// </summary>
public class MojoProgress : MonoBehaviour
{
    [SerializeField]
    public static MojoProgress instance;

    [SerializeField]
    public GameObject root;
    [SerializeField]
    public Image fill;
    [SerializeField]
    public int mojoToWin = 20;

    private int mojo;
    private bool won;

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

    public void Show(bool on)
    {
        root.SetActive(on);
    }

    public void AddMojo(int amount)
    {
        mojo += amount;
        fill.fillAmount = Mathf.Clamp01((float)mojo / mojoToWin);

        if(!won && mojo >= mojoToWin)
        {
            won = true;
            VictoryScreen.instance.Show(true);
        }
    }
}
