/*
 * Asks the player to connect Facebook and reports the outcome once through the callback given to
 * Init. Connecting logs in through FacebookService, then fetches the server save. Every path,
 * including closing the panel, ends in Finish, which closes the panel and hands over (logged in,
 * save or null).
 */
using System;
using ZALNOLOR.Services;

namespace ZALNOLOR.Views
{
    public class FBLoginPanelView : BasePanelView
    {
        private Action<bool, FBSaveDataInfo> _cb;

        public void Init(Action<bool, FBSaveDataInfo> cb)
        {
            _cb = cb;
            RefreshLanguage();
        }

        // Logs in, then looks for a save on the server: a save found stays marked (IsFoundSave) until
        // FBSaveFoundPanelView settles it, so that no upload overwrites it meanwhile.
        public void OnBtnConnectNowClick()
        {
            SoundManager.PlayButtonGeneral();

            // Without a FacebookService this is reported as not logged in.
            if (FacebookService == null)
            {
                Finish(false, null);
                return;
            }

            FacebookService.Login((logined) =>
            {
                if (!logined)
                {
                    Finish(false, null);
                    return;
                }

                FacebookService.GetData((success, data) =>
                {
                    if (success && data != null)
                    {
                        FacebookService.IsFoundSave = true;
                        Finish(true, data);
                    }
                    else
                    {
                        // Logged in but with no save found, or with a failed fetch, the callback
                        // gets true with null data.
                        Finish(true, null);
                    }
                });
            });
        }

        public override void OnCloseButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Finish(false, null);
        }

        private void Finish(bool logined, FBSaveDataInfo data)
        {
            Close();
            if (_cb == null)
            {
                return;
            }
            // The callback is cleared before it is invoked, so any later Finish cannot fire it a
            // second time.
            var cb = _cb;
            _cb = null;
            cb(logined, data);
        }
    }
}
