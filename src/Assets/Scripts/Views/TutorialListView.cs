/*
 * Hosts the overlay for each tutorial step and runs the scene changes tied to starting or
 * finishing one. Subscribe watches the ActionType of every tutorial not yet Finished and at once
 * shows the ones already Started. UpdateTutorial handles both transitions: on Started it loads the
 * tutorial's prefab from Resources, stretches it over this view and initialises its TutorialView;
 * on Finished it destroys every overlay except the background and runs a follow-up chosen by
 * tutorial name. PlayOfficeTransition is a timed coroutine that hides a scene change behind the
 * background fade.
 */
namespace ZALNOLOR.Views {
	public class TutorialListView : BaseView {
		public UnityEngine.UI.Image TutorialBg;

		public void Init() {
			Subscribe();
		}

		public void Subscribe() {
			foreach (var keyValuePair in UserService.UserTutorialDictionary) {
				var userTutorial = keyValuePair.Value;
				// Finished tutorials are never subscribed, so they cannot reopen an overlay here.
				if (userTutorial.ActionType != "Finished") {
					// The tutorial itself is passed as the handler's argument, which is how
					// OnActionTypeChanged knows which tutorial changed.
					AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(userTutorial, () => userTutorial.ActionType, OnActionTypeChanged, userTutorial));
					if (userTutorial.ActionType == "Started") {
						UpdateTutorial(userTutorial);
					}
				}
			}
		}

		public void OnActionTypeChanged(System.Object userTutorialObject) {
			// The argument must be a UserTutorial; anything else becomes null and UpdateTutorial
			// would fail on it.
			var userTutorial = userTutorialObject as ZALNOLOR.Business.UserTutorial;
			UpdateTutorial(userTutorial);
		}

		public void UpdateTutorial(ZALNOLOR.Business.UserTutorial userTutorial) {
			if (userTutorial.ActionType == "Finished") {
				// Every child whose name differs from the background's is destroyed, including
				// overlays of other tutorials.
				foreach (UnityEngine.Transform child in this.transform) {
					if (child.name != TutorialBg.name) {
						UnityEngine.Object.Destroy(child.gameObject);
					}
				}
				var tutorialName = userTutorial.TutorialName;

				if (tutorialName == "AskForNameDialog") {
					ViewManager.InitGamePanelView.Show();
					ViewManager.InitGamePanelView.Init();
				} else {
					if (tutorialName == "IntroDialog4") {
						ViewManager.InitHUD();
						ViewManager.CharacterListView.PlayTutorialCharacterAnimation("agent_1", "InvestorLeave");
					} else {
						if (tutorialName == "SwitchBaseDialog2") {
							StartCoroutine(PlayOfficeTransition());
						} else {
							if (tutorialName == "PostAgentDialog3") {
								ViewManager.CharacterListView.PlayTutorialCharacterAnimation("evil_leader_1", "AgentEvilLeaderLeave");
							} else {
								if (tutorialName == "QuestTaskDialog") {
									ViewManager.CloseAllPanel();
								} else {
									if (tutorialName == "SwitchHenchmanButton") {
										ViewManager.HenchmanMenuPanelView.UpdateEnableScrollRect();
									}
								}
							}
						}
					}
				}
			} else {
				if (userTutorial.ActionType == "Started") {
					// The prefab's path is "Views/UI/Tutorial/" followed by the tutorial name;
					// when it is missing only a warning is logged and the follow-ups below still
					// run.
					var prefab = UnityEngine.Resources.Load("Views/UI/Tutorial/" + userTutorial.TutorialName) as UnityEngine.GameObject;
					if (prefab != null) {
						var tutorialObject = UnityEngine.Object.Instantiate(prefab);
						var rectTransform = tutorialObject.GetComponent<UnityEngine.RectTransform>();
						rectTransform.SetParent(this.transform);
						rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
						// Zero offsets make the rect equal its anchor rect, so a prefab with
						// stretched anchors fills this view.
						rectTransform.offsetMax = UnityEngine.Vector2.zero;
						rectTransform.offsetMin = UnityEngine.Vector2.zero;
						tutorialObject.transform.localScale = UnityEngine.Vector3.one;
						tutorialObject.GetComponent<TutorialView>().Init(userTutorial.TutorialName);
					} else {
						UnityEngine.Debug.LogWarning("no prefab found for tutorial " + userTutorial.TutorialName);
					}
					var tutorialName = userTutorial.TutorialName;
					if (tutorialName == "StartQuestDialog" || tutorialName == "FinishDialog" || tutorialName == "QuestReturnDialog" || tutorialName == "QuestButton3") {
						ViewManager.CloseAllPanel();
					} else if (tutorialName == "HenchmanDetailButton") {
						// The menu is initialised and scrolled only when the toggle leaves it
						// shown.
						if (ViewManager.ToggleShow(ViewManager.HenchmanMenuPanelView)) {
							ViewManager.HenchmanMenuPanelView.Init();
							ViewManager.HenchmanMenuPanelView.ScrollToSwitchHenchmanSpot();
						}
					}
				}
			}
		}

		/// <summary>
		/// The background fades in over 1 second after a 0.5-second wait, the scene is changed
		/// while it is opaque, then it fades out and is hidden, about 3.7 seconds of waits in all
		/// before NewBaseDialog1 is checked. The body runs once, because it ends with break.
		/// </summary>
		private System.Collections.IEnumerator PlayOfficeTransition() {
			while (true) {
				yield return new UnityEngine.WaitForSeconds(0.5f);
				TutorialBg.gameObject.SetActive(true);
				// Starting from 0.01 gives CrossFadeAlpha a nearly transparent value to fade up
				// from.
				TutorialBg.canvasRenderer.SetAlpha(0.01f);
				TutorialBg.CrossFadeAlpha(1f, 1f, false);
				yield return new UnityEngine.WaitForSeconds(1.2f);
				ViewManager.CharacterListView.PlayTutorialCharacterAnimation("evil_leader_1", "EvilLeaderLeave");
				ViewManager.DecorationListView.AssignAllDecoration();
				UserService.InitUserCurrency();
				ViewManager.HUDView.UnlockCurrencyText();
				yield return new UnityEngine.WaitForSeconds(0.5f);
				TutorialBg.CrossFadeAlpha(0.01f, 1f, false);
				yield return new UnityEngine.WaitForSeconds(1.5f);
				TutorialBg.gameObject.SetActive(false);
				UserService.CheckStartTutorial("NewBaseDialog1");
				break;
			}
		}
	}
}
