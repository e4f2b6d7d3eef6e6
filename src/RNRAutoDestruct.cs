/*
 * Destroys its own game object LifeTime seconds after Start runs.
 */
using UnityEngine;

public class RNRAutoDestruct : MonoBehaviour
{
    public float LifeTime = 1f;
    
    void Start()
    {
        Destroy(gameObject, LifeTime);
    }
}
