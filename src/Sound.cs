/*
 * Plays one-shot effect clips, but only while statsManager.soundMuted is false. Explosions use the
 * assigned explosionSource. Every other clip uses the AudioSource on this GameObject, so
 * overlapping clicks share it. Awake publishes Instance, which other scripts read instead of
 * holding a reference.
 */
using UnityEngine;

public class Sound : MonoBehaviour
{

	public static Sound Instance;
	public AudioSource explosionSource;
	AudioSource buttonSource;
	public AudioClip buttonClip;
	public AudioClip explosionClip;
	public AudioClip sellClip;
	public AudioClip notEnoughMoneyClip;
	public AudioClip mailClip;
	public AudioClip deleteClip;
	public AudioClip placeFrameClip;
	public AudioClip buildClip;
	public AudioClip wrongClip;
	StatsManager statsManager;
	// Use this for initialization
	void Awake ()
	{
		// Each Awake overwrites Instance, so with several Sound objects the last one to wake wins.
		Instance=this;
		buttonSource = GetComponent<AudioSource> ();
		statsManager = GetComponent<StatsManager> ();
	}

	public void ButtonSound ()
	{
		if (statsManager.soundMuted==false) {
			buttonSource.PlayOneShot (buttonClip);
		}
	}

	public void ExplosionSound ()
	{
		if (statsManager.soundMuted==false) {
			explosionSource.PlayOneShot (explosionClip);
		}
	}

	public void MailSound ()
	{
		if (statsManager.soundMuted==false) {
			buttonSource.PlayOneShot (mailClip);
		}
	}
	public void SellSound ()
	{
		if (statsManager.soundMuted==false) {

			buttonSource.PlayOneShot (sellClip);
		}
	}
	public void DeleteSound ()
	{
		if (statsManager.soundMuted==false) {

			buttonSource.PlayOneShot (deleteClip);
		}
	}

	public void PlaceFrameAndRenewSound ()
	{
		if (statsManager.soundMuted==false) {

			buttonSource.PlayOneShot (placeFrameClip);
		}
	}
	public void BuildSound ()
	{
		if (statsManager.soundMuted==false) {

			buttonSource.PlayOneShot (buildClip);
		}
	}
	public void WrongSound ()
	{
		if (statsManager.soundMuted==false) {

			buttonSource.PlayOneShot (wrongClip);
		}
	}
}
