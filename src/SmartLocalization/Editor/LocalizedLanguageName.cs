/*
 * Shows the native name of the currently loaded culture on a Text and/or a TextMeshProUGUI on the
 * same object, and refreshes it whenever LanguageManager switches language.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using SmartLocalization;

namespace SmartLocalization.Editor
{
	public class LocalizedLanguageName : MonoBehaviour 
	{
	    TextMeshProUGUI textMesh = null;
		Text textObject = null;

		// Use this for initialization
		void Start () 
		{
            textMesh = GetComponent<TextMeshProUGUI>();
			textObject = GetComponent<Text>();
			
			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;
			
			// A direct first call fills the text before any language change happens.
			OnChangeLanguage(languageManager);
		}
		
		void OnDestroy()
		{
			// Checking HasInstance first avoids using Instance when no manager exists at destroy
			// time.
			if(LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
		
		void OnChangeLanguage(LanguageManager languageManager)
		{
			if(textObject != null)
			{
                textObject.text = LanguageManager.Instance.CurrentlyLoadedCulture.nativeName;
			}
            if (textMesh != null)
            {
                textMesh.text = LanguageManager.Instance.CurrentlyLoadedCulture.nativeName;
            }
        }
	}
}
