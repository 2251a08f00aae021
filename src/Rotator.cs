using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField]
    public Vector3 rotationSpeed;

    // Update is called once per frame
    void Update()
    {
        // Scaling by deltaTime makes rotationSpeed degrees per second at any frame rate.
        transform.Rotate(rotationSpeed*Time.deltaTime);
    }
}
