/*
 * Plain class that plays three BGM clips, cl03_bgm01 to cl03_bgm03, loading each from Resources on
 * its first use. On the first play, checkInit creates a GameObject named SoundPlayerBgm with an
 * AudioSource for one-shots, then finds an object by that same name for looped music. playMusic
 * loops a clip on the second source and playSound fires one-shots on the first. stopSound,
 * isPlaying, GetSoundName and GetTime read or reset that state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayerBgm {
	public SoundPlayerBgm() {
		string name;
		// Each name is both the dictionary key and the Resources path.
		for(int i = 1; i <= 3; i++) {
			name = "cl03_bgm0" + i;
			audioClips.Add(name, new AudioClipInfo(name, name));
		}
	}

	/// <summary>
	/// Does nothing until a play call has run checkInit.
	/// </summary>
	public void stopSound()
	{
		// BGMが再生されていなければ無視
		if (audioSrc == null) return;

		// 再生中のサウンドを停止
		audioSrc.Stop();
		// Blanking the name also blanks what GetSoundName returns, since audioClp and the cached
		// info.clip refer to the same clip object.
		if (audioSrc.clip != null)
			audioSrc.clip.name = String.Empty;

		audioSource.Stop();
		if (audioSource.clip != null)
			audioSource.clip.name = String.Empty;

	}


	private GameObject soundPlayerObj;
	private AudioSource audioSource;
	private GameObject objSoundPlayer;
	private AudioSource audioSrc;
	private AudioClip audioClp;
	
	private class AudioClipInfo
	{
		public String resourceName;
		public String name;
		public AudioClip clip;
		
		public AudioClipInfo(String resourceName, String name)
		{
			this.resourceName = resourceName;
			this.name = name;
		}
	}
	
	private Dictionary<String, AudioClipInfo> audioClips = new Dictionary<String, AudioClipInfo>();

	private void checkInit() {
		if (soundPlayerObj == null) {
			// コンポーネントの取得
			soundPlayerObj = new GameObject("SoundPlayerBgm");
			audioSource = soundPlayerObj.AddComponent<AudioSource>();
			
			objSoundPlayer = GameObject.Find("SoundPlayerBgm");
			// audioSrc comes from whatever object named SoundPlayerBgm Find returns; if that is
			// the one just created, both fields share one AudioSource.
			audioSrc = objSoundPlayer.GetComponent<AudioSource>();

			audioSource.volume = 0.6f;
		}
	}

	/// サウンドを再生
	public bool playMusic(String soundName)
	{
		// An unknown name returns false and leaves playback untouched.
		if (!audioClips.ContainsKey(soundName)) {
			return false;
		}
		
		AudioClipInfo info = audioClips[soundName];
		if(info.clip == null) {
			info.clip = (AudioClip)Resources.Load(info.resourceName);
		}

		checkInit();

		// サウンドの種類を設定
		audioSrc.loop = true;
		audioSrc.clip = info.clip;
		// Remembers the last clip started by either play method, for GetSoundName.
		this.audioClp = info.clip;
		audioSrc.Play();
		
		return true;
	}

	/// サウンドを再生
	public bool playSound(String seName)
	{
		if (!audioClips.ContainsKey(seName)) {
			return false;
		}
		
		AudioClipInfo info = audioClips[seName];
		
		if(info.clip == null) {
			info.clip = (AudioClip)Resources.Load(info.resourceName);
		}

		checkInit();

		audioSource.PlayOneShot(info.clip);
		this.audioClp = info.clip;

		return true;
	}

	public bool isPlaying() {

		if (audioSrc == null) {
			return false;
		}

		return audioSrc.isPlaying; 
	}

	public String GetSoundName() {

		if (audioClp == null) {
			return String.Empty;
		}
		return audioClp.name; 
	}

	/// <summary>
	/// Requires a prior play call, because audioSrc is only set in checkInit.
	/// </summary>
	public float GetTime() {
		return audioSrc.time; 
	}
}
