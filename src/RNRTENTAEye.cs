using UnityEngine;

/// <summary>
/// One eye of the tentacle boss: the eye attack fires a bullet from it through its Spawner, and it
/// rolls whenever a tentacle is cut or regrows, then goes back to its default animation.
/// </summary>
public class RNRTENTAEye : MonoBehaviour
{
    public exSprite Sprite;
    public RNRBulletSpawner Spawner;
    public string EyeRollAnim = "Eye Roll";

    private bool _isRolling;

    public void BeginEyeRoll()
    {
        Sprite.spanim.Play(EyeRollAnim);
        _isRolling = true;
    }

    private void Update()
    {
        if (_isRolling && !Sprite.spanim.IsPlaying(EyeRollAnim))
        {
            _isRolling = false;
            Sprite.spanim.PlayDefault();
        }
    }
}
