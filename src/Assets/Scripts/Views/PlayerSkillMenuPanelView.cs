/*
 * Lists the player skills as text and upgrades one on click. Init copies
 * UserService.UserPlayerSkillDict into List, ordered by PlayerSkill.Order, draws it and registers
 * UpdateInfo with UpdateManager. Every redraw builds one line per skill in that list through
 * GetPlayerSkillText.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The screen of UserService.UpgradeUserPlayerSkill: the player skills with their level and the next level's cost.
    public class PlayerSkillMenuPanelView : BaseTogglePanelView
    {
        // One line per skill: "<PlayerSkillId> <name> Lv.<level> - <next cost> <currency>" ("MAX" at the last level;
        // "needs <PlayerSkillId> Lv.<level>" while locked).
        public Text ListText;

        /// <summary>
        /// Fixed at Init, so skills added to the dictionary later show only after the next Init.
        /// </summary>
        public List<UserPlayerSkill> List = new List<UserPlayerSkill>();

        public void Init()
        {
            List = UserService.UserPlayerSkillDict.Values.OrderBy(x => x.PlayerSkill.Order).ToList();

            UpdateInfo();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            var builder = new StringBuilder();
            foreach (var userPlayerSkill in List)
            {
                builder.AppendLine(GetPlayerSkillText(userPlayerSkill));
            }
            ListText.text = builder.ToString();
        }

        public string GetPlayerSkillText(UserPlayerSkill userPlayerSkill)
        {
            var text = userPlayerSkill.PlayerSkillId + " " + UserService.GetOtherText("PlayerSkillName", userPlayerSkill.PlayerSkillId)
                + " Lv." + userPlayerSkill.Level;

            // Locked is tested first, so a locked skill shows its requirement even when no upgrade
            // is left; a null NextPlayerSkillUpgrade is read as the last level.
            if (userPlayerSkill.Locked)
            {
                text += " - needs " + userPlayerSkill.PlayerSkill.RequirePlayerSkillId + " Lv." + userPlayerSkill.PlayerSkill.RequirePlayerSkillLevel;
            }
            else if (userPlayerSkill.NextPlayerSkillUpgrade == null)
            {
                text += " - MAX";
            }
            else
            {
                text += " - " + Converters.ShortenNumberText(userPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyCost)
                    + " " + userPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType;
            }
            return text;
        }

        public void OnUpgradeButtonClick(int playerSkillId)
        {
            var userPlayerSkill = UserService.GetUserPlayerSkill(playerSkillId);
            // An unknown id, a locked skill or one at its last level is ignored without a sound;
            // only an unaffordable cost plays the negative sound.
            if (userPlayerSkill == null || userPlayerSkill.Locked || userPlayerSkill.NextPlayerSkillUpgrade == null)
            {
                return;
            }

            if (!UserService.CanSpendCurrency(userPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyType,
                userPlayerSkill.NextPlayerSkillUpgrade.UpgradeCurrencyCost))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonBuy();
            UserService.UpgradeUserPlayerSkill(userPlayerSkill);
            // Redraw now so the new level and cost show without waiting for the update job.
            UpdateInfo();
        }
    }
}
