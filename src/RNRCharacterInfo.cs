/*
 * Serializable record of a character's name, sprite offset and text tint colours.
 */
using UnityEngine;

[System.Serializable]
public class RNRCharacterInfo {

	public string Name = string.Empty;
	public Vector2 SpriteOffset = Vector2.zero;
	public Color TextMultiply = Color.white;
	public Color TextScreen = Color.black;
}
