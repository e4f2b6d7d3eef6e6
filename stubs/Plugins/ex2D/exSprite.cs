// Stand-in for the ex2D plugin's exSprite: shows one element of an atlas (kept, not drawn) and
// hands its animation component to callers as spanim.
using UnityEngine;

public class exSprite : exSpriteBase
{
	public exAtlas atlas;
	public int index = -1;
	public Color color = Color.white;

	private exSpriteAnimation _spanim;

	public exSpriteAnimation spanim
	{
		get
		{
			if (_spanim == null)
			{
				_spanim = GetComponent<exSpriteAnimation>();
			}
			return _spanim;
		}
	}

	/// Shows element aIndex of aAtlas; with aResize the plane takes the element's size.
	public void SetSprite(exAtlas aAtlas, int aIndex, bool aResize = true)
	{
		atlas = aAtlas;
		index = aIndex;
		if (aResize && aAtlas != null && aIndex >= 0 && aIndex < aAtlas.elements.Length)
		{
			width = aAtlas.elements[aIndex].width;
			height = aAtlas.elements[aIndex].height;
		}
	}
}
