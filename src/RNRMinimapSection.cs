/*
 * Minimap area data read by RNRMinimapUI: icon sprites, parallel auto-show flags, and
 * player-marker visibility.
 */
using UnityEngine;

public class RNRMinimapSection : MonoBehaviour 
{
	public exSprite[] Sprites = new exSprite[0];
	public bool[] AutoShowFlags = new bool[0];
	
	public bool IsHidePlayerSprite = false;
}
