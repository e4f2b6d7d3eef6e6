using UnityEngine;

public class RNR_TimeAnimator : MonoBehaviour {
   
    public float newTimeScale;

	// Update is called once per frame
	void Update () {
        // Time.timeScale is global and keeps its last value after this stops updating. A value of
        // 0 pauses timed movement.
        Time.timeScale = newTimeScale;
	}
}
