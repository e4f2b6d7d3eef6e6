// Stand-in for the ex2D plugin (2D sprites, fonts and sprite animation): plain components that keep
// what callers set and read it back; nothing is drawn. This file: the plane base classes,
// exSpriteBorder and exClipping.
using UnityEngine;

/// A flat rectangle of width by height units, placed by its anchor and offset.
[RequireComponent(typeof(MeshRenderer))]
public class exPlane : MonoBehaviour
{
	public enum Anchor { TopLeft, TopCenter, TopRight, MidLeft, MidCenter, MidRight, BotLeft, BotCenter, BotRight }

	public Anchor anchor = Anchor.MidCenter;
	public Vector2 offset = Vector2.zero;
	public float width;
	public float height;
	public Camera renderCamera;

	/// Applies changes at once; nothing is drawn here, so there is no mesh to rebuild.
	public void Commit() { }
}

public class exSpriteBase : exPlane
{
	/// Multiplies the plane's size; a negative component mirrors it.
	public Vector2 scale = Vector2.one;

	public void HFlip()
	{
		scale = new Vector2(-scale.x, scale.y);
	}
}

/// A nine-sliced frame, sized through width and height.
public class exSpriteBorder : exSpriteBase
{
}

/// A rectangle that clips what lies under it to its width and height.
public class exClipping : exPlane
{
}
