/*
 * Keeps a single audio object alive across scene loads, restores the saved sound and music choices
 * when it wakes, and plays music and numbered effects only while the matching choice is on. In
 * both the fields and the saved keys, 0 means on and 1 means off. The toggle methods write the
 * saved key and the field together, so the choice survives a restart. Icon updates go through
 * UIManager.instance, which must already be set when Awake runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {
	
	public static SoundManager instance = null;
	public AudioClip[] Clips;

	public AudioSource audioTemp;
	public AudioSource musicTemp;

	public int soundOnOff;
	public int musicOnOff;

	void Awake()
	{
		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy (this.gameObject);
		}
		DontDestroyOnLoad (this.gameObject);

		// The music uses Clips[12], so Clips needs at least 13 entries; the same clip can also be
		// played as effect 12.
		musicTemp.clip = Clips [12];



		// Missing keys are saved as 0, so a first run starts with sound and music on.
		if (!PlayerPrefs.HasKey ("Sound")) {
			PlayerPrefs.SetInt ("Sound", 0);
		}
		if (!PlayerPrefs.HasKey ("Music")) {
			PlayerPrefs.SetInt ("Music", 0);
		}

		soundOnOff = PlayerPrefs.GetInt ("Sound");
		musicOnOff = PlayerPrefs.GetInt ("Music");

		// When music is on, nothing starts here; PlaySong has to be called to begin playback.
		if (musicOnOff == 1) {
			musicTemp.Stop ();
			UIManager.instance.ChangeMusicIMG (0);
		}
		if (soundOnOff == 0) {
			UIManager.instance.ChangeSoundIMG (1);
		} else if (soundOnOff == 1) {
			UIManager.instance.ChangeSoundIMG (0);
		}

	}
      
	public void PlaySong ()
	{
		if (musicOnOff == 0) {
			musicTemp.Play ();
			UIManager.instance.ChangeMusicIMG (1);
		}
	}

	public void PlaySingle (int indexSound)
	{
		if (soundOnOff == 0) {
			// Only indices 0 to 15 play a clip; any other value, including a negative one, does
			// nothing.
			if (indexSound == 0) {
				
				audioTemp.PlayOneShot (Clips [0], 1f);
			}
			if (indexSound == 1) {
				
				audioTemp.PlayOneShot (Clips [1], 1f);
			}
			if (indexSound == 2) {
				
				audioTemp.PlayOneShot (Clips [2], 1f);
			}
			if (indexSound == 3) {
				
				audioTemp.PlayOneShot (Clips [3], 1f);
			}
			if (indexSound == 4) {
				
				audioTemp.PlayOneShot (Clips [4], 1f);
			}
			if (indexSound == 5) {
				
				audioTemp.PlayOneShot (Clips [5], 1f);
			}
			if (indexSound == 6) {
				
				audioTemp.PlayOneShot (Clips [6], 1f);
			}
			if (indexSound == 7) {
				
				audioTemp.PlayOneShot (Clips [7], 1f);
			}
			if (indexSound == 8) {
				
				audioTemp.PlayOneShot (Clips [8], 1f);
			}
			if (indexSound == 9) {
				
				audioTemp.PlayOneShot (Clips [9], 1f);
			}
			if (indexSound == 10) {
				
				audioTemp.PlayOneShot (Clips [10], 1f);
			}
			if (indexSound == 11) {
				
				audioTemp.PlayOneShot (Clips [11], 1f);
			}
			if (indexSound == 12) {
				
				audioTemp.PlayOneShot (Clips [12], 1f);
			}
			if (indexSound == 13) {
				
				audioTemp.PlayOneShot (Clips [13], 1f);
			}
			if (indexSound == 14) {
				
				audioTemp.PlayOneShot (Clips [14], 1f);
			}
			if (indexSound == 15) {
				
				audioTemp.PlayOneShot (Clips [15], 1f);
			}
		}
	}

	public void SoundOnOff (int index)
	{
		if (index == 0) {
			PlayerPrefs.SetInt ("Sound", 0);
			soundOnOff = 0;
		} else if (index == 1) {
			PlayerPrefs.SetInt ("Sound", 1);
			soundOnOff = 1;
		}
	}

	public void MusicOnOff (int index)
	{
		if (index == 0) {
			PlayerPrefs.SetInt ("Music", 0);
			musicOnOff = 0;
			musicTemp.Play ();
		} else if (index == 1) {
			PlayerPrefs.SetInt ("Music", 1);
			musicOnOff = 1;
			musicTemp.Stop ();
		}
	}
}
