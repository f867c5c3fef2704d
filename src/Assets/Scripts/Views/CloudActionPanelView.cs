using System;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // Opened by ProjectRoot.RegisterCloudService before the database and the user service exist:
    // it reads no text from them, and the caller closes it (Close(false)) from the callback.
    public class CloudActionPanelView : BasePanelView
    {
        public Text MessageText;

        private Action<bool> _cb;

        // restore: true when a backup was found in the cloud and the player is asked to restore it.
        public void Init(bool restore, Action<bool> cb)
        {
            _cb = cb;
            MessageText.text = restore ? "A saved game was found in iCloud. Restore it?" : "Save your game to iCloud?";
        }

        public void OnBtnYesClick()
        {
            OnBtnClick(true);
        }

        public void OnBtnNoClick()
        {
            OnBtnClick(false);
        }

        public override void OnCloseButtonClick()
        {
            OnBtnClick(false);
        }

        private void OnBtnClick(bool yes)
        {
            SoundManager.PlayButtonGeneral();
            if (_cb == null)
            {
                return;
            }
            var cb = _cb;
            _cb = null;
            cb(yes);
        }
    }
}
