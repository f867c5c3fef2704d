/*
 * Drives one HUD skill button from a UserPlayerSkill and the player's overall action type. Init
 * sets the icons and calls Resubscribe, which subscribes to changes of the skill's level, action
 * type and remaining time and to the player's action type. It then runs the handlers once so the
 * view matches the current state. OnActionTypeChanged records a start and end game time for the
 * Active and Cooldown phases. Update turns those times into the glow's fill fraction each frame. A
 * click starts the skill only when the player is Idle.
 */
using System;
using Melsatra;
using ZALNOLOR.Business;
using ZALNOLOR.Controllers;
using ZALNOLOR.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class HUDSkillButtonView : BaseView
    {
        public Button SkillButton;
    
        public Image SkillIcon;

        public Image BgSkillIcon;

        public Image SkillGlow;

        public Text ActionRemainTimeText;

        public UserPlayerSkill UserPlayerSkill
        {
            get;
            set;
        }

        /// <summary>
        /// Game time at which the current Active or Cooldown phase began, worked back from the
        /// remaining time.
        /// </summary>
        private float _startProgressTime;

        /// <summary>
        /// Game time at which the current phase ends; together with _startProgressTime it sets the
        /// span that Update fills across.
        /// </summary>
        private float _endProgressTime;

        public void Init(UserPlayerSkill userPlayerSkill)
        {
            UserPlayerSkill = userPlayerSkill;

            SkillIcon.sprite = ViewManager.IconAtlas.GetSprite(userPlayerSkill.PlayerSkill.Icon);
            BgSkillIcon.sprite = ViewManager.IconAtlas.GetSprite(userPlayerSkill.PlayerSkill.Icon);

            Resubscribe();
        }

        public void Resubscribe()
        {
            // The subscriptions go through AddDisposable so they are released together with the
            // view.
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayerSkill, int>(UserPlayerSkill, () => UserPlayerSkill.Level, OnLevelChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayerSkill, string>(UserPlayerSkill, () => UserPlayerSkill.ActionType, OnActionTypeChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayerSkill, int>(UserPlayerSkill, () => UserPlayerSkill.ActionRemainTime, OnActionRemainTimeChanged));

            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, string>(UserService.UserPlayer, () => UserService.UserPlayer.ActionType, OnUserPlayerActionTypeChanged));

            OnLevelChanged();
            OnActionTypeChanged();
            OnActionRemainTimeChanged();
        }

        public void OnLevelChanged()
        {
            // The button is hidden for a level 0 skill and shown from level 1 up.
            gameObject.SetActive(UserPlayerSkill.Level > 0);
        }

        public void OnActionTypeChanged()
        {
            if (UserPlayerSkill.ActionType == "Active")
            {
                SkillGlow.gameObject.SetActive(true);
                SkillGlow.color = Color.yellow;
                // Start is now + remaining − full duration. With time 100, remaining 3 and
                // Duration 10, start = 93 and end = 103.
                _startProgressTime = GameTime.CurrentGameTime
                                     + UserPlayerSkill.ActionRemainTime
                                     - UserPlayerSkill.CurrentPlayerSkillUpgrade.Duration;
                _endProgressTime = GameTime.CurrentGameTime
                                   + UserPlayerSkill.ActionRemainTime;
                SkillIcon.fillAmount = 1;
            }
            else if (UserPlayerSkill.ActionType == "Cooldown")
            {
                SkillGlow.gameObject.SetActive(true);
                SkillGlow.color = Color.white;
                _startProgressTime = GameTime.CurrentGameTime
                                     + UserPlayerSkill.ActionRemainTime
                                     - UserPlayerSkill.CurrentPlayerSkillUpgrade.CooldownTime;
                _endProgressTime = GameTime.CurrentGameTime
                                   + UserPlayerSkill.ActionRemainTime;
                // During Cooldown the icon starts empty, while the glow fills over CooldownTime.
                SkillIcon.fillAmount = 0;

                if (UserPlayerSkill.PlayerSkillId == (int) PlayerSkillIndex.DoubleFireRate)
                {
                    EffectManager.DespawnBuffEffect();
                }
            }
            else
            {
                SkillGlow.gameObject.SetActive(false);
                // While the skill is not running, the icon is empty if the player is busy with
                // another action and full when the player is Idle.
                if (UserService.UserPlayer.ActionType != "Idle")
                {
                    SkillIcon.fillAmount = 0;
                }
                else
                {
                    SkillIcon.fillAmount = 1;
                }
            }
            
            if (UserPlayerSkill.PlayerSkillId == (int) PlayerSkillIndex.AutoHeal)
            {
                // AutoHeal shows its timer only during Cooldown; other skills show it whenever
                // they are not Idle.
                ActionRemainTimeText.gameObject.SetActive(UserPlayerSkill.ActionType == "Cooldown");    
            }
            else
            {
                ActionRemainTimeText.gameObject.SetActive(UserPlayerSkill.ActionType != "Idle");    
            }
            
            // The button can only be pressed while this skill is Idle.
            SkillButton.interactable = UserPlayerSkill.ActionType == "Idle";
        }

        public void OnActionRemainTimeChanged()
        {
            ActionRemainTimeText.text = Converters.TimerText(UserPlayerSkill.ActionRemainTime);
        }

        public void OnUserPlayerActionTypeChanged()
        {
            OnActionTypeChanged();
        }

        public void OnSkillButtonClick()
        {
            // The player-level Idle check stops a skill from starting while another action is
            // running.
            if (UserService.UserPlayer.ActionType == "Idle")
            {
                SoundManager.PlayButtonGeneral();
                UserService.ActivePlayerSkill(UserPlayerSkill);
            }
        }

        public void Update()
        {
            if (SkillGlow.gameObject.activeSelf)
            {
                if (UserPlayerSkill.ActionType == "Active")
                {
                    // Fill is elapsed / span, capped at 1. With start 93 and end 103, at time 98
                    // the fill is 5 / 10 = 0.5, and from 103 on it stays at 1.
                    SkillGlow.fillAmount = Math.Min((GameTime.CurrentGameTime - _startProgressTime) / (_endProgressTime - _startProgressTime), 1f);
                }
                else if (UserPlayerSkill.ActionType == "Cooldown")
                {
                    SkillGlow.fillAmount = Math.Min((GameTime.CurrentGameTime - _startProgressTime) / (_endProgressTime - _startProgressTime), 1f);
                }
            }
        }
    }
}
