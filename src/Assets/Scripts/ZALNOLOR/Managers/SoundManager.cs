/*
 * Wraps the AudioController for game audio. Volumes are stored per category in the controller,
 * seeded from player preferences on Init, lowered by Pause and restored by Resume. The remaining
 * methods forward audio ids to the controller or name fixed UI sound ids.
 */
using UnityEngine;
using System;

namespace ZALNOLOR.Managers
{
    public class SoundManager : MonoBehaviour, IDisposable
    {
        private float _orgMusicVolume;
        private float _orgSFXVolume;

        public void Init()
        {
            // Missing preferences default to full volume 1.
            float musicVolume = PlayerPrefs.GetFloat("music_volume", 1f);
            float soundVolume = PlayerPrefs.GetFloat("sound_volume", 1f);
            MusicVolume = musicVolume;
            SoundVolume = soundVolume;
        }

        public void PlayMusicPlaylist()
        {
            AudioController.PlayMusicPlaylist(null);
        }

        public void PlayMusic(string audioID)
        {
            AudioController.PlayMusic(audioID, 1f, 0f, 0f);
        }

        public void StopMusic()
        {
            AudioController.StopMusic();
        }

        public void Play(string audioID)
        {
            AudioController.Play(audioID);
        }

        public void Stop(string audioID)
        {
            AudioController.Stop(audioID);
        }

        public bool IsPlaying(string audioID)
        {
            return AudioController.IsPlaying(audioID);
        }

        /// <summary>
        /// No local copy is kept; reading returns whatever volume the controller currently holds
        /// for the category.
        /// </summary>
        public float SoundVolume
        {
            get
            {
                return AudioController.GetCategoryVolume("Sound");
            }
            set
            {
                AudioController.SetCategoryVolume("Sound", value);
            }
        }

        public float MusicVolume
        {
            get
            {
                return AudioController.GetCategoryVolume("Music");
            }
            set
            {
                AudioController.SetCategoryVolume("Music", value);
            }
        }

        /// <summary>
        /// Call before Resume: Resume writes back the values saved here, and without a prior Pause
        /// both fields are still 0, so Resume would set both categories to 0.
        /// </summary>
        public void Pause()
        {
            _orgMusicVolume = MusicVolume;
            _orgSFXVolume = SoundVolume;
            MusicVolume = 0.01f;
            SoundVolume = 0.01f;
        }

        /// <summary>
        /// Restores the volumes captured by the last Pause, not the stored preferences.
        /// </summary>
        public void Resume()
        {
            MusicVolume = _orgMusicVolume;
            SoundVolume = _orgSFXVolume;
        }

        public void PlayButtonGeneral()
        {
            Play("sfx_ui_button_press_general");
        }

        public void PlayButtonNegative()
        {
            Play("sfx_ui_button_press_negative");
        }

        public void PlayButtonBuy()
        {
            Play("sfx_ui_button_press_buy");
        }

        public void PlayButtonSell()
        {
            Play("sfx_ui_button_press_sell");
        }

        public void PlayButtonGem()
        {
            Play("sfx_ui_button_press_gem");
        }

        public void PlayTapCoin()
        {
            // The upper bound of the int Range is exclusive, so index is 1 to 9 and the id ends in
            // 01 to 09; e.g. 7 gives sfx_player_tap_earn_coin_07.
            int index = UnityEngine.Random.Range(1, 10);
            Play("sfx_player_tap_earn_coin_" + index.ToString("00"));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool isDisposing)
        {
        }
    }
}
