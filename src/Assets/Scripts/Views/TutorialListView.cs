namespace ZALNOLOR.Views {
	public class TutorialListView : BaseView {
		public UnityEngine.UI.Image TutorialBg;

		public void Init() {
			Subscribe();
		}

		public void Subscribe() {
			foreach (var keyValuePair in UserService.UserTutorialDictionary) {
				var userTutorial = keyValuePair.Value;
				if (userTutorial.ActionType != "Finished") {
					AddDisposable(Melsatra.PropertyWeakSubscription.Subscribe(userTutorial, () => userTutorial.ActionType, OnActionTypeChanged, userTutorial));
					if (userTutorial.ActionType == "Started") {
						UpdateTutorial(userTutorial);
					}
				}
			}
		}

		public void OnActionTypeChanged(System.Object userTutorialObject) {
			var userTutorial = userTutorialObject as ZALNOLOR.Business.UserTutorial;
			UpdateTutorial(userTutorial);
		}

		public void UpdateTutorial(ZALNOLOR.Business.UserTutorial userTutorial) {
			if (userTutorial.ActionType == "Finished") {
				foreach (UnityEngine.Transform transform in this.transform) {
					if (transform.name != TutorialBg.name) {
						UnityEngine.Object.Destroy(transform.gameObject);
					}
				}
				var text = userTutorial.TutorialName;

				if (text == "AskForNameDialog") {
					ViewManager.InitGamePanelView.Show();
					ViewManager.InitGamePanelView.Init();
				} else {
					if (text == "IntroDialog4") {
						ViewManager.InitHUD();
						ViewManager.CharacterListView.PlayTutorialCharacterAnimation("agent_1", "InvestorLeave");
					} else {
						if (text == "SwitchBaseDialog2") {
							StartCoroutine(PlayOfficeTransition());
						} else {
							if (text == "PostAgentDialog3") {
								ViewManager.CharacterListView.PlayTutorialCharacterAnimation("evil_leader_1", "AgentEvilLeaderLeave");
							} else {
								if (text == "QuestTaskDialog") {
									ViewManager.CloseAllPanel();
								} else {
									if (text == "SwitchHenchmanButton") {
										ViewManager.HenchmanMenuPanelView.UpdateEnableScrollRect();
									}
								}
							}
						}
					}
				}
			} else {
				if (userTutorial.ActionType == "Started") {
					var gameObject = UnityEngine.Resources.Load("Views/UI/Tutorial/" + userTutorial.TutorialName) as UnityEngine.GameObject;
					if (gameObject != null) {
						var gameObject2 = UnityEngine.Object.Instantiate(gameObject);
						var rectTransform = gameObject2.GetComponent<UnityEngine.RectTransform>();
						rectTransform.SetParent(this.transform);
						rectTransform.anchoredPosition = UnityEngine.Vector2.zero;
						rectTransform.offsetMax = UnityEngine.Vector2.zero;
						rectTransform.offsetMin = UnityEngine.Vector2.zero;
						gameObject2.transform.localScale = UnityEngine.Vector3.one;
						gameObject2.GetComponent<TutorialView>().Init(userTutorial.TutorialName);
					} else {
						UnityEngine.Debug.LogWarning("no prefab found for tutorial " + userTutorial.TutorialName);
					}
					var text = userTutorial.TutorialName;
					if (text == "StartQuestDialog" || text == "FinishDialog" || text == "QuestReturnDialog" || text == "QuestButton3") {
						ViewManager.CloseAllPanel();
					} else if (text == "HenchmanDetailButton") {
						if (ViewManager.ToggleShow(ViewManager.HenchmanMenuPanelView)) {
							ViewManager.HenchmanMenuPanelView.Init();
							ViewManager.HenchmanMenuPanelView.ScrollToSwitchHenchmanSpot();
						}
					}
				}
			}
		}

		private System.Collections.IEnumerator PlayOfficeTransition() {
			while (true) {
				yield return new UnityEngine.WaitForSeconds(0.5f);
				TutorialBg.gameObject.SetActive(true);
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
