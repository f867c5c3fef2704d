using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class EarnHenchmanOverlayView : BasePanelView
    {
        public Image HenchmanHead;
        public Image HenchmanBody;
        public Text HenchmanNameText;
        public Text RankText;
        // What a duplicate henchman was turned into (GachaHenchman's reward currency and amount); empty for a new one.
        public Text RewardCurrencyText;

        // The last argument is false at both call sites (EffectManager, ServerMailMenuPanelView); nothing in the tree reads it.
        public void Init(UserHenchman userHenchman, string rewardCurrencyType, int rewardCurrencyAmount, bool flag)
        {
            HenchmanHead.sprite = ViewManager.GetHeadSprite(userHenchman.Henchman);
            HenchmanBody.sprite = ViewManager.GetBodySprite(userHenchman.Henchman);
            HenchmanNameText.text = userHenchman.Henchman.Name;
            RankText.text = userHenchman.Henchman.Rank.ToString();
            RewardCurrencyText.text = rewardCurrencyAmount > 0 ? Converters.ShortenNumberText(rewardCurrencyAmount) + " " + rewardCurrencyType : string.Empty;

            RefreshLanguage();
        }
    }
}
