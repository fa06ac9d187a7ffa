/*
 * Keeps a UI Image showing the flag sprite for the current language: Start subscribes to the
 * language-change event and applies the current culture at once, and OnDestroy unsubscribes only
 * while a LanguageManager instance exists.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class FlagImageManager : MonoBehaviour
{

    Image image;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    void Start()
    {

        LanguageManager languageManager = LanguageManager.Instance;
        languageManager.OnChangeLanguage += OnChangeLanguage;
        OnChangeLanguage(LanguageManager.Instance);

    }

    void OnDestroy()
    {
        if (LanguageManager.HasInstance)
            LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
    }

    void OnChangeLanguage(LanguageManager languageManager)
    {

        if (image != null)
        {
            // Loads Resources/flags/<languageCode>; when no such sprite exists, Resources.Load
            // returns null and the image is cleared.
            image.sprite = Resources.Load<Sprite>("flags/" + LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
        }
    }
}
