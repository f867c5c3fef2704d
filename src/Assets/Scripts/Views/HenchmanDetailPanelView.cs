/*
 * Shows one henchman and runs his upgrade and early healing. Init stores the henchman, marks him
 * read through UserService and starts the UpdateManager job that keeps the texts current. Both
 * buttons check the price before calling UserService and redraw afterwards.
 */
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The screen of UserService.UpgradeHenchman and ReadHenchman (opening it clears the NEW mark), and of
    // RecoverHenchman: a wounded henchman is healed at once for gems.
    public class HenchmanDetailPanelView : BasePanelView
    {
        // "<HenchmanId> <name> R<rank>".
        public Text HenchmanNameText;
        // "Lv.<level> Skill Lv.<skill level>".
        public Text LevelText;
        // "<coin> Coin / <period>s, <intel> Intel / <period>s".
        public Text EarnText;
        // Next level's cost: "<cost> <currency>", or "MAX".
        public Text UpgradeCostText;
        // The henchman's action; with the time left while wounded.
        public Text StateText;
        // The gems that heal him now; empty unless wounded.
        public Text RecoverCostText;

        public UserHenchman UserHenchman { get; set; }

        public void Init(UserHenchman userHenchman)
        {
            UserHenchman = userHenchman;

            // Reading happens once, on opening, not on every redraw.
            UserService.ReadHenchman(userHenchman);

            UpdateInfo();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            // Until Init sets a henchman, the job draws nothing.
            if (UserHenchman == null)
            {
                return;
            }

            HenchmanNameText.text = UserHenchman.HenchmanId + " " + UserHenchman.Henchman.Name + " R" + UserHenchman.Henchman.Rank;
            LevelText.text = "Lv." + UserHenchman.Level + " Skill Lv." + UserHenchman.SkillLevel;
            // The cast to long drops any fraction before shortening, so an earning of 12.7 shows
            // as 12.
            EarnText.text = Converters.ShortenNumberText((long)UserService.GetHenchmanEarnCoin(UserHenchman)) + " Coin / " + UserHenchman.Henchman.EarnCoinPeriod + "s, "
                + Converters.ShortenNumberText((long)UserService.GetHenchmanEarnIntel(UserHenchman)) + " Intel / " + UserHenchman.Henchman.EarnIntelPeriod + "s";

            // A null next upgrade means there is no further level, so the cost shows "MAX".
            if (UserHenchman.NextHenchmanUpgrade == null)
            {
                UpgradeCostText.text = "MAX";
            }
            else
            {
                UpgradeCostText.text = Converters.ShortenNumberText(UserHenchman.NextHenchmanUpgrade.UpgradeCurrencyCost) + " " + UserHenchman.NextHenchmanUpgrade.UpgradeCurrencyType;
            }

            if (UserHenchman.ActionType == "Wounded")
            {
                // Only a wounded henchman shows a timer and a heal price, and both change as
                // ActionRemainTime falls.
                StateText.text = UserHenchman.ActionType + " " + Converters.TimerText(UserHenchman.ActionRemainTime);
                RecoverCostText.text = Converters.ShortenNumberText(GetRecoverGem()) + " Gem";
            }
            else
            {
                StateText.text = UserHenchman.ActionType;
                RecoverCostText.text = string.Empty;
            }
        }

        // Healing early costs the rush price of the time left.
        public int GetRecoverGem()
        {
            return UserService.GetRushGem(UserHenchman.ActionRemainTime);
        }

        public void OnUpgradeButtonClick()
        {
            // Returns silently, with no sound, for a henchman that is not owned or has no next
            // upgrade.
            if (UserHenchman == null || !UserHenchman.IsOwned || UserHenchman.NextHenchmanUpgrade == null)
            {
                return;
            }

            // The currency type comes from the upgrade itself, so the same check covers any
            // currency an upgrade costs.
            if (!UserService.CanSpendCurrency(UserHenchman.NextHenchmanUpgrade.UpgradeCurrencyType, UserHenchman.NextHenchmanUpgrade.UpgradeCurrencyCost))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonBuy();
            UserService.UpgradeHenchman(UserHenchman);
            UpdateInfo();
        }

        public void OnRecoverButtonClick()
        {
            if (UserHenchman == null || UserHenchman.ActionType != "Wounded")
            {
                return;
            }

            // The price is computed once, and that same value is both checked and passed to
            // RecoverHenchman, so the charge matches the check even while the timer ticks.
            var recoverGem = GetRecoverGem();
            if (!UserService.CanSpendCurrency("Gem", recoverGem))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGem();
            // The gem sound plays before the heal, since the check above has already passed.
            UserService.RecoverHenchman(UserHenchman, recoverGem);
            UpdateInfo();
        }
    }
}
