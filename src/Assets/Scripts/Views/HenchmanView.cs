/*
 * Binds a desk's figure to the model. It watches the UserHenchmanSpot for a new occupant or a
 * buff, and the occupant's UserHenchman for ActionType and the effect triggers. A new HenchmanId
 * drops the old henchman's subscriptions, loads the new figure and speed, and subscribes afresh.
 * Each ActionType then picks a seated pose, a stand at a fixed spot, one of the CharacterPath
 * walks, or the outside spot. Arrival at the end of a walk calls back into UserService, whose
 * state change returns through the subscription as the next branch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Melsatra;
using ZALNOLOR.Business;

namespace ZALNOLOR.Views
{
    // The henchman seated at one desk (one UserHenchmanSpot). It follows his ActionType: sits at the desk,
    // walks to the boss with a trade offer or a trade result, walks to the fight spot when an agent comes,
    // and back; each walk ends with the call that the henchman rules wait for.
    public class HenchmanView : CharacterView
    {
        public UserHenchmanSpot UserHenchmanSpot;
        public UserHenchman UserHenchman;

        /// <summary>
        /// _seatSpot is the desk place and _pushedSpot the place a seated henchman takes when
        /// making way; _pushed picks between them in Seat.
        /// </summary>
        private IsoSpot _seatSpot;
        private IsoSpot _pushedSpot;
        private bool _pushed;
        /// <summary>
        /// Subscriptions to the current occupant only, kept apart from the desk's own so a change
        /// of occupant can drop just these.
        /// </summary>
        private List<IDisposable> _henchmanDisposables = new List<IDisposable>();

        public void Init(UserHenchmanSpot userHenchmanSpot, IsoSpot seatSpot, IsoSpot pushedSpot)
        {
            UserHenchmanSpot = userHenchmanSpot;
            _seatSpot = seatSpot;
            _pushedSpot = pushedSpot;

            AddDisposable(PropertyWeakSubscription.Subscribe<UserHenchmanSpot, int>(UserHenchmanSpot, ( () => UserHenchmanSpot.HenchmanId), OnHenchmanIdChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserHenchmanSpot, bool>(UserHenchmanSpot, ( () => UserHenchmanSpot.TriggerBuff), OnTriggerBuffChanged));

            OnHenchmanIdChanged();
        }

        public void OnHenchmanIdChanged()
        {
            foreach (var disposable in _henchmanDisposables)
            {
                RemoveDisposable(disposable);
            }
            _henchmanDisposables.Clear();
            // Stops the old occupant's walk so its arrival callback cannot fire for him.
            StopAllCoroutines();

            // A HenchmanId of zero or less means an empty desk.
            UserHenchman = UserHenchmanSpot.HenchmanId > 0 ? UserService.GetUserHenchman(UserHenchmanSpot.HenchmanId) : null;

            if (UserHenchman == null)
            {
                // An empty desk parks the figure at the outside spot, and no henchman
                // subscriptions are made.
                IsoObject.AssignSpot(ViewManager.CharacterListView.OutsideSpot);
                UserService.UpdateShouldTopoSort();
                return;
            }

            CharacterAnimator.AssignCharacter(UserHenchman.HenchmanId, UserHenchman.Henchman.Body);
            // Speed comes from UserService for this henchman, so the pace of the walks follows him
            // and not the field's default of 100.
            MovementSpeed = UserService.GetHenchmanMovementSpeed(UserHenchman);

            SubscribeHenchman(PropertyWeakSubscription.Subscribe<UserHenchman, string>(UserHenchman, ( () => UserHenchman.ActionType), OnActionTypeChanged));
            SubscribeHenchman(PropertyWeakSubscription.Subscribe<UserHenchman, int>(UserHenchman, ( () => UserHenchman.TriggerEarnCoin), OnTriggerEarnCoinChanged));
            SubscribeHenchman(PropertyWeakSubscription.Subscribe<UserHenchman, int>(UserHenchman, ( () => UserHenchman.TriggerEarnIntel), OnTriggerEarnIntelChanged));
            SubscribeHenchman(PropertyWeakSubscription.Subscribe<UserHenchman, int>(UserHenchman, ( () => UserHenchman.TriggerPopIntel), OnTriggerPopIntelChanged));
            SubscribeHenchman(PropertyWeakSubscription.Subscribe<UserHenchman, int>(UserHenchman, ( () => UserHenchman.TriggerPopGem), OnTriggerPopGemChanged));
            SubscribeHenchman(PropertyWeakSubscription.Subscribe<UserHenchman, string>(UserHenchman, ( () => UserHenchman.TriggerBubbleText), OnTriggerBubbleTextChanged));
            SubscribeHenchman(PropertyWeakSubscription.Subscribe<UserHenchman, bool>(UserHenchman, ( () => UserHenchman.TriggerAttack), OnTriggerAttackChanged));

            // Applies his current action once the subscriptions are in place.
            OnActionTypeChanged();
        }

        public void OnActionTypeChanged()
        {
            if (UserHenchman == null)
            {
                return;
            }

            switch (UserHenchman.ActionType)
            {
                // The seated states share Seat and differ only in animation; IsSeated lists the
                // same seven, and both must change together.
                case "Idle":
                    Seat("SitWork");
                    break;
                case "IdleStop":
                    Seat("Sit");
                    break;
                case "IdleFrenzy":
                    Seat("SitSpeedUp");
                    break;
                case "IdleSleep":
                    Seat("SitSleep");
                    break;
                case "IdleAwake":
                    Seat("SitYawn");
                    break;
                case "Disabled":
                    Seat("SitFail");
                    break;
                case "Wounded":
                    Seat("SitWounded");
                    break;

                // Trades: to the boss with the offer or the result, and back to the desk.
                case "StartMissionComeTransition":
                    Walk(CharacterPathType.ComeTransition, userHenchman => UserService.ArriveStartMission(userHenchman));
                    break;
                case "FinishMissionComeTransition":
                    Walk(CharacterPathType.ComeTransition, userHenchman => UserService.ArriveFinishMission(userHenchman));
                    break;
                case "StartMission":
                case "FinishMission":
                    // Stands where the walk in ended, on its last node.
                    Stand(CharacterPath[CharacterPathType.ComeTransition].Last().IsoSpot, "StandIdle");
                    break;
                case "StartMissionLeaveTransition":
                case "FinishMissionLeaveTransition":
                case "FinishMissionLeaveTransitionFail":
                    // The three outcomes share the walk back to the desk and the same arrival
                    // call.
                    Walk(CharacterPathType.LeaveTransition, userHenchman => UserService.HenchmanArriveSeat(userHenchman));
                    break;

                // Agent raids: to the fight spot, where the fight begins once he and the agent stand by.
                case "FightTransition":
                    // Arrival only sets Standby; nothing here starts the fight.
                    Walk(CharacterPathType.FightTransition, userHenchman => UserService.UpdateHenchmanAction(userHenchman, "Standby"));
                    break;
                case "Standby":
                case "Fight":
                case "HenchmanWin":
                case "AgentWin":
                    // All four fight states hold the same spot and idle pose; attacks are played
                    // over it by OnTriggerAttackChanged.
                    Stand(ViewManager.CharacterListView.HenchmanFightSpot, "FightIdle");
                    break;
                case "HenchmanWinTransition":
                    Walk(CharacterPathType.HenchmanWinLeaveTransition, userHenchman => UserService.HenchmanArriveSeat(userHenchman));
                    break;
                case "AgentWinTransition":
                    Walk(CharacterPathType.AgentWinLeaveTransition, userHenchman => UserService.HenchmanArriveSeat(userHenchman));
                    break;

                // Away on a quest: TransitionHenchmanView walks him out and back in.
                default:
                    // Any state not listed above, unknown ones included, stops walks and parks him
                    // outside.
                    StopAllCoroutines();
                    IsoObject.AssignSpot(ViewManager.CharacterListView.OutsideSpot);
                    break;
            }

            UserService.UpdateShouldTopoSort();
        }

        // The henchman who walks to or from a quest passes the middle of the office: the seated ones make way.
        public void AssignPushedSpot(bool pushed)
        {
            // Only records the flag; a seated henchman moves the next time Seat runs, for example
            // on his next ActionType change.
            _pushed = pushed;
        }

        public void TriggerPushedSpot(bool pushed)
        {
            // Moves a seated henchman at once but leaves _pushed unchanged, so a later Seat places
            // him by the recorded flag and not by this call; a walking or standing henchman is not
            // moved.
            if (UserHenchman != null && IsSeated(UserHenchman.ActionType))
            {
                IsoObject.AssignSpot(pushed ? _pushedSpot : _seatSpot);
            }
        }

        public void OnTriggerEarnCoinChanged()
        {
            EffectManager.EarnCoinEffect(CharacterAnimator.transform.position);
        }

        public void OnTriggerEarnIntelChanged()
        {
            EffectManager.EarnIntelEffect(CharacterAnimator.transform.position);
        }

        public void OnTriggerPopIntelChanged()
        {
            // The amount is read once and captured, so the payout equals what was shown even if
            // the trigger changes before the callback runs; zero or less shows and pays nothing.
            int amount = UserHenchman.TriggerPopIntel;
            if (amount > 0)
            {
                // Intel is earned only when EffectManager runs this callback, not when the trigger
                // changes.
                EffectManager.PopIntelEffect(CharacterAnimator.transform.position, amount, () =>
                {
                    UserService.EarnIntel(amount);
                });
            }
        }

        public void OnTriggerPopGemChanged()
        {
            // Same capture as for intel: the gem amount paid is the one read here.
            int gem = UserHenchman.TriggerPopGem;
            if (gem > 0)
            {
                EffectManager.PopGemEffect(CharacterAnimator.transform.position, gem, () =>
                {
                    UserService.EarnGem(gem);
                });
            }
        }

        public void OnTriggerBubbleTextChanged()
        {
            // A null or empty bubble text shows nothing.
            if (!string.IsNullOrEmpty(UserHenchman.TriggerBubbleText))
            {
                EffectManager.BubbleTextEffect(CharacterAnimator.transform.position, UserHenchman.TriggerBubbleText);
            }
        }

        public void OnTriggerAttackChanged()
        {
            // Attack triggers outside Fight, for instance during Standby, play nothing.
            if (UserHenchman.ActionType == "Fight")
            {
                CharacterAnimator.Play("FightAttack", false, 0, "FightIdle");
            }
        }

        public void OnTriggerBuffChanged()
        {
            // Only a change to true on an occupied desk shows the effect.
            if (UserHenchmanSpot.TriggerBuff && UserHenchman != null)
            {
                EffectManager.BuffEffect(CharacterAnimator.transform.position);
            }
        }

        /// <summary>
        /// Registers with the view's disposables and records the subscription, so
        /// OnHenchmanIdChanged can remove it when the occupant changes.
        /// </summary>
        private void SubscribeHenchman(IDisposable disposable)
        {
            AddDisposable(disposable);
            _henchmanDisposables.Add(disposable);
        }

        private void Seat(string animationName)
        {
            StopAllCoroutines();
            // Uses the recorded _pushed flag, so a henchman who sits down while others make way
            // takes the pushed spot.
            IsoObject.AssignSpot(_pushed ? _pushedSpot : _seatSpot);
            AssignFacing(FACE_LEFT);
            CharacterAnimator.Play(animationName);
        }

        private void Stand(IsoSpot isoSpot, string animationName)
        {
            StopAllCoroutines();
            IsoObject.AssignSpot(isoSpot);
            AssignFacing(FACE_LEFT);
            CharacterAnimator.Play(animationName);
        }

        // Walks the path; on arrival calls the rule, if the henchman is still the one seated here and still in the
        // state that sent him (a resume or a reseat may have moved him on meanwhile).
        private void Walk(CharacterPathType characterPathType, Action<UserHenchman> arrive)
        {
            // Captured at the start. A walk begun in FightTransition, for example, sets Standby on
            // arrival only if he is still in FightTransition.
            var userHenchman = UserHenchman;
            var actionType = userHenchman.ActionType;
            BeginCharacterPath(characterPathType, () =>
            {
                if (userHenchman == UserHenchman && userHenchman.ActionType == actionType)
                {
                    arrive(userHenchman);
                }
            });
        }

        /// <summary>
        /// Decides whether TriggerPushedSpot may move him; a seated state missing here would stay
        /// put when others make way.
        /// </summary>
        private static bool IsSeated(string actionType)
        {
            switch (actionType)
            {
                case "Idle":
                case "IdleStop":
                case "IdleFrenzy":
                case "IdleSleep":
                case "IdleAwake":
                case "Disabled":
                case "Wounded":
                    return true;
                default:
                    return false;
            }
        }
    }
}
