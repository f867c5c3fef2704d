/*
 * Drives the player character's on-screen behaviour from a UserPlayer model. Init stores the
 * model, looks up the fail background sprite by tag and registers one handler per watched property
 * through PropertyWeakSubscription and AddDisposable. It then runs a few handlers once so the view
 * matches the current state. ActionType moves through Idle, DisableTransition, Disabled and
 * DisableReturn: the two transition states walk a character path and on arrival ask UserService to
 * record the next action. Tap rate sets animation speed and the background sprite, and the trigger
 * properties start effects whose completion credits coins, intel or gems.
 */
using UnityEngine;
using Melsatra;
using System.Collections;
using System.Collections.Generic;
using ZALNOLOR.Managers;
using ZALNOLOR.Business;
using DG.Tweening;

namespace ZALNOLOR.Views
{   
    public class PlayerView : CharacterView
    {
        public UserPlayer UserPlayer;
        public SpriteRenderer FailBackground;        

        public void Init(UserPlayer userPlayer)
        {
            UserPlayer = userPlayer;
            // An object tagged FailBackground must exist when Init runs, because the lookup result
            // is dereferenced directly.
            FailBackground = GameObject.FindGameObjectWithTag("FailBackground").GetComponent<SpriteRenderer>();
            
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.PlayerCharacterId), OnPlayerCharacterIdChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, string>(UserPlayer, ( () => UserPlayer.ActionType), OnActionTypeChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.TapCountPerSecond), OnTapCountPerSecondChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, long>(UserPlayer, ( () => UserPlayer.PopEarnCoin), OnPopEarnCoinChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, long>(UserPlayer, ( () => UserPlayer.TriggerMassiveCoin), OnTriggerMassiveCoinChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.TriggerEarnIntel), OnTriggerEarnIntelChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.TriggerPopIntel), OnTriggerPopIntelChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.TriggerPopGem), OnTriggerPopGemChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, string>(UserPlayer, ( () => UserPlayer.TriggerBubbleText), OnTriggerBubbleTextChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, bool>(UserPlayer, ( () => UserPlayer.WakeUpFlag), OnWakeUpFlagChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, bool>(UserPlayer, ( () => UserPlayer.TriggerBuff), OnTriggerBuffChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.ActiveSkillId), OnActiveSkillIdChanged));
            
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.QuestStartTransitionHenchmanId), OnQuestStartTransitionHenchmanIdChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.QuestReturnTransitionHenchmanId), OnQuestReturnTransitionHenchmanIdChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserPlayer, ( () => UserPlayer.QuestReturnHenchmanId), OnQuestReturnHenchmanIdChanged));

            // Only these handlers are replayed at start; the trigger handlers are not, so effects
            // fire only on later changes and not for values already present.
            OnQuestStartTransitionHenchmanIdChanged();
			OnQuestReturnTransitionHenchmanIdChanged();
			OnQuestReturnHenchmanIdChanged();
            OnPlayerCharacterIdChanged();
            OnActionTypeChanged();
            OnTriggerBuffChanged();
        }

        public void OnPlayerCharacterIdChanged()
        {
            // The character is chosen by id alone, with an empty body string.
            CharacterAnimator.AssignCharacter(UserPlayer.PlayerCharacterId, string.Empty);
        }

        public void OnActionTypeChanged()
        {
            // Runs first because DisableAnimation depends on ActionType; the reset to 1 below then
            // overrides the tap-derived speed until the tap rate next changes.
            OnTapCountPerSecondChanged();
            CharacterAnimator.FPSMultiplier = 1;

            switch (UserPlayer.ActionType)
            {
                case "Idle":
                    IsoObject.AssignSpot(ViewManager.CharacterListView.PlayerSpot);
                    IsoObject.transform.localEulerAngles = Vector3.zero;
                    CharacterAnimator.Play("SitWork");
                    break;
                case "DisableTransition":
                    // When the walk ends, the callback asks UserService to record Disabled as the
                    // player's action.
                    BeginCharacterPath(CharacterPathType.DisableTransition, () =>
                    {
                        UserService.UpdatePlayerAction("Disabled");
                    });
                    break;
                case "Disabled":
                    CharacterAnimator.BgSprite.gameObject.SetActive(true);
                    IsoObject.AssignSpot(ViewManager.CharacterListView.PlayerDisabledSpot);
                    IsoObject.transform.localEulerAngles = Vector3.zero;
                    CharacterAnimator.Play("KneeFail");

                    // The true argument includes inactive children, so every sprite moves to
                    // ForeOverlay; DisableReturn and resuming from pause put them back on Default.
                    foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true))
                        sprite.sortingLayerName = "ForeOverlay";

                    SoundManager.Play("sfx_player_silent_moment");
                    // Started by name, so the string must match the coroutine method; true steps
                    // the background alpha 0.25, 0.5, 0.75.
                    StartCoroutine("FailBackgroundFade", true);
                    break;
                case "DisableReturn":
                    SoundManager.PlayMusic("background_music");
                    foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true))
                        sprite.sortingLayerName = "Default";
                    
                    BeginCharacterPath(CharacterPathType.DisableReturn, () =>
                    {
                        UserService.UpdatePlayerAction("Idle");
                    });
                    // False steps the alpha the other way: 0.5, 0.25, then 0.
                    StartCoroutine("FailBackgroundFade", false);
                    break;
            }
        }

        public void OnTapCountPerSecondChanged()
        {
            // Animation stops only when the player is Idle and not tapping; 0 taps while Disabled
            // keeps it running.
            CharacterAnimator.DisableAnimation = UserPlayer.TapCountPerSecond == 0 && UserPlayer.ActionType == "Idle";

            // From 12 taps per second the background sprite shows and speed is 8, 16 from 16 taps,
            // 24 from 24; e.g. 20 taps gives 16.
            if (UserPlayer.TapCountPerSecond >= 12)
            {
                // SetActive is called only when the state actually differs.
                if (!CharacterAnimator.BgSprite.gameObject.activeSelf)
                {
                    CharacterAnimator.BgSprite.gameObject.SetActive(true);
                }

                CharacterAnimator.FPSMultiplier = UserPlayer.TapCountPerSecond >= 24 ? 24f : UserPlayer.TapCountPerSecond >= 16 ? 16f : 8f;
            }
            else
            {
                if (CharacterAnimator.BgSprite.gameObject.activeSelf)
                {
                    CharacterAnimator.BgSprite.gameObject.SetActive(false);
                }

                // Below 12 taps the sprite is hidden and speed is 1, 2 from 3 taps, 4 from 6; e.g.
                // 7 taps gives 4.
                CharacterAnimator.FPSMultiplier = UserPlayer.TapCountPerSecond >= 6 ? 4f : UserPlayer.TapCountPerSecond >= 3 ? 2f : 1f;
            }
        }

        public void OnPopEarnCoinChanged()
        {
            // The amount is captured now, so the credit in the callback uses the value at trigger
            // time even if PopEarnCoin changes before the effect ends. It is read through
            // UserService.UserPlayer rather than the stored field.
            long amount = UserService.UserPlayer.PopEarnCoin;
            EffectManager.PopCoinEffect(CharacterAnimator.transform.position, amount, () =>
            {
                UserService.EarnCoin(amount, true);
            });
        }

        public void OnTriggerMassiveCoinChanged()
        {
            EffectManager.MassiveCoinEffect(null);
        }

        public void OnTriggerEarnIntelChanged()
        {
            EffectManager.EarnIntelEffect(CharacterAnimator.transform.position);
        }

        public void OnTriggerPopIntelChanged()
        {
            // Values of zero or below are ignored, so resetting the trigger starts no effect and
            // credits nothing.
            if (UserService.UserPlayer.TriggerPopIntel > 0)
            {
                int amount = UserService.UserPlayer.TriggerPopIntel;
                EffectManager.PopIntelEffect(CharacterAnimator.transform.position, amount, () =>
                {
                    UserService.EarnIntel(amount);
                });
            }
        }

        public void OnTriggerPopGemChanged()
        {
            // There is no positive check here, so any change, including one to zero, starts a gem
            // effect with that value.
            int gem = UserService.UserPlayer.TriggerPopGem;
            EffectManager.PopGemEffect(CharacterAnimator.transform.position, gem, () =>
            {
                UserService.EarnGem(gem);
            });
        }

        public void OnTriggerBubbleTextChanged()
        {
            EffectManager.BubbleTextEffect(CharacterAnimator.transform.position, UserPlayer.TriggerBubbleText);
        }

        public void OnWakeUpFlagChanged()
        {
            // Shows the wake-up text only when the flag becomes true; clearing it does nothing.
            if (UserPlayer.WakeUpFlag)
            {
                EffectManager.BubbleTextEffect(CharacterAnimator.transform.position, UserService.GetUIText("WakeUpText"));
            }
        }

        public void OnTriggerBuffChanged()
        {
        }

        public void OnActiveSkillIdChanged()
        {
            EffectManager.SkillBubbleEffect(CharacterAnimator.transform.position, UserPlayer.ActiveSkillId);
        }
        
        public void OnQuestStartTransitionHenchmanIdChanged()
        {
            // Only positive ids start an animation, so a change back to zero is ignored.
            if(UserPlayer.QuestStartTransitionHenchmanId > 0) {
                ViewManager.CharacterListView.PlayTransitionHenchmanAnimation(UserPlayer.QuestStartTransitionHenchmanId, TransitionType.QuestStartTransition);            
            }
        }
        
        public void OnQuestReturnTransitionHenchmanIdChanged()
        {
            if(UserPlayer.QuestReturnTransitionHenchmanId > 0) {
                ViewManager.CharacterListView.PlayTransitionHenchmanAnimation(UserPlayer.QuestReturnTransitionHenchmanId, TransitionType.QuestReturnTransition );            
            }
        }
        
        public void OnQuestReturnHenchmanIdChanged()
        {
			if(UserPlayer.QuestReturnHenchmanId > 0) {
				ViewManager.CharacterListView.PlayTransitionHenchmanAnimation(UserPlayer.QuestReturnHenchmanId, TransitionType.QuestReturn);
            }
        }
        
        /// <summary>
        /// Three alpha steps half a second apart, each tweened over 0.02 seconds; the yield break
        /// ends the loop after its first pass.
        /// </summary>
        private IEnumerator FailBackgroundFade(bool fadeIn)
        {
            while(true) {
                FailBackground.DOFade(fadeIn ? .25f : .5f, .02f);
                yield return new WaitForSeconds(.5f);
                
                
                FailBackground.DOFade(fadeIn ? .5f : .25f, .02f);
                yield return new WaitForSeconds(.5f);
                
                
                FailBackground.DOFade(fadeIn ? .75f : 0, .02f);
                
                yield break;
            }
        }

        /// <summary>
        /// On resume, unless the player is still Disabled, restores Default sorting on every child
        /// sprite and fades the fail background to zero.
        /// </summary>
        private void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                if (UserPlayer.ActionType != "Disabled")
                {
                    foreach (var sprite in GetComponentsInChildren<SpriteRenderer>(true))
                        sprite.sortingLayerName = "Default";

                    FailBackground.DOFade(0, .01f);
                }
            }
        }
    }
}
