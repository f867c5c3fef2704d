/*
 * Shows one user achievement as a list entry with its icon, localized name, rating markers,
 * progress toward the target amount and a reward button. Init stores the achievement, and
 * Resubscribe watches its Rating and Amount through weak property subscriptions. It then runs both
 * handlers once, so the view shows the current state without waiting for a change. Each handler
 * ends in UpdateDisplay, which chooses whether the reward button, the progress bar or the
 * max-rating marker is visible.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Melsatra;
using Melsatra.Rendering;
using ZALNOLOR.Business;
using ZALNOLOR.Managers;

namespace ZALNOLOR.Views
{
    public class AchievementElementView : BaseElementView
    {
        public Image AchievementIcon;
        public Text AchievementNameText;
        public List<GameObject> RatingList;
        public GameObject RewardContainer;
        public Text RewardAmountText;
        public Button RewardButton;
        public GameObject ReachMax;
        public GameObject AmountBar;
        public Image AmountProgress;
        public Text AmountText;

        public UserAchievement UserAchievement { get; set; }
        
        public void Init(UserAchievement userAchievement)
        {
            // The scroll rect is updated before the achievement is stored, so this step does not
            // depend on UserAchievement.
            UpdateScrollRect();
            
            UserAchievement = userAchievement;
            
            Resubscribe();
        }

        public void Resubscribe()
        {
            // Each subscription is kept through AddDisposable, so it is released together with the
            // view's other disposables.
            AddDisposable(PropertyWeakSubscription.Subscribe(UserAchievement, () => UserAchievement.Rating, OnRatingChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe(UserAchievement, () => UserAchievement.Amount, OnAmountChanged));

            // The handlers are called once by hand, because the subscriptions only react to later
            // changes.
            OnRatingChanged();
            OnAmountChanged();
        }
        
        public void OnRatingChanged()
        {
            AchievementIcon.sprite = ViewManager.IconAtlas.GetSprite(UserAchievement.Achievement.Icon);
            AchievementIcon.SetNativeSize();

            AchievementNameText.text = UserService.GetOtherText("AchievementName", UserAchievement.Achievement.AchievementId);

            // The first Rating markers are shown and the rest hidden; with Rating 2 and three
            // markers, indices 0 and 1 are on and 2 is off.
            for (var i = 0; i < RatingList.Count; i++)
            {
                RatingList[i].SetActive(i < UserAchievement.Rating);
            }
            
            UpdateDisplay();

            RewardAmountText.text = UserAchievement.Achievement.RewardAmount.ToString();
        }
        
        public void OnAmountChanged()
        {
            UpdateDisplay();
        }
        
        public void OnUserGemChanged()
        {
            UpdateDisplay();
        }
        
        private void UpdateDisplay()
        {
            AmountText.text = Converters.FloorNumberText(UserAchievement.Amount) + "/" + Converters.ShortenNumberText(UserAchievement.Achievement.Amount);
            // The float cast keeps the fraction, so 30 of 120 fills 0.25 instead of dropping to 0
            // through integer division.
            AmountProgress.fillAmount = (float)UserAchievement.Amount / UserAchievement.Achievement.Amount;

            var canCollect = UserService.CanCollectUserAchievementReward(UserAchievement);
            var maxRating = UserAchievement.Rating == UserAchievement.Achievement.Rating;
            
            // Three states: collectable and below max rating shows the button, not collectable and
            // below max shows the bar, and max rating hides both. Each activeSelf check skips a
            // SetActive call that would change nothing.
            if (RewardButton.gameObject.activeSelf != (canCollect && !maxRating))
                RewardButton.gameObject.SetActive(canCollect && !maxRating);

            if (AmountBar.gameObject.activeSelf != (!canCollect && !maxRating))
                AmountBar.gameObject.SetActive(!canCollect && !maxRating);

            // RewardContainer is only toggled when ReachMax changes, which keeps it the inverse of
            // ReachMax.
            if (ReachMax.gameObject.activeSelf != maxRating)
            {
                ReachMax.gameObject.SetActive(maxRating);
                RewardContainer.gameObject.SetActive(!maxRating);
            }
        }
        
        public void OnRewardButtonClick()
        {
            // The check is repeated here because the button may still be clicked after the state
            // has changed.
            if (UserService.CanCollectUserAchievementReward(UserAchievement))
            {
                // The amount is read into a local before the reward is collected, so the callback
                // uses the value from the moment of the click.
                var amount = UserAchievement.Achievement.RewardAmount;

                EffectManager.UIPopGemEffect(RewardButton.transform.position, amount, delegate
                {
                    UserService.EarnCurrency(UserAchievement.Achievement.RewardType, amount);
                    UserService.UpdateStatsAction("AchievementGems", amount);
                });

                // The reward is marked collected here, while crediting the currency is left to the
                // effect's callback.
                UserService.CollectUserAchievementReward(UserAchievement);
            }
        }

        // Base.
        public override void RefreshLanguage()
        {
            // Re-running OnRatingChanged fetches the achievement name again in the current
            // language.
            OnRatingChanged();
            base.RefreshLanguage();
        }
    }
}
