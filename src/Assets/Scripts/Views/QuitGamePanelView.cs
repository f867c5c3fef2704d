/*
 * Asks the player to confirm leaving the game. The message comes from the UI text table; confirm
 * quits the application and cancel only closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class QuitGamePanelView : BasePanelView
    {
        public Text MessageText;

        public void Init()
        {
            MessageText.text = UserService.GetUIText("QuitGamePanelText");
            RefreshLanguage();
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            // Unity ignores this call when running in the editor.
            Application.Quit();
        }

        public void OnCancelButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            Close();
        }
    }
}
