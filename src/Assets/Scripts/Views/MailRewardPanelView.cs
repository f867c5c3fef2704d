/*
 * Shows the mail the mailman brings, either a drop of coins or gems or a timed buff, and answers
 * it through UserService. Init fills the texts from UserService.UserMail, and the handlers act on
 * that same mail. Each handler first checks IsPresent and only closes the panel when the mail is
 * no longer being offered. The video button runs WatchAdsUserMail and then goes through
 * OnOpenButtonClick, which will not open a video mail until AdsWatched is set.
 */
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class MailRewardPanelView : BasePanelView
    {
        public Text MailTypeText;
        // Coins or gems for a drop; the multiplier for a buff.
        public Text AmountText;
        // How long a buff lasts; empty for a drop.
        public Text DurationText;
        public Button OpenButton;
        public Button VideoButton;

        public void Init()
        {
            var userMail = UserService.UserMail;
            var mail = userMail.Mail;

            MailTypeText.text = mail.MailType;
            // A positive Duration marks a buff, shown as a multiplier and a timer; otherwise the
            // amount this mail carries is shown floored.
            if (mail.Duration > 0)
            {
                AmountText.text = "x" + Converters.FloatText(mail.Amount);
                DurationText.text = Converters.TimerText(mail.Duration);
            }
            else
            {
                AmountText.text = Converters.FloorNumberText(userMail.Amount);
                DurationText.text = string.Empty;
            }

            // A video mail is opened by watching the video.
            OpenButton.gameObject.SetActive(!mail.WatchAds);
            VideoButton.gameObject.SetActive(mail.WatchAds);

            RefreshLanguage();
        }

        public void OnOpenButtonClick()
        {
            // Answered or removed meanwhile: the panel only closes.
            if (!IsPresent())
            {
                Close();
                return;
            }

            var userMail = UserService.UserMail;
            // A video mail stays unopened, and the panel open, until AdsWatched is set.
            if (userMail.Mail.WatchAds && !userMail.AdsWatched)
            {
                return;
            }

            SoundManager.PlayButtonGeneral();
            Close();

            // ActiveUserMail pays the gift (CollectMailReward, or the buff) and sends the mailman away.
            var mailType = userMail.Mail.MailType;
            UserService.ActiveUserMail();

            if (mailType == MailType.CoinDrop)
            {
                EffectManager.MassiveCoinEffect(null);
            }
        }

        public void OnRejectButtonClick()
        {
            if (!IsPresent())
            {
                Close();
                return;
            }

            SoundManager.PlayButtonNegative();
            Close();

            UserService.RejectUserMail();
        }

        public void OnVideoButtonClick()
        {
            if (!IsPresent())
            {
                Close();
                return;
            }

            SoundManager.PlayButtonGeneral();

            // With no ads the alert is shown and the mail is left as it is.
            if (!UserService.AdsEnabled)
            {
                ViewManager.AlertPanelView.Show();
                ViewManager.AlertPanelView.Init(UserService.GetUIText("NoAdsAvailableText"));
                return;
            }

            UserService.WatchAdsUserMail();
            // Goes through the same checks; if AdsWatched is still false it returns without
            // closing.
            OnOpenButtonClick();
        }

        private bool IsPresent()
        {
            // The Mail null check lets the handlers read Mail after this.
            return UserService.UserMail.ActionType == MailActionType.Present && UserService.UserMail.Mail != null;
        }
    }
}
