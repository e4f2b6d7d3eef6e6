/*
 * Holds references to a save-file entry's menu item, labels, screenshot, progress slider and save
 * data.
 */
using UnityEngine;

public class RNRSaveFileItem : MonoBehaviour {

	public RNRMenuItem MenuItem;
	public exSpriteFont Header;
	public exSpriteFont DateTime;
	public exSpriteFont SoulLabel;
	public exSprite ScreenShot;
	public RNRUISlider ProgressSlider;

	public RNRGameSave savedGame;
}
