/*
 * Settings screen for language, music and sound volume, game reset, iCloud upload and a link to
 * more games. Volumes are stored in PlayerPrefs as 0 to 1 and shown as whole percents.
 * UpdateSettingInfo rebuilds the labels, and RefreshLanguage also calls it, so any language
 * refresh of this panel redraws them.
 */
using Melsatra;
using ZALNOLOR.Services;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class SettingPanelView : BasePanelView
    {
        public Text LanguageText;
        public Text MusicVolumeText;
        public Text SoundVolumeText;

        public void Init()
        {
            UpdateSettingInfo();
            RefreshLanguage();
        }

        private void UpdateSettingInfo()
        {
            LanguageText.text = UserService.CurrentLanguage;
            // A stored volume of 0.333 shows as 33%.
            MusicVolumeText.text = Mathf.RoundToInt(SoundManager.MusicVolume * 100f) + "%";
            SoundVolumeText.text = Mathf.RoundToInt(SoundManager.SoundVolume * 100f) + "%";
        }

        // EN, zhTW, zhCN, FR or Russian.
        public void OnLanguageButtonClick(string language)
        {
            SoundManager.PlayButtonGeneral();

            UserService.SetLanguage(language);
            ViewManager.RefreshLanguage();
        }

        // 0 to 100.
        public void OnMusicVolumeChanged(int percent)
        {
            // Out-of-range input is clamped, so 150 stores 1.0 and -5 stores 0. PlayerPrefs.Save
            // writes the value at once.
            var volume = Mathf.Clamp(percent, 0, 100) / 100f;
            SoundManager.MusicVolume = volume;
            PlayerPrefs.SetFloat("music_volume", volume);
            PlayerPrefs.Save();
            UpdateSettingInfo();
        }

        // 0 to 100.
        public void OnSoundVolumeChanged(int percent)
        {
            var volume = Mathf.Clamp(percent, 0, 100) / 100f;
            SoundManager.SoundVolume = volume;
            PlayerPrefs.SetFloat("sound_volume", volume);
            PlayerPrefs.Save();
            UpdateSettingInfo();
            // The click sound plays after the new volume is set, so the player hears the level
            // just chosen.
            SoundManager.PlayButtonGeneral();
        }

        public void OnResetGameButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            // GameObject.Find looks the object up by name and returns null when it is missing or
            // inactive, so "ProjectRoot" must be present and active.
            GameObject.Find("ProjectRoot").GetComponent<ProjectRoot>().ResetGame();
        }

        // Asks before the save goes up to iCloud.
        public void OnICloudButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            ViewManager.CloudActionPanelView.Show();
            ViewManager.CloudActionPanelView.Init(false, (yes) =>
            {
                // The confirm panel closes before anything else, and the upload starts only on
                // yes.
                ViewManager.CloudActionPanelView.Close(false);

                if (yes)
                {
                    SC.Resolve<CloudService>().UploadDatabaseToCloud();
                }
            });
        }

        public void OnMoreGameButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            ViewManager.MoreGamePanelView.Show();
        }

        public override void RefreshLanguage()
        {
            UpdateSettingInfo();
            base.RefreshLanguage();
        }
    }
}
