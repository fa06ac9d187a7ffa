using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.IO;

public class SaveScreenshot : MonoBehaviour {

	bool androidCapture=false;
	public Image buttonShare;
	public string message;

	public GameObject gameOverScreen;
	public GameObject background;
	public GameObject logo;
	public GameObject wc_1;
	public GameObject wc_2;
	public GameObject wc_3;
	public GameObject wc_4;

		//CAPTURE && SAVE
		public void ButtonShare() {
		buttonShare.enabled = false;
		// The flag is set by the coroutine itself, so a second tap before it runs the first frame
		// still starts only one capture; the button is also hidden here.
		if (androidCapture == false) {
			StartCoroutine (AndroidShareScreenshot ());
		}
		}
		public IEnumerator AndroidShareScreenshot()
		{

		androidCapture = true;
		// Game-over panels, background and wc_1..wc_4 are hidden and the logo shown so the
		// captured frame holds only the share view; every object toggled here is restored at the
		// end.
		gameOverScreen.SetActive (false);
		background.SetActive (false);
		logo.SetActive (true);
		wc_1.SetActive (false);
		wc_2.SetActive (false);
		wc_3.SetActive (false);
		wc_4.SetActive (false);
		// First we wait for the End Of Frame

			yield return new WaitForEndOfFrame ();

		//We allocate a new  texture2D and we read the pixels
		Texture2D screenTexture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, true); //Create the texture
		// ReadPixels copies from the current render target, which only holds the finished frame
		// after WaitForEndOfFrame.
		screenTexture.ReadPixels(new Rect (0, 0, Screen.width, Screen.height), 0, 0); //Read the pixels
		screenTexture.Apply(); //Apply

		byte[] dataToSave = screenTexture.EncodeToPNG(); //encode them to a png
		Destroy(screenTexture);

		// The name has one-second resolution, so two captures within the same second write to the
		// same file.
		string destination = Path.Combine(Application.persistentDataPath, System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") + ".png"); //Create the path to save
		File.WriteAllBytes(destination, dataToSave); //Save it

		try {
		if (!Application.isEditor) //If we are not in editor
		{
			//Create the intent and it's params
			AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
			AndroidJavaObject intentObject = new AndroidJavaObject ("android.content.Intent");
			intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse","file://" + destination);
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
			intentObject.Call<AndroidJavaObject>("setType", "text/plain");
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), "I'm playing Reactor game now, 10/10 best game ever  " );
			intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "I'm playing Reactor game now, 10/10 best game ever  " );
			// This second setType replaces the earlier "text/plain", so the intent goes out typed
			// as image/png.
			intentObject.Call <AndroidJavaObject>("setType", "image/png");

			//Create the currentActivity and we call startActivity
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject> ("currentActivity");
			currentActivity.Call ("startActivity", intentObject);
			}
		} finally {
		// Reset runs in the editor as well, where no intent is sent, and when the share throws.
		androidCapture = false;
		gameOverScreen.SetActive (true);
		background.SetActive (true);
		logo.SetActive (false);
		buttonShare.enabled = true;
		wc_1.SetActive (true);
		wc_2.SetActive (true);
		wc_3.SetActive (true);
		wc_4.SetActive (true);
		}
		}
	}
