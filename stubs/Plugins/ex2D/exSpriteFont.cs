// Stand-in for the ex2D plugin's exSpriteFont: a text label (kept, not drawn) laid out in fixed-size
// glyphs, so GetCharRect answers from the text itself.
using UnityEngine;

public class exSpriteFont : exSpriteBase
{
	// Every glyph of the stand-in font is this wide and tall.
	private const float GlyphWidth = 10f;
	private const float GlyphHeight = 20f;

	public string text = "";
	/// Extra space after each glyph.
	public float tracking;
	/// Extra space between lines.
	public float lineSpacing;

	/// The rect of character aIndex of text, lines going down from y = 0; a line break has no width.
	public Rect GetCharRect(int aIndex)
	{
		int line = 0;
		int column = 0;
		for (int i = 0; i < aIndex; i++)
		{
			if (text[i] == '\n')
			{
				line++;
				column = 0;
			}
			else
			{
				column++;
			}
		}
		float advance = GlyphWidth + tracking;
		float charWidth = text[aIndex] == '\n' ? 0f : advance;
		return new Rect(column * advance, -line * (GlyphHeight + lineSpacing), charWidth, GlyphHeight);
	}
}
