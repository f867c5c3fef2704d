/*
 * Asks the player to rate the game. Go opens the store page, while Not now and the close button
 * dismiss the panel; each path reports the choice to the callback given to Init.
 */
using System;
using Melsatra;
using ZALNOLOR.Controllers;
using ZALNOLOR.Services;

namespace ZALNOLOR.Views
{
    public class RateOurGamePanelView : BasePanelView
    {
        private Action<bool> _cb;

        public void Init(Action<bool> cb)
        {
            _cb = cb;
            RefreshLanguage();
        }

        public void OnBtnGoClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
            Common.GoToStorePage();
            Callback(true);
        }

        public void OnBtnNotNowClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
            Callback(false);
        }

        public override void OnCloseButtonClick()
        {
            OnBtnNotNowClick();
        }

        private void Callback(bool goToRateUs)
        {
            if (_cb == null)
            {
                return;
            }
            // Clearing _cb before invoking it makes the callback run at most once. It also means a
            // callback that calls Init again keeps its new callback instead of having it wiped.
            var cb = _cb;
            _cb = null;
            cb(goToRateUs);
        }
    }
}
