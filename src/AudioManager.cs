using UnityEngine;
using System.Collections.Generic;

public enum enumSoundType {
	BGM,
	SE
}

/// <summary>
/// Plays the registered sounds through engine AudioSources: one for the BGM, one for sound effects.
/// </summary>
public class AudioManager : MonoBehaviour {
	public static AudioManager instance;

	public AudioSource asBgm;
	public AudioSource asSe;
	private Dictionary<string, enumSoundType> dicType = new Dictionary<string, enumSoundType>();
	private Dictionary<string, float> dicVolume = new Dictionary<string, float>();
	private Dictionary<string, bool> dicLoop = new Dictionary<string, bool>();

	void Awake() {
		instance = this;
		asBgm = gameObject.AddComponent<AudioSource>();
		asSe = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>Registers a sound; bPlay plays it at once.</summary>
	public void _SetData(string strName, enumSoundType type, bool bPlay, float fVolume, bool bLoop) {
		dicType[strName] = type;
		dicVolume[strName] = fVolume;
		dicLoop[strName] = bLoop;
		if (bPlay) {
			_Play(strName);
		}
	}

	/// <summary>A BGM replaces the BGM playing; anything else, registered or not, plays once as a sound effect.</summary>
	public void _Play(string strName) {
		AudioClip clip = Resources.Load<AudioClip>("Sound/" + strName);
		if (!dicType.ContainsKey(strName) || dicType[strName] == enumSoundType.SE) {
			asSe.PlayOneShot(clip);
			return;
		}
		asBgm.clip = clip;
		asBgm.volume = dicVolume[strName];
		asBgm.loop = dicLoop[strName];
		asBgm.Play();
	}
}
