using UnityEngine;

/// <summary>
/// Contains information about characters in a conversation.
/// </summary>
public class RNRConversationInfo : MonoBehaviour 
{
    /// <summary>
    /// All of the info for characters in this conversation.
    /// </summary>
    public RNRCharacterInfo[] CharacterInfos = new RNRCharacterInfo[0];

    /// <summary>
    /// Get the info for on of the characters by their name
    /// </summary>
    /// <param name="aName">The name of the character.</param>
    /// <returns>The info of the requested character.</returns>
    public RNRCharacterInfo GetCharacterInfo(string aName)
    {
        // Returns the first match, so duplicate names after it are never reached; unknown names
        // give null.
        for (int i = 0; i < CharacterInfos.Length; i++)
        {
            RNRCharacterInfo info = CharacterInfos[i];
            if (info.Name == aName)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// Gets the sprite offset of a character.
    /// </summary>
    /// <param name="aName">The name of the character.</param>
    /// <returns>The offset of the character's sprite in pixels.</returns>
    public Vector2 GetSpriteOffset(string aName)
    {
        for (int i = 0; i < CharacterInfos.Length; i++)
        {
            RNRCharacterInfo info = CharacterInfos[i];
            if (info.Name == aName)
            {
                return info.SpriteOffset;
            }
        }
        // An unknown name gives a zero offset instead of failing.
        return Vector2.zero;
    }
}
