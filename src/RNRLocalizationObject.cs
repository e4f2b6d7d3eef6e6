/*
 * Keeps at most one of five per-language objects active, matching the language stored in save
 * data. Update polls the saved language every frame. It rebuilds only on the first frame or when
 * that language differs from the cached value. The rebuild deactivates all five objects and then
 * activates the one for the current language. All five fields must be assigned, since each is
 * dereferenced on every rebuild.
 */
using UnityEngine;

public class RNRLocalizationObject : MonoBehaviour
{
    public GameObject EnglishObject;
    public GameObject FrenchObject;
    public GameObject GermanObject;
    public GameObject ItalianObject;
    public GameObject SpanishObject;

    private EventsDelegatesAndEnums.GameLanguage _currentLanguage = EventsDelegatesAndEnums.GameLanguage.English;
    /// <summary>
    /// Forces the first Update to apply a language even when the saved one equals the English
    /// default held in _currentLanguage.
    /// </summary>
    private bool _isInitialized;

    // Update is called once per frame
    private void Update()
    {
        var savedLanguage = (EventsDelegatesAndEnums.GameLanguage)RNRSaveDataHandler.GetGameLanguage();
        if (!_isInitialized || savedLanguage != _currentLanguage)
        {
            UpdateLanguageObject();
        }
    }

    private void UpdateLanguageObject()
    {
        _currentLanguage = (EventsDelegatesAndEnums.GameLanguage)RNRSaveDataHandler.GetGameLanguage();

        // Everything is switched off first, so going from French to German leaves only the German
        // object active.
        if (EnglishObject.activeSelf)
        {
            EnglishObject.SetActive(false);
        }
        if (FrenchObject.activeSelf)
        {
            FrenchObject.SetActive(false);
        }
        if (GermanObject.activeSelf)
        {
            GermanObject.SetActive(false);
        }
        if (ItalianObject.activeSelf)
        {
            ItalianObject.SetActive(false);
        }
        if (SpanishObject.activeSelf)
        {
            SpanishObject.SetActive(false);
        }

        // A saved language outside these five leaves every object inactive.
        if (_currentLanguage == EventsDelegatesAndEnums.GameLanguage.English)
        {
            EnglishObject.SetActive(true);
        }
        else if (_currentLanguage == EventsDelegatesAndEnums.GameLanguage.French)
        {
            FrenchObject.SetActive(true);
        }
        else if (_currentLanguage == EventsDelegatesAndEnums.GameLanguage.German)
        {
            GermanObject.SetActive(true);
        }
        else if (_currentLanguage == EventsDelegatesAndEnums.GameLanguage.Italian)
        {
            ItalianObject.SetActive(true);
        }
        else if (_currentLanguage == EventsDelegatesAndEnums.GameLanguage.Spanish)
        {
            SpanishObject.SetActive(true);
        }

        _isInitialized = true;
    }
}
