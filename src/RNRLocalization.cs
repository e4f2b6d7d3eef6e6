using UnityEngine;
using System.Collections.Generic;

public class RNRLocalization : MonoBehaviour 
{
    /// <summary>
    /// Has the localization already been initialized
    /// </summary>
    bool _isInitialized;

    public EventsDelegatesAndEnums.GameLanguage CurrentLanguage
    {
        get { return (EventsDelegatesAndEnums.GameLanguage)RNRSaveDataHandler.GetGameLanguage(); }
    }

    public void Initialize()
    {
        if (_isInitialized)
        {
            return;
        }

        int languageID = RNRSaveDataHandler.GetGameLanguage();

        // For some reason it was getting set to undefined
        if (languageID == (int)EventsDelegatesAndEnums.GameLanguage.Undefined)
        {
            // A stored Undefined language is replaced with English before SetLanguage saves it
            // back.
            languageID = (int)EventsDelegatesAndEnums.GameLanguage.English;
        }
        SetLanguage((EventsDelegatesAndEnums.GameLanguage)languageID);

        _isInitialized = true;
    }

    public string GetNativeLanguageName(int aLanguageIndex)
    {
        // Language indices start at 1, so index 1 maps to the first native name; only five names
        // are held, and the list is empty until strings are loaded.
        return _nativeNames[aLanguageIndex - 1];
    }

    string[] _nativeNames = new string[0];

    public TextAsset StringsDatabase;
    Dictionary<string, string> _localizedDict = new Dictionary<string, string>();

    public void SetLanguage(EventsDelegatesAndEnums.GameLanguage aLanguage)
    {
        // Update the prefs to the new language
        RNRSaveDataHandler.SetGameLanguage((int)aLanguage);
        UpdateStringsDictionary();
        GlobalData.Instance.BroadcastMessage("UpdateLocalization", SendMessageOptions.DontRequireReceiver);
    }

    void UpdateStringsDictionary()
    {
        int index = (int)CurrentLanguage;

        _localizedDict.Clear();

        string[] lines = StringsDatabase.text.Split('\n');
        // The first line is a header and the last line is skipped, expecting a trailing newline to
        // leave it empty.
        for (int i = 1; i < lines.Length - 1; i++)
        {
            string line = lines[i];
            string[] words = line.Split('\t');
            string key = words[0];

            // Labels
            if (key == "NATIVE_NAME")
            {
                // Native names are read once from the first load and kept across later language
                // changes; the row needs at least six columns.
                if (_nativeNames.Length == 0)
                {
                    _nativeNames = new string[5];
                    _nativeNames[0] = words[1];
                    _nativeNames[1] = words[2];
                    _nativeNames[2] = words[3];
                    _nativeNames[3] = words[4];
                    _nativeNames[4] = words[5];
                }
            }

            // Anything with an _ is a key (and shouldnt be localized)
            if (key.Contains("_"))
            {
                string value = key;

                // Make sure the column for the language exists
                if (index < words.Length)
                {
                    // The language's enum value is used as the column index, with column 0 holding
                    // the key.
                    value = words[index];
                }

                // Remove odd formatting garbage that appears sometimes
                if (value.Length == 1)
                {
                    // A single-character value is treated as empty, so a stray carriage return
                    // from Windows line endings falls back to the key.
                    value = key;
                }

                // A key that appears twice in the file throws here.
                _localizedDict.Add(key, value);
            }
        }
    }

    public string GetLocalizedString(string aID)
    {
        // Lookups initialize lazily, so the first call also loads and broadcasts the saved
        // language.
        Initialize();

        string value = aID;

        // Make sure we have the localization already done for this string
        if (_localizedDict.ContainsKey(aID))
        {
            value = _localizedDict[aID];
            if (value.Length == 0 || value == string.Empty)
            {
                value = aID;
            }
        }
        // This language doesnt have this string defined
        else
        {
            // Missing keys are logged and the key itself is returned as the text.
            Debug.LogError(aID + " Not Found");
        }

        return value;
    }
}
