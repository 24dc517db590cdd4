/*
 * Keeps one music player alive across scene loads and cross-fades between a draw track and a roll
 * track. The first instance to wake sets the static flag, starts the draw track, survives later
 * loads and sets the listener volume from the saved mute setting; any later instance destroys
 * itself. The public switch methods only set fade flags and speeds, and Update advances each
 * active fade every frame by speed times frame time.
 */
using UnityEngine;

public class PerpetualMusic : MonoBehaviour
{
	public AudioSource drawSource;
	public AudioSource rollSource;
	
	//These are global because the object is not destroyed at any time
	static bool rollMusicIsPlaying = false;
	static bool drawMusicIsPlaying = false;
	
	bool fadeOutDrawMusic = false;
	bool fadeOutRollMusic = false;
	bool fadeInDrawMusic = false;
	float drawMusicVolume = 1.0f;
	float fadeOutDrawMusicSpeed = 1.0f;
	
	float rollMusicVolume = 1.0f;
	float fadeOutRollMusicSpeed = 1.0f;
	
	float fadeInDrawMusicSpeed = 1.0f;
	// Use this for initialization
	
	static bool soundIsPlaying = false;
	void Awake()
	{
		// soundIsPlaying is static, so a copy created by a later scene load finds it already set.
		if(!soundIsPlaying)
		{
			soundIsPlaying = true;
			drawMusicIsPlaying = true;
			drawSource.Play();
			DontDestroyOnLoad(gameObject);
			
			int wasMuted = PlayerPrefs.GetInt("isMuted");
			if (wasMuted == 1)
			{
				AudioListener.volume = 0.0f;
			}
			else
			{
				AudioListener.volume = 0.25f;
			}
		}
		else
		{
			Destroy(this.gameObject);	
		}
	}
	// Update is called once per frame
	void Update ()
	{
		if (fadeOutDrawMusic)
		{
			fadeOutDraw();
		}
		if (fadeOutRollMusic)
		{
			fadeOutRoll();
		}
		if (fadeInDrawMusic)
		{
			fadeInDraw();	
		}
	}
	
	void fadeOutDraw()
	{
		// Volume drops by speed per second: at speed 1.0 starting from 1.0, it passes 0.001 after
		// about one second and the flag clears.
		if (drawMusicVolume > 0.001f)
		{
			drawMusicVolume -= fadeOutDrawMusicSpeed * Time.deltaTime;
			drawSource.volume = drawMusicVolume;
		}
		else
		{
			fadeOutDrawMusic = false;
		}
	}
	
	void fadeInDraw()
	{
		if (drawMusicVolume < 1.0f)
		{
			drawMusicVolume += fadeInDrawMusicSpeed * Time.deltaTime;
			drawSource.volume = drawMusicVolume;
			
		}
		else
		{
			// Clamps to exactly 1.0, because the last step usually overshoots.
			drawMusicVolume = 1.0f;
			drawSource.volume = drawMusicVolume;
			fadeInDrawMusic = false;
		}
	}
	
	void fadeOutRoll()
	{
		if (rollMusicVolume > 0.001f)
		{
			rollMusicVolume -= fadeOutRollMusicSpeed * Time.deltaTime;
			rollSource.volume = rollMusicVolume;
		}
		else
		{
			fadeOutRollMusic = false;
		}
	}
	
	public void SwitchToRollMusic(float fadeSpeed, float delay)
	{
		if (drawMusicIsPlaying)
		{
			fadeOutDrawMusicSpeed = fadeSpeed;
			fadeOutDrawMusic = true;
			rollSource.transform.position = Camera.main.transform.position;
			fadeOutRollMusic = false;
			// Roll volume goes back to full before the delayed start, so an earlier fade-out
			// cannot leave it silent.
			rollMusicVolume = 1.0f;
			rollSource.volume = rollMusicVolume;
			rollSource.PlayDelayed(delay);
			rollMusicIsPlaying = true;
		}
	}
	
	public void FadeOutRollMusic(float fadeOutSpeed)
	{
		if(rollMusicIsPlaying)
		{
			fadeOutRollMusicSpeed = fadeOutSpeed;
			fadeOutRollMusic = true;
			rollMusicIsPlaying = true;
			
		}
	}
	
	public void SwitchToDrawMusic(float fadeOutSpeed, float fadeInSpeed)
	{
		if (rollMusicIsPlaying)
		{
			//Fade out Roll Music, Fade In Draw Music
			fadeOutRollMusicSpeed = fadeOutSpeed;
			fadeOutRollMusic = true;
			fadeInDrawMusicSpeed = fadeInSpeed;
			fadeInDrawMusic = true;
			drawSource.transform.position = Camera.main.transform.position;
			fadeOutDrawMusic = false;
			drawMusicIsPlaying = true;
		}
	}
}
