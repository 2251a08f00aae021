/*
 * Counts lifeTime down each frame and destroys the object once it reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lifetime : MonoBehaviour
{
    public float lifeTime;

    void Update()
    {
        lifeTime = lifeTime - Time.deltaTime;
        if (lifeTime <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
