using UnityEngine;

namespace ZALNOLOR.Views
{
    public class QuitGamePanelView : BasePanelView
    {
        public void Init()
        {
            RefreshLanguage();
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            Application.Quit();
        }

        public void OnCancelButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            Close();
        }
    }
}
