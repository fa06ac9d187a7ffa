/*
 * Shows a localized image. At Start and on every language change it fetches the texture for
 * localizedKey from LanguageManager, sets point filtering, and wraps the whole texture in a new
 * center-pivoted sprite on the Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
	/// <summary>
	/// Localized texture manager.
	/// </summary>
	public class LocalizedTexture : MonoBehaviour 
	{
		#region Variables

		private Image image;

		public string localizedKey = "INSERT_KEY_HERE";

		#endregion

		void Start()
		{
			image = GetComponent<Image>();
			var languageManager = LanguageManager.Instance;
			languageManager.OnChangeLanguage += OnChangeLanguage;
			OnChangeLanguage(languageManager);
		}

		void OnDestroy()
		{
			if (LanguageManager.HasInstance)
			{
				LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
			}
		}
		
		private void OnChangeLanguage(LanguageManager languageManager)
		{
			
			if (image != null)
			{
				var imageTexture = LanguageManager.Instance.GetTexture(localizedKey) as Texture2D;
				// An asset that is missing or is not a Texture2D leaves the current sprite in
				// place.
				if (imageTexture == null)
					return;
				imageTexture.filterMode = FilterMode.Point;
				image.sprite = Sprite.Create(imageTexture, new Rect(0,0, imageTexture.width, imageTexture.height), new Vector2(0.5f, 0.5f));
			}
		}
	}
}
