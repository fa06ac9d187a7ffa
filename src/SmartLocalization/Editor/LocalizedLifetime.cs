/*
 * Fills a Text and/or a TextMeshProUGUI on the same object with the localized value of
 * localizedKey, then " - ", then the localized build-lifetime label, both upper-cased. The text is
 * refreshed on every language change.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using SmartLocalization;

namespace SmartLocalization.Editor
{
	public class LocalizedLifetime : MonoBehaviour 
	{
	    TextMeshProUGUI textMesh = null;
	    Text textObject = null;
	
		// Key to get localized value from
		public string localizedKey = "INSERT_KEY_HERE";
		
		// Use this for initialization
		void Start () 
		{
             textMesh = GetComponent<TextMeshProUGUI>();
            textObject = GetComponent<Text>();

			LanguageManager languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;
			
			// A direct first call fills the label immediately instead of waiting for a language
			// change.
			OnChangeLanguage(languageManager);
		}
		
		void OnDestroy()
		{
			if(LanguageManager.HasInstance)
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
		}
		
		void OnChangeLanguage(LanguageManager languageManager)
		{
			if(textObject != null)
			{
				// For example, values "abc" and "xyz" become "ABC - XYZ"; if both components are
				// present, both get the same string.
				textObject.text = LanguageManager.Instance.GetTextValue(localizedKey).ToUpper() + " - " + LanguageManager.Instance.GetTextValue("STRING_BUILD_LIFETIME").ToUpper();
			}
			if (textMesh != null)
			{
				textMesh.text = LanguageManager.Instance.GetTextValue(localizedKey).ToUpper() + " - " + LanguageManager.Instance.GetTextValue("STRING_BUILD_LIFETIME").ToUpper();
			}
		}
	}
}
