using UnityEngine;

/// <summary>
/// A one-way link of a node to its destination. activeLine is the lit line.
/// </summary>
public class NodeConnection : MonoBehaviour
{
    [SerializeField]
    public Node destination;
    [SerializeField]
    public GameObject activeLine;

    public void SetConnectionActive(bool active)
    {
        activeLine.SetActive(active);
    }
}
