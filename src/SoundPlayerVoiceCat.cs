/*
 * Plays a fixed set of voice clips, keyed by resource name, through an audio object that is
 * created on first play. The constructor registers the keys. playSound and playMusic look up a
 * key, load and cache its clip from Resources on first use, and call checkInit to build the
 * object, then play the clip once or in a loop. The assigned clip is also kept in audioClp for
 * GetSoundName. GetCurrentVolume and isPlaying return 0 or false until a first play has created
 * the source.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class SoundPlayerVoiceCat
{
    private GameObject soundPlayerObj;
    private AudioSource audioSource;
    private GameObject objSoundPlayer;
    private AudioSource audioSrc;
    private AudioClip audioClp;

	private class AudioClipInfo
	{
		public string resourceName;
		public string name;
		public AudioClip clip;
		public AudioClipInfo(string resourceName, string name)
		{
			this.resourceName = resourceName;
			this.name = name;
		}
	}
	Dictionary<string,AudioClipInfo> audioClips = new Dictionary<string,AudioClipInfo>();

    public SoundPlayerVoiceCat()
    {
        string file;
        // Registers cl03_voice07 to cl03_voice09 with the zero pad and cl03_voice10 and
        // cl03_voice11 without it; each key is also its Resources path.
        for ( int i=7; i<=11; i++ )
        {
        	if ( i<10 )
	            file = "cl03_voice0" + i;
			else
	            file = "cl03_voice" + i;
			audioClips.Add(file, new AudioClipInfo(file,file));
        }
    }

	public float GetCurrentVolume()
	{
		if ( audioSrc == null )
			return 0;

		// Mean absolute amplitude of the latest 256 output samples of channel 0; e.g. samples all
		// at ±0.5 give 0.5, silence gives 0.
		float[] samples = new float[256];
		float sum = 0;
		audioSrc.GetOutputData(samples,0);
		foreach ( float sample in samples )
			sum += Mathf.Abs(sample);
		return sum/256;		
	}

	public void stopSound()
	{
		if ( audioSrc == null )
			return;

		audioSrc.Stop();
		// Blanking the name of the shared clip object also makes GetSoundName return an empty
		// string, since audioClp refers to the same clip.
		if ( audioSrc.clip != null )
			audioSrc.clip.name = string.Empty;

		audioSource.Stop();
		if ( audioSource.clip != null )
			audioSource.clip.name = string.Empty;
	}

	private void checkInit()
	{
		if ( soundPlayerObj == null ) {
			soundPlayerObj = new GameObject ("SoundPlayerVoiceCat");
			audioSource = soundPlayerObj.AddComponent<AudioSource> ();

			// stopSound stops both audioSource and audioSrc, so both are set here before any stop
			// can reach them.
			objSoundPlayer = GameObject.Find ("SoundPlayerVoiceCat");
			audioSrc = objSoundPlayer.GetComponent<AudioSource> ();
		}
	}

	public bool playMusic(string soundName)
	{
		if ( !audioClips.ContainsKey(soundName) )
			return false;
		AudioClipInfo info = audioClips[soundName];
		if ( info.clip == null )
			info.clip = (AudioClip)Resources.Load (info.resourceName);

		checkInit ();

		audioSrc.loop = true;
		audioSrc.clip = info.clip;
		this.audioClp = info.clip;
		audioSrc.Play ();

		return true;
	}

	public bool playSound(string seName)
	{
        // Stopping first means an unknown key still silences the current clip before returning
        // false.
        stopSound();

		if ( !audioClips.ContainsKey(seName) )
			return false;

		AudioClipInfo info = audioClips[seName];

		if ( info.clip == null )
			info.clip = (AudioClip)Resources.Load (info.resourceName);

		checkInit ();

		audioSrc.loop = false;
		audioSrc.clip = info.clip;
		this.audioClp = info.clip;
		audioSrc.Play ();

		return true;
	}

	public bool isPlaying()
	{
		if ( audioSrc == null )
			return false;

		return audioSrc.isPlaying;
	}

	public string GetSoundName()
	{
		if ( this.audioClp == null )
			return string.Empty;
		
		return this.audioClp.name;
	}
	public float GetTime()
	{
		return audioSrc.time;
	}

}
