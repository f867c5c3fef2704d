/*
 * Runs the main tap HUD. The limited tap button's down and up callbacks report finger state to
 * UserService, fire the boss tap skill and count gem and intel taps. Init also builds buttons for
 * active skills and places the agent and henchman HP bars over their fight spots by mapping world
 * positions through the main camera's viewport into the UI camera. A subscription on the agent's
 * action type, plus both fighters' health during a fight, keeps the bars current, and animated
 * changes update a bar after a short delay along with a combat effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using UnityEngine;
using UnityEngine.UI;
using Melsatra;
using ZALNOLOR.Business;
using ZALNOLOR.Models;
using ZALNOLOR.Views;

namespace ZALNOLOR.Views
{
	public class BackHUDView : BaseView
	{
		public LimitTapButton LimitTapButton;
		public Button TapButton;
		public LayoutGroup SkillButtonGird;
		public GameObject SkillButtonPrefab;
		public List<HUDSkillButtonView> List = new List<HUDSkillButtonView>();
		public GameObject FightAgentContainer;
		public GameObject HenchmanHPContainer;
		public Image HenchmanHPBar;
		public GameObject AgentHPContainer;
		public Image AgentHPBar;

		private Camera _uiCamera;

		public UserPlayerSkill BossTap
		{
			get;
			set;
		}

		public UserHenchman FightingHenchman
		{
			get;
			set;
		}

		public UserAgent UserAgent
		{
			get;
			set;
		}

		public void Init()
		{
            BossTap = UserService.GetUserPlayerSkill(PlayerSkillId.BossTap);

            // The up handler comes first and the down handler second, in the order SetCallback
            // takes them.
            LimitTapButton.SetCallback(OnTapButtonPointerUp, OnTapButtonPointerDown);
            LimitTapButton.gameObject.SetActive(true);
            TapButton.gameObject.SetActive(false);

			// Only skills whose PlayerSkillType is "Active" get a HUD button.
			List = UserService.UserPlayerSkillDict.Values.Where(x => x.PlayerSkill.PlayerSkillType == "Active").Select(x => CreateSkillButtonView(x)).ToList();

			_uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera> ();

			// Converts the fight spot from world space to the main camera's viewport and then back
			// into the UI camera's world space, so the bar sits over the character on screen.
			var agentFightVec = Camera.main.WorldToViewportPoint(ViewManager.CharacterListView.AgentFightSpot.transform.position);
			var agentFightUIVec = _uiCamera.ViewportToWorldPoint(agentFightVec);
			// Raises the bar 30 UI world units above the spot so it does not cover the character.
			AgentHPContainer.transform.position = agentFightUIVec + new Vector3(0, 30f, 0);

			var henchmanFightVec = Camera.main.WorldToViewportPoint(ViewManager.CharacterListView.HenchmanFightSpot.transform.position);
			var henchmanFightUIVec = _uiCamera.ViewportToWorldPoint(henchmanFightVec);
			HenchmanHPContainer.transform.position = henchmanFightUIVec + new Vector3(0, 30f, 0);

            UserAgent = UserService.UserAgent;
			
			ResubscribeFightAgent();
		}
		
		public HUDSkillButtonView CreateSkillButtonView(UserPlayerSkill userPlayerSkill)
        {
            var elementGo = Instantiate(SkillButtonPrefab);
            elementGo.transform.SetParent(SkillButtonGird.transform);
            elementGo.transform.localScale = Vector3.one;

            var elementView = elementGo.GetComponent<HUDSkillButtonView>();

            elementView.Init(userPlayerSkill);

            return elementView;
        }
		
		public void ResubscribeFightAgent()
		{
            // Clearing removes all of this view's subscriptions, including the action-type one,
            // which is why it is added again on the next line.
            ClearDisposables();

            AddDisposable(PropertyWeakSubscription.Subscribe(UserAgent, () => UserAgent.ActionType, OnAgentActionTypeChanged));
			
            FightingHenchman = UserService.UserData.FightingHenchman;
            // The HP bars show only when a henchman is assigned and the agent is already in
            // "Fight".
            if (FightingHenchman != null && UserAgent.ActionType == "Fight")
            {
                AddDisposable(PropertyWeakSubscription.Subscribe(FightingHenchman, () => FightingHenchman.CurrentHealth, OnHenchmanHealthChanged, true));
                AddDisposable(PropertyWeakSubscription.Subscribe(UserAgent, () => UserAgent.CurrentHealth, OnAgentHealthChanged, true));

                // Passing false snaps both bars to the current health with no delay and no combat
                // effect.
                OnHenchmanHealthChanged(false);
                OnAgentHealthChanged(false);
                FightAgentContainer.SetActive(true);
            }
            else
            {
                FightAgentContainer.SetActive(false);
            }
		}

		// Callbacks.
		public void OnHenchmanHealthChanged(object playCombatAnimation)
		{
            // The argument is cast straight to bool, so anything else throws.
            if ((bool)playCombatAnimation)
            {
                // Invoke looks the method up by name string, so renaming UpdateHenchmanHP would
                // quietly stop the delayed update.
                Invoke("UpdateHenchmanHP", 0.16f);
            }
            else
            {
                // The float cast avoids integer division: 45 of 60 health gives a fill of 0.75
                // instead of 0.
                HenchmanHPBar.fillAmount = (float)FightingHenchman.CurrentHealth / FightingHenchman.TotalHealth;
            }
		}

		private void UpdateHenchmanHP()
		{
            HenchmanHPBar.fillAmount = (float)FightingHenchman.CurrentHealth / FightingHenchman.TotalHealth;
			// Shows the agent's damage and critical flag at the henchman's fight spot.
			EffectManager.CombatEffect(ViewManager.CharacterListView.HenchmanFightSpot.transform.position, UserAgent.CombatDamage, UserAgent.IsCriticalDamage, null);
		}

		public void OnAgentHealthChanged(object playCombatAnimation)
		{
            if ((bool)playCombatAnimation)
            {
                Invoke("UpdateAgentHP", 0.16f);
            }
            else
            {
                AgentHPBar.fillAmount = (float)UserAgent.CurrentHealth / UserAgent.TotalHealth;
            }
		}


        private void UpdateAgentHP()
        {
            AgentHPBar.fillAmount = (float)UserAgent.CurrentHealth / UserAgent.TotalHealth;
            // Mirrors UpdateHenchmanHP, showing the henchman's damage at the agent's fight spot.
            EffectManager.CombatEffect(ViewManager.CharacterListView.AgentFightSpot.transform.position, FightingHenchman.CombatDamage, FightingHenchman.IsCriticalDamage, null);
        }

		public void OnAgentActionTypeChanged()
		{
            if (UserAgent.ActionType == "Fight")
            {
                // Entering a fight rebuilds the subscriptions, because FightingHenchman is read
                // again from UserData.
                ResubscribeFightAgent();
            }
            else
            {
                // Leaving a fight hides the bars, but the health subscriptions stay until the next
                // rebuild.
                FightAgentContainer.SetActive(false);
            }
		}


		public void OnTapButtonPointerDown()
		{
			UserService.UpdateFingerDown(true);

			// The boss tap skill fires on every press, before the tap counters move.
			UserService.ActivePlayerSkill(BossTap);

			// Both counters ignore the tap unless the player's ActionType is "Idle".
			UserService.UpdateIntelTapCount();

			UserService.UpdateGemTapCount();
		}

		public void OnTapButtonPointerUp()
		{
			UserService.UpdateFingerDown(false);
		}
	}
}
