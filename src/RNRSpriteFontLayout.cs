using UnityEngine;
using System.Text;

/// <summary>
/// Lays text out in an exSpriteFont on the same object: words wrap onto new lines at MaxWidth, and
/// a text taller than MaxHeight is spilling over.
/// </summary>
public class RNRSpriteFontLayout : MonoBehaviour 
{
	public float MaxWidth = 400.0f;
	public float MaxHeight = 100.0f;
	
	private exSpriteFont _spriteFont;
	private float _height;
	
	public exSpriteFont SpriteFont
	{
		get
		{
			if(_spriteFont == null)
				_spriteFont = GetComponent<exSpriteFont>();
			return _spriteFont;
		}
	}
	
	public string Text { get { return SpriteFont.text; } }
	
	public float Height { get { return _height; } }
	
	public bool IsSpillingOver { get { return _height > MaxHeight; } }
	
	public void SetText(string aText)
	{
		string wrapped = GetWordWrappedText(aText);
		string[] lines = wrapped.Split('\n');
		
		// Every line is as tall as the tallest one; lineSpacing is added between lines.
		float lineHeight = 0.0f;
		for(int i = 0; i < lines.Length; ++i)
			lineHeight = Mathf.Max(lineHeight, MeasureText(lines[i]).height);
		
		_height = (wrapped == string.Empty) ? 0.0f : lines.Length * lineHeight + (lines.Length - 1) * (float)SpriteFont.lineSpacing;
		
		SpriteFont.text = wrapped;
		SpriteFont.Commit();
	}
	
	/// <summary>
	/// Breaks lines between words so that none is wider than MaxWidth; a single word wider than
	/// that keeps a line of its own. Line breaks already in the text are kept. The font's text is
	/// left as it was.
	/// </summary>
	public string GetWordWrappedText(string aText)
	{
		if(string.IsNullOrEmpty(aText))
			return string.Empty;
		
		string oldText = SpriteFont.text;
		StringBuilder result = new StringBuilder();
		string[] paragraphs = aText.Split('\n');
		
		for(int p = 0; p < paragraphs.Length; ++p)
		{
			if(p > 0)
				result.Append('\n');
			
			string line = string.Empty;
			string[] words = paragraphs[p].Split(' ');
			for(int w = 0; w < words.Length; ++w)
			{
				string candidate = (line == string.Empty) ? words[w] : line + " " + words[w];
				if(line != string.Empty && MeasureText(candidate).width > MaxWidth)
				{
					result.Append(line).Append('\n');
					line = words[w];
				}
				else
				{
					line = candidate;
				}
			}
			result.Append(line);
		}
		
		SpriteFont.text = oldText;
		SpriteFont.Commit();
		return result.ToString();
	}
	
	private Rect MeasureText(string aText)
	{
		SpriteFont.text = aText;
		SpriteFont.Commit();
		return RNRHelper.GetTextDimensions(SpriteFont);
	}
}
