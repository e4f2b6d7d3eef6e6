// Stand-in for the ex2D plugin's exAtlas: a named list of image elements with their sizes (no
// texture is kept, since nothing is drawn).
using UnityEngine;

public class exAtlas : ScriptableObject
{
	[System.Serializable]
	public class Element
	{
		public string name;
		public float width;
		public float height;
	}

	public Element[] elements = new Element[0];

	/// -1 when the atlas holds no element of that name.
	public int GetIndexByName(string aName)
	{
		for (int i = 0; i < elements.Length; i++)
		{
			if (elements[i].name == aName)
			{
				return i;
			}
		}
		return -1;
	}
}
