/*
 * Shows coins, gems, owned henchman count and version for one save, and reports whether the player
 * confirms it. With isServerSave the figures come from the FBSaveDataInfo passed in; otherwise
 * they are read from the live UserService data and this build's version. Every button, including
 * close, goes through OnBtnClick.
 */
using System;
using System.Linq;
using ZALNOLOR.Services;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // Asks to confirm the save chosen in FBSaveFoundPanelView: the server's (data) or the one on this device.
    public class RestoreSavePanelView : BasePanelView
    {
        public Text SaveText;
        public Text CoinsText;
        public Text GemsText;
        public Text OwnedTraderText;
        public Text VersionText;

        /// <summary>
        /// This callback is cleared before it is invoked, so the choice is reported at most once.
        /// </summary>
        private Action<bool> _cb;

        public void Init(FBSaveDataInfo data, bool isServerSave, Action<bool> cb)
        {
            _cb = cb;

            if (isServerSave)
            {
                SaveText.text = "Server";
                CoinsText.text = Converters.ShortenNumberText(data.Coins);
                GemsText.text = Converters.ShortenNumberText(data.Gems);
                OwnedTraderText.text = data.OwnedTrader.ToString();
                VersionText.text = data.Version;
            }
            else
            {
                SaveText.text = "Current";
                CoinsText.text = Converters.ShortenNumberText(UserService.UserData.UserCoin);
                GemsText.text = Converters.ShortenNumberText(UserService.UserData.UserGem);
                // For the device save this field shows the number of owned henchmen, the same
                // field that holds the server's OwnedTrader.
                OwnedTraderText.text = UserService.UserHenchmanDict.Values.Count(x => x.IsOwned).ToString();
                VersionText.text = ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion;
            }

            RefreshLanguage();
        }

        public void OnBtnConfirmClick()
        {
            OnBtnClick(true);
        }

        public void OnBtnCancelClick()
        {
            OnBtnClick(false);
        }

        public override void OnCloseButtonClick()
        {
            OnBtnClick(false);
        }

        private void OnBtnClick(bool restore)
        {
            SoundManager.PlayButtonGeneral();
            // The callback runs with this panel already closed. Cancel and close both report
            // false.
            Close();
            if (_cb == null)
            {
                return;
            }
            var cb = _cb;
            _cb = null;
            cb(restore);
        }
    }
}
