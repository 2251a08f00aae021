using UnityEngine;

/// <summary>
/// Singleton that holds the levels' roots. Level numbers start at 1.
/// </summary>
public class NodeManager : MonoBehaviour
{
    [SerializeField]
    public static NodeManager instance;

    [SerializeField]
    public GameObject[] levels;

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
    /// A number with no level throws.
    /// </summary>
    public void LoadLevel(int level)
    {
        levels[level - 1].SetActive(true);
        PeepPlacer.instance.ShowPeepPlacementUI(true);
    }
}
