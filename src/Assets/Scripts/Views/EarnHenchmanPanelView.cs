using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // Shows the henchman a hire, an event pull or a purchase gave: a new one, or a duplicate that raised his skill
    // level or was turned into currency.
    public class EarnHenchmanPanelView : BasePanelView
    {
        public Text HenchmanNameText;
        public Text RankText;
        // "NEW"; for a duplicate "Skill Lv.<n>", or "+<amount> <currency>" when it was turned into currency.
        public Text ResultText;

        public UserHenchman UserHenchman { get; set; }

        public void Init(UserHenchman userHenchman, bool isNew, string rewardCurrencyType = "", int rewardCurrencyAmount = 0)
        {
            UserHenchman = userHenchman;

            HenchmanNameText.text = userHenchman.Henchman.Name;
            RankText.text = "R" + userHenchman.Henchman.Rank;
            if (isNew)
            {
                ResultText.text = "NEW";

                // Every desk taken: the tutorial shows how to rearrange the crew.
                if (UserService.GetUserHenchmanSpot(userHenchman) == null)
                {
                    UserService.CheckStartTutorial(Tutorial.NinethHenchmanDialog);
                }
            }
            else if (rewardCurrencyAmount > 0)
            {
                ResultText.text = "+" + Converters.ShortenNumberText(rewardCurrencyAmount) + " " + rewardCurrencyType;
            }
            else
            {
                ResultText.text = "Skill Lv." + userHenchman.SkillLevel;
            }

            RefreshLanguage();
        }
    }
}
