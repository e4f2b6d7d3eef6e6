/*
 * Destroys its own game object at start unless the active save is in hard mode.
 */
using UnityEngine;

public class RNRHardmodeObject : MonoBehaviour
{
    private void Start()
    {
        if (!GlobalData.Instance.ActiveSaveData.IsHardMode)
        {
            Destroy(gameObject);
        }
    }
}
