/*
 * Central audio component, found lazily in the scene. Clips are looked up by SoundType in the
 * audios list; music plays on musicSource and one-shot sounds play on soundSource. The volume
 * setters update their source and copy the value into menuData. Sound volume also reaches every
 * AudioSource registered in soundsList, and entries whose objects were destroyed are dropped.
 * Start applies the volumes saved in menuData when it is assigned. Sensitivity is static and also
 * written to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix {
	public class SoundController : MonoBehaviour {
		[Header("----Generic----")]
		public List<Audios> audios;
		[SerializeField]
		private GameData menuData;

		public enum SoundType {
			MainMenu,
			GamePlay,
			PoliceAlert,
			Click,
			RocketFire,
			ItemPick,
			PoliceTalk,
			MissionFailed,
			MissionSuccess,
			Coins,
			PopUp
		}

		#region singleton
		static SoundController _instance;
		public static SoundController Instance {
			get {
				// Unity's null check is also true for a destroyed instance, so a replacement is
				// found again. The result is null when the scene has no SoundController.
				if (!_instance) {
					_instance = FindObjectOfType<SoundController>();
				}
				return _instance;
			}
		}
		#endregion



		[Serializable]
		public class Audios {
			public string name;
			public SoundType type;
			public AudioClip clip;
		}

		static bool isCreated = false;
		[Header("----Music----")]
		[Range(0.0f, 1.0f)]
		public float musicVolume = 0.5f;
		[SerializeField]
		AudioSource musicSource;

		[Header("----Sound----")]
		[Range(0.0f,1.0f)]
		public float soundVolume = 0.5f;
		[SerializeField]
		AudioSource soundSource;
		[SerializeField]
		List<AudioSource> soundsList;
		

		/// <summary>
		/// Being static, this value is shared by every SoundController and kept across instances.
		/// </summary>
		[Header("----Sensitivity----")][Range(0.0f, 1f)]
		static float sensitivity = 0.5f;
        private void Start() {
			if (menuData!=null) {
				SetMusicVolume(menuData.MusicVolume);
				SetSoundVolume(menuData.SoundVolume);
			}
		}

		public AudioClip GetClip(SoundType type) {
			for (int i = 0; i < audios.Count; i++) {
				// The first entry of the type that has a clip wins; entries without a clip are
				// skipped, and null is returned when nothing matches.
				if (audios[i].type.Equals(type) && audios[i].clip) {
					return audios[i].clip;
				}
			}
			return null;
		}
		public void PlayMusic(SoundType type) {
			musicSource.clip =  GetClip(type);
			musicSource.Play();
		}
		public void SetMusicVolume(float vol) {
			musicVolume = vol;
			if (musicSource) {
				musicSource.volume = musicVolume;
			}
            if (menuData) {
				menuData.MusicVolume = musicVolume;

			}
		}

		public void PlaySound(SoundType type) {
			soundSource.PlayOneShot(GetClip(type));
		}

		public void SetSoundVolume(float vol) {
			soundVolume = vol;
			if (soundSource) {
				soundSource.volume = soundVolume;
			}
			if (menuData) {
				menuData.SoundVolume = soundVolume;

			}
			SetSoundListVolume();
		}

		public void AddAudioSource(AudioSource audio) {
			// A newly added source gets the current sound volume straight away, not only on the
			// next SetSoundVolume.
			audio.volume = soundVolume;
			soundsList.Add(audio);
		}

		void SetSoundListVolume() {
			for (int i = 0; i < soundsList.Count; i++) {
				if (soundsList[i]) {
					soundsList[i].volume = soundVolume;
				} else {
					// Drops destroyed sources. Stepping i back rechecks the slot, so after
					// removing index 2 the entry that moved into index 2 is also checked.
					soundsList.RemoveAt(i);
					i--;
				}
			}
		}

		public void ClearSoundList() {
			soundsList.Clear();
		}

		public float getSensitivity() {
			return sensitivity;
		}
		public void SetSensitivity(float _sensitivity) {

			// Saved under the "Sensitivity" key as well as held in the static field.
			PlayerPrefs.SetFloat("Sensitivity", _sensitivity);
			sensitivity = _sensitivity;
			SetSensitivity();
		}

		public void SetSensitivity() {
		}


	}
}
