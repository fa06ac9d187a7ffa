using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Localized text manager.
	/// One of the most common things you want to localize.
	/// Displays the correct textValue from the default language key value assigned to localizedKey in LanguageManager.
	/// </summary>
	public class LocalizedManager : MonoBehaviour 
	{
		#region Variables

		[SerializeField]
		TextMeshProUGUI textMesh;
		private Text textObject;

		public string localizedKey = "INSERT_KEY_HERE";

		#endregion

		/// <summary>
		/// Subscribes before the first refresh so a language change from here on also rewrites the
		/// text; the first call fills it at once.
		/// </summary>
		void Start()
		{
			textMesh = GetComponent<TextMeshProUGUI>();
			textObject = GetComponent<Text>();
			var languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;
			OnChangeLanguage(languageManager);
		}

		void OnDestroy()
		{
			// The manager may be gone already during scene teardown, so only unsubscribe if it
			// still exists.
			if (LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}
		
		/// <summary>
		/// Both text components are filled when present, each as the key's value, " - ", then the
		/// research manager label, all upper case.
		/// </summary>
		private void OnChangeLanguage(LanguageManager languageManager)
		{
			if (textObject != null)
				textObject.text = LanguageManager.Instance.GetTextValue(localizedKey).ToUpper() + " - " + LanguageManager.Instance.GetTextValue("STRING_RESEARCH_MANAGER_TEXT").ToUpper();

			if (textMesh != null)
				textMesh.text = LanguageManager.Instance.GetTextValue(localizedKey).ToUpper() + " - " + LanguageManager.Instance.GetTextValue("STRING_RESEARCH_MANAGER_TEXT").ToUpper();
		}
	}
}
