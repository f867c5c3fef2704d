/*
 * Drives an agent character's placement, animation, sound and speech bubbles from the ActionType
 * string of a UserAgent. Init stores the agent, subscribes to three of its properties and applies
 * the current id and action once. Each action case either places the character directly or starts
 * a character path whose completion callback writes the next action through
 * UserService.UpdateAgentAction, so the states form a cycle: ComeTransition, Standby, then a win
 * state, its leave transition, and Cooldown. Delayed steps use Unity's Invoke by method name, so
 * renaming AgentFightBubble, PlayHenchmanWin, PlayAgentWin or OnActionTypeChanged breaks them
 * without a compile error.
 */
namespace ZALNOLOR.Views {
	public class AgentView : CharacterView {
		public ZALNOLOR.Business.UserAgent UserAgent;
		public IsoSpot TriggerSpot;

		/// <summary>
		/// Must run before any handler, since every handler reads UserAgent.
		/// </summary>
		public void Init(ZALNOLOR.Business.UserAgent userAgent, IsoSpot triggerSpot) {
			UserAgent = userAgent;
			TriggerSpot = triggerSpot;
			// The subscriptions are handed to AddDisposable so their lifetime follows the view's
			// disposables rather than the agent's.
			AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(UserAgent, () => UserAgent.AgentId, OnAgentIdChanged));
			AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(UserAgent, () => UserAgent.ActionType, OnActionTypeChanged));
			AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(UserAgent, () => UserAgent.TriggerAttack, OnTriggerAttackChanged));
			// Applied once here so the view matches the current state at once; TriggerAttack is
			// not applied, so an attack only plays on a later change.
			OnAgentIdChanged();
			OnActionTypeChanged();
		}

		public void OnAgentIdChanged() {
			CharacterAnimator.AssignCharacter(UserAgent.AgentId, string.Empty);
		}

		/// <summary>
		/// An ActionType matching no case changes nothing here except the topo-sort update at the
		/// end.
		/// </summary>
		public void OnActionTypeChanged() {
			switch (UserAgent.ActionType) {
				case "Cooldown": {
					// The evil leader's arrival plays only in the window after AgentDialog is
					// finished and before PostAgentDialog1 has started.
					if (UserService.IsTutorialFinished("AgentDialog") && !UserService.IsTutorialStarted("PostAgentDialog1") && !UserService.IsTutorialFinished("PostAgentDialog1")) {
						ViewManager.CharacterListView.PlayTutorialCharacterAnimation("evil_leader_1", "AgentEvilLeaderCome");
					}
					// First throws on an empty sequence, so the ComeTransition path needs at least
					// one point; the waiting agent stands on its first point.
					var characterPathObject = System.Linq.Enumerable.First(CharacterPath[CharacterPathType.ComeTransition]);
					IsoObject.AssignSpot(characterPathObject.IsoSpot);
					IsoObject.transform.localEulerAngles = CharacterView.FACE_RIGHT;
					CharacterAnimator.Play("StandIdleBack", true, 0, string.Empty);
					break;
				}
				case "Standby": {
					IsoObject.AssignSpot(ViewManager.CharacterListView.AgentFightSpot);
					CharacterAnimator.Play("FightIdle", true, 0, string.Empty);
					AssignFacing(CharacterView.FACE_RIGHT);
					// When a fight cannot start yet, the handler re-runs itself after 1 second,
					// re-placing the agent each time until CanStartFight is true.
					if (UserService.CanStartFight()) {
						SoundManager.PlayMusic("background_music_agent");
						// The fighting henchman's bubble text is set first; the agent's own bubble
						// follows 2.5 seconds later.
						UserService.UserData.FightingHenchman.TriggerBubbleText = UserService.GetHenchmanText("FightBubble", UserService.UserData.FightingHenchman.HenchmanId);
						Invoke("AgentFightBubble", 2.5f);
					} else {
						Invoke("OnActionTypeChanged", 1f);
					}
					break;
				}
				case "Fight": {
					IsoObject.AssignSpot(ViewManager.CharacterListView.AgentFightSpot);
					IsoObject.transform.localEulerAngles = CharacterView.FACE_RIGHT;
					CharacterAnimator.Play("FightIdle", true, 0, string.Empty);
					break;
				}
				case "ComeTransition": {
					SoundManager.Play("sfx_agent_arrive");
					SoundManager.StopMusic();
					BeginCharacterPath(CharacterPathType.ComeTransition, () => {
						UserService.UpdateAgentAction("Standby");
					});
					break;
				}
				case "HenchmanWin": {
					Invoke("PlayHenchmanWin", 1f);
					break;
				}
				case "AgentWin": {
					Invoke("PlayAgentWin", 3f);
					break;
				}
				case "AgentWinTransition": {
					SoundManager.StopMusic();
					SoundManager.PlayMusic("background_music");
					BeginCharacterPath(CharacterPathType.AgentWinLeaveTransition, () => {
						UserService.UpdateAgentAction("Cooldown");
					});
					break;
				}
				case "HenchmanWinTransition": {
					SoundManager.StopMusic();
					SoundManager.PlayMusic("background_music");
					// The gem payout is granted from the effect's callback while the leave path
					// runs alongside it, so the leave does not wait for the effect.
					EffectManager.PopGemEffect(CharacterAnimator.transform.position, UserAgent.Agent.PayoutCurrencyAmount, () => {
						UserService.EarnGem(UserAgent.Agent.PayoutCurrencyAmount);
					});
					BeginCharacterPath(CharacterPathType.HenchmanWinLeaveTransition, () => {
						UserService.UpdateAgentAction("Cooldown");
					});
					break;
				}
			}
			// Runs after every case, including unmatched ones.
			UserService.UpdateShouldTopoSort();
		}

		public void AgentFightBubble() {
			// The fight only begins once the agent's bubble callback fires.
			EffectManager.BubbleTextEffect(CharacterAnimator.transform.position, UserService.GetAgentText("FightBubble", UserAgent.AgentId), () => {
				UserService.BeginFight();
			});
		}

		public void PlayHenchmanWin() {
			IsoObject.AssignSpot(ViewManager.CharacterListView.AgentFightSpot);
			CharacterAnimator.Play("FightIdle", true, 0, string.Empty);
			AssignFacing(CharacterView.FACE_RIGHT);
			EffectManager.BubbleTextEffect(CharacterAnimator.transform.position, UserService.GetAgentText("HenchmanWinBubble", UserAgent.AgentId), null);
		}

		public void PlayAgentWin() {
			IsoObject.AssignSpot(ViewManager.CharacterListView.AgentFightSpot);
			CharacterAnimator.Play("FightIdle", true, 0, string.Empty);
			AssignFacing(CharacterView.FACE_RIGHT);
			EffectManager.BubbleTextEffect(CharacterAnimator.transform.position, UserService.GetAgentText("AgentWinBubble", UserAgent.AgentId), null);
		}

		public void OnTriggerAttackChanged() {
			// Plays the attack once, then returns to FightIdle; triggers in any other state are
			// ignored.
			if (UserAgent.ActionType == "Fight") {
				CharacterAnimator.Play("FightAttack", false, 0, "FightIdle");
			}
		}
	}
}
