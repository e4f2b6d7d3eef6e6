// Stand-in for the Unity engine (Resources, TextAsset, ScriptableObject): written from callers and Unity's public documentation.
namespace UnityEngine
{
	public static class Resources
	{
		// Nothing is loaded from disk: a path gives a blank texture of that name (the one caller asks
		// for "blank_texture").
		public static Object Load(string path) => new Texture { name = path };
	}

	// A text file asset; the host hands it the file's text.
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	// A data asset; the host creates and fills it.
	public class ScriptableObject : Object { }
}
