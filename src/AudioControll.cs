using UnityEngine;

public class AudioControll : MonoBehaviour
{
	public static AudioControll Instance;

	public AudioSource buttonClick;
	public AudioClip click;
	public AudioClip[] sound;
	public AudioClip[] loseWin;

	void Awake ()
	{
		Instance = this;
		// Follows the sound switch that Menu.MusicOn saves as 'music', 1 on and 0 off.
		buttonClick.volume = PlayerPrefs.GetInt ("music", 1);
	}

	public void BClick ()
	{
		buttonClick.PlayOneShot (click);
	}

	/// <summary>
	/// Effect i: 0 pickup, 1 crash, 2 money.
	/// </summary>
	public void Sound (int i)
	{
		buttonClick.PlayOneShot (sound [i]);
	}

	public void LoseWin (int i)
	{
		buttonClick.PlayOneShot (loseWin [i]);
	}
}
