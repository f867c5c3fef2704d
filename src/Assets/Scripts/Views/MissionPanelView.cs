using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // A henchman's trade: the offer he brings (accept = pay the buy-in, or reject) or the trade he brings back
    // (collect the result, or pay gems to get the stake back after a loss). The trade's timer stops while it is open.
    public class MissionPanelView : BasePanelView
    {
        public Text HenchmanNameText;
        // "<MissionType> <currency>", with the resource or the decoration it is about.
        public Text MissionTypeText;
        // The buy-in to pay for an offer, the stake of a returned trade: "<amount> <currency>".
        public Text BuyPriceText;
        // A returned trade's result: "<sell price> <currency> profit|loss"; empty for an offer.
        public Text SellPriceText;
        // Time left to answer an offer.
        public Text RemainTimeText;
        // The gems that get the stake back after a loss; empty otherwise.
        public Text RecoverCostText;

        public UserMission UserMission { get; set; }
        public UserHenchman UserHenchman { get; set; }

        public void Init(UserMission userMission)
        {
            UserMission = userMission;
            if (UserMission == null || UserMission.Mission == null)
            {
                Close();
                return;
            }

            UserMission.Paused = true;
            UserHenchman = UserService.GetUserHenchmanBySpot(UserMission.Spot);

            UpdateInfo();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            if (UserMission == null)
            {
                return;
            }

            // Answered or removed meanwhile: the handlers do nothing then.
            if (!IsStart() && !IsFinish())
            {
                return;
            }

            var mission = UserMission.Mission;
            HenchmanNameText.text = UserHenchman != null ? UserHenchman.Henchman.Name : string.Empty;

            var missionTypeText = mission.MissionType + " " + mission.CurrencyType;
            if (mission.MissionType == "Resource")
            {
                missionTypeText += " " + UserService.GetOtherText("PlayerInvestmentName", mission.ResourceId) + " x" + UserMission.ResourceShareCount;
            }
            else if (mission.MissionType == "Blueprint")
            {
                missionTypeText += " " + UserService.GetOtherText("DecorationName", mission.DecorationId);
            }
            MissionTypeText.text = missionTypeText;

            if (IsStart())
            {
                BuyPriceText.text = Converters.ShortenNumberText(GetBuyPrice()) + " " + mission.CurrencyType;
                SellPriceText.text = string.Empty;
                RemainTimeText.text = Converters.TimerText(UserMission.ActionRemainTime);
                RecoverCostText.text = string.Empty;
            }
            else
            {
                BuyPriceText.text = Converters.ShortenNumberText(UserMission.BuyPrice) + " " + mission.CurrencyType;
                SellPriceText.text = Converters.ShortenNumberText(UserMission.SellPrice) + " " + mission.CurrencyType
                    + (UserMission.MissionSuccess ? " profit" : " loss");
                RemainTimeText.text = string.Empty;
                RecoverCostText.text = UserMission.MissionSuccess ? string.Empty : Converters.ShortenNumberText(GetRecoverGem()) + " Gem";
            }
        }

        public bool IsStart()
        {
            return UserMission != null && UserMission.ActionType == "MissionStart";
        }

        public bool IsFinish()
        {
            return UserMission != null && UserMission.ActionType == "MissionFinish";
        }

        public long GetBuyPrice()
        {
            return UserService.GetMissionBuyPrice(UserMission, UserHenchman);
        }

        public int GetRecoverGem()
        {
            return UserService.GetHenchmanRankConfig(UserHenchman.Henchman.Rank).MissionRecoverGem;
        }

        // Accepts the offer (pays the buy-in) or collects the returned trade.
        public void OnAcceptButtonClick()
        {
            var userMission = UserMission;
            if (IsStart())
            {
                if (!UserService.CanSpendCurrency(userMission.Mission.CurrencyType, GetBuyPrice()))
                {
                    SoundManager.PlayButtonNegative();
                    return;
                }

                SoundManager.PlayButtonBuy();
                Close();
                UserService.AcceptStartMission(userMission);
            }
            else if (IsFinish())
            {
                SoundManager.PlayButtonSell();
                Close();
                UserService.AcceptFinishMission(userMission);

                // A few trades won: ask once for a rating.
                if (userMission.MissionSuccess && UserService.UserStats.SuccessTrade >= 3 && UserService.IsTutorialFinished("FinishDialog"))
                {
                    ViewManager.ShowRateUs();
                }
            }
        }

        public void OnRejectButtonClick()
        {
            var userMission = UserMission;
            if (IsStart())
            {
                SoundManager.PlayButtonNegative();
                Close();
                UserService.RejectStartMission(userMission);
            }
        }

        // After a loss: pay gems to get the stake back.
        public void OnRecoverButtonClick()
        {
            var userMission = UserMission;
            if (!IsFinish() || userMission.MissionSuccess)
            {
                return;
            }

            var recoverGem = GetRecoverGem();
            if (!UserService.CanSpendCurrency("Gem", recoverGem))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGem();
            Close();
            UserService.RecoverMission(userMission, recoverGem);
        }

        public override void Close(bool dispose = true)
        {
            if (UserMission != null)
            {
                UserMission.Paused = false;
            }
            base.Close(dispose);
        }
    }
}
