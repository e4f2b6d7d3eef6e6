using UnityEngine;

/// <summary>
/// The timer only starts counting in Update, so the load fires on the first frame after LoadDelay
/// has elapsed.
/// </summary>
public class RNRLevelAutoLoader : MonoBehaviour
{
    // the delay to wait before loading
    public float LoadDelay = 1.0f;

    // the level to load after the delay
    public string LevelToLoad = "RNR_MainMenu";

    // the timer
    private float _timer;

    // Update is called once per frame
    private void Update()
    {
        // check if we've reached the delay
        if (_timer >= LoadDelay)
        {
            // disable this script
            enabled = false;
            // load the next levels
            Application.LoadLevelAsync(LevelToLoad);
        }
        else
        {
            // update the timer
            _timer += Time.deltaTime;
        }
    }
}
