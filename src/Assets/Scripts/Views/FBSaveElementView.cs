using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ZALNOLOR.Services;

namespace ZALNOLOR.Views
{
    // One of the two saves that FBSaveFoundPanelView offers: the one found on Facebook (Init with its data) or the
    // one on this device (Init with null). Choosing it answers the panel whether the server save was chosen.
    public class FBSaveElementView : BaseElementView
    {
        public Text CoinsText;
        public Text GemsText;
        public Text OwnedTraderText;
        public Text VersionText;

        private bool _isServerSave;
        private Action<bool> _cb;

        public void Init(FBSaveDataInfo data, Action<bool> cb)
        {
            _cb = cb;
            _isServerSave = data != null;

            if (data != null)
            {
                CoinsText.text = Converters.ShortenNumberText(data.Coins);
                GemsText.text = Converters.ShortenNumberText(data.Gems);
                OwnedTraderText.text = data.OwnedTrader.ToString();
                VersionText.text = data.Version;
            }
            else
            {
                CoinsText.text = Converters.ShortenNumberText(UserService.UserData.UserCoin);
                GemsText.text = Converters.ShortenNumberText(UserService.UserData.UserGem);
                OwnedTraderText.text = UserService.UserHenchmanDict.Values.Count(x => x.IsOwned).ToString();
                VersionText.text = ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion;
            }
        }

        public void OnChooseButtonClick()
        {
            if (_cb != null)
            {
                _cb(_isServerSave);
            }
        }
    }
}
