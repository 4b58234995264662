/*
 * Plays the voice clips cl03_voice00 to cl03_voice06 through an audio object built on first play,
 * and for most of them shows a matching line of text through HomeCtrl. Clips are loaded from
 * Resources on first use and cached per key, and checkInit creates the audio object. initHomeCtrl
 * must run before playSound for any text to appear, because playSound skips the messages while
 * homeCtrl is null. playMusic loops a clip without stopping the current one or showing text.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class SoundPlayerVoiceStand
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

	private HomeCtrl homeCtrl;
	public void initHomeCtrl()
    {
	    // Looks up the HomeCtrl component by object name, so an object named HomeCtrl must exist
	    // when this runs.
	    GameObject HomeCtrlObj = GameObject.Find ("HomeCtrl");
		homeCtrl = HomeCtrlObj.GetComponent<HomeCtrl> ();
    }

    public SoundPlayerVoiceStand()
    {
        string file;
        // i runs from 0 to 6, so the i<10 branch is always taken and the keys are cl03_voice00
        // through cl03_voice06.
        for ( int i=0; i<=6; i++ )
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

		// Averages |sample| over 256 samples from channel 0; returns 0 before the first play,
		// while audioSrc is still null.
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
		if ( audioSrc.clip != null )
			audioSrc.clip.name = string.Empty;

		audioSource.Stop();
		if ( audioSource.clip != null )
			audioSource.clip.name = string.Empty;
	}

	private void checkInit()
	{
		if ( soundPlayerObj == null ) {
			soundPlayerObj = new GameObject ("SoundPlayerVoiceStand");
			audioSource = soundPlayerObj.AddComponent<AudioSource> ();

			// Both sources are stopped in stopSound, so both references are set together here.
			objSoundPlayer = GameObject.Find ("SoundPlayerVoiceStand");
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

	public bool playSound(string soundName)
	{
        // Stops any current clip even when soundName then turns out to be unknown and false is
        // returned.
        stopSound();

		if ( !audioClips.ContainsKey(soundName) )
			return false;

		AudioClipInfo info = audioClips[soundName];

		if ( info.clip == null )
			info.clip = (AudioClip)Resources.Load (info.resourceName);

		checkInit ();

		// Only cl03_voice01 to cl03_voice06 have a message, so cl03_voice00 plays with no text.
		// The text is sent before playback starts.
		if ( homeCtrl != null ) {
            if ( soundName == "cl03_voice01" )
            {
                homeCtrl.SetTalkMsg ("今日は一日ベランダでまったり過ごしますかー");
            }
			else if ( soundName== "cl03_voice02" )
			{
                homeCtrl.SetTalkMsg ("今度みんなの都合があったら、あの温泉に行きたいなぁ");
			}
			else if ( soundName== "cl03_voice03" )
			{
                homeCtrl.SetTalkMsg ("アリシアさんがまだ現役だったころ、本当に毎日忙しくて……");
			}
			else if ( soundName== "cl03_voice04" )
			{
                homeCtrl.SetTalkMsg("私も一日も早くプリマウンディーネになれるように頑張らなくてはです。さあ、練習練習！");
			}
			else if ( soundName== "cl03_voice05" )
			{
                homeCtrl.SetTalkMsg("私も、いつかアリシアさんにとっての晃さんやアテナさん……灯里さんにとっての藍華さんやアリスさんのような、誰かと出会えたらいいな……");
            }
			else if ( soundName== "cl03_voice06" )
			{
                homeCtrl.SetTalkMsg("もしかしたら私、アクアのみらくるへの入口を見つけてしまったのかも知れません");
			}
		}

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
		
		// Returns an empty string after stopSound, which blanks the name on this same clip object.
		return this.audioClp.name;
	}
	public float GetTime()
	{
		return audioSrc.time;
	}

}
