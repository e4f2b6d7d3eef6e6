/*
 * Shows the Ruin mask's damage level by swapping a sprite frame whenever the mask's health goes up
 * or down, and hides the sprite once the mask's death sequence completes.
 */
using UnityEngine;

public class RNR_BOSS_Ruin_Mask_Anim_Controller : MonoBehaviour {
	//-------------------------------------------------------------------------
    #region Instance Fields
    //-------------------------------------------------------------------------
	public exSprite Sprite = null;
	public RNRHealthComponent Mask = null;
	/// <summary>
	/// Frame names ordered from healthiest to most damaged; the health ratio is split into equal
	/// bands, one per frame.
	/// </summary>
	public string[] MaskFramesDescending = new string[] {};
	#endregion
	//-------------------------------------------------------------------------
	#region MonoBehavior Methods
    //-------------------------------------------------------------------------
    //INITIALIZATION
    void Start()
    {
        Mask.DamageTaken += UpdateMaskFrame;
        Mask.DamageHealed += UpdateMaskFrame;

        Mask.DeathSequenceComplete += DisableSprite;
	}
	//-------------------------------------------------------------------------
    private void UpdateMaskFrame(RNRDamageInfo aDamageInfo)
	{
		UpdateMaskFrame();
	}
	//-------------------------------------------------------------------------
    private void DisableSprite()
	{
		Sprite.enabled = false;
	}
	//-------------------------------------------------------------------------
    private void UpdateMaskFrame()
	{
		// Frame i is chosen when HealthRatio exceeds (Length - 1 - i) / Length, checked from the
		// healthiest frame down. With four frames and a ratio of 0.6, frame 0 needs more than 0.75
		// and fails, while frame 1 needs more than 0.5 and is set. A ratio of exactly 0 passes no
		// threshold, so the sprite is left as it was, and an empty array changes nothing.
		float frameInverseRange = 1f / MaskFramesDescending.Length;

		for(int i = 0; i < MaskFramesDescending.Length; i++)
		{
            int inverseIndex = MaskFramesDescending.Length - 1 - i;
            if (Mask.HealthRatio > inverseIndex * frameInverseRange)
			{
				Sprite.SetSprite(Sprite.atlas, Sprite.atlas.GetIndexByName(MaskFramesDescending[i]), false);
				break;
			}
		}
	}
	//-------------------------------------------------------------------------
    #endregion
	//-------------------------------------------------------------------------
}
