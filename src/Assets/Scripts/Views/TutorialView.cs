/*
 * Shows one tutorial step's dialog and handles its continue, skip and login buttons. Init records
 * the tutorial name and, when the prefab has a text field, shows a character render chosen by that
 * name before writing the dialog; the skip button is shown only when cheats are enabled. Continue
 * finishes the tutorial through UserService, but is blocked while animated text is still typing.
 * Skip marks every tutorial Finished and saves it, sets the agent and evil leader timers, calls
 * GachaHenchman, rebuilds the HUD and destroys this overlay.
 */
namespace ZALNOLOR.Views {
	public class TutorialView : BaseView {
		public UnityEngine.UI.Text TutorialText;
		public bool AnimateTutorialText;
		public UnityEngine.UI.Button SkipTutorialButton;
		private string _tutorialName;
		private string _dialog = string.Empty;
		private bool _enableContinue = true;

		public void Init(string tutorialName) {
			_tutorialName = tutorialName;
			if (TutorialText != null) {
				if (tutorialName == "AskForNameDialog" || tutorialName == "IntroDialog3" || tutorialName == "IntroDialog4" || tutorialName == "AgentDialog") {
					ViewManager.CharacterListView.ShowRenderAgent(1, "StandIdle", CharacterView.FACE_RIGHT);
				} else {
					if (tutorialName == "IntroDialog1" || tutorialName == "IntroDialog2") {
						ViewManager.CharacterListView.ShowRenderPlayer(UserService.UserPlayer.PlayerCharacterId, "StandIdle", CharacterView.FACE_RIGHT);
					} else {
						ViewManager.CharacterListView.ShowRenderEvilLeader("StandIdle", CharacterView.FACE_RIGHT);
					}
				}
				ShowDialog();
			}
			if (SkipTutorialButton != null) {
				SkipTutorialButton.gameObject.SetActive(ZALNOLORApplicationDetails.CurrentDetails.EnableCheat);
			}
			RefreshLanguage();
		}

		private void ShowDialog() {
			// The text key is the GameObject name with Unity's "(Clone)" suffix removed, which is
			// the prefab's name rather than _tutorialName.
			_dialog = UserService.GetTutorialText(name.Replace("(Clone)", string.Empty));
			if (AnimateTutorialText) {
				// The player-name placeholder is replaced only on the animated path.
				_dialog = _dialog.Replace("[PLAYER_NAME]", UserService.UserPlayer.PlayerName);
				// Types at 40 characters per second: a 120-character dialog takes 3 seconds.
				var duration = _dialog.Length / 40f;
				_enableContinue = false;
				TutorialText.text = string.Empty;
				DG.Tweening.TweenSettingsExtensions.OnComplete<DG.Tweening.Tweener>(DG.Tweening.TweenSettingsExtensions.SetEase<DG.Tweening.Tweener>(DG.Tweening.ShortcutExtensions46.DOText(TutorialText, _dialog, duration, true, DG.Tweening.ScrambleMode.None, null), DG.Tweening.Ease.Linear), delegate {
					_enableContinue = true;
				});
			} else {
				TutorialText.text = _dialog;
			}
		}

		public void OnContinueButtonClick() {
			// Taps during the typing animation are ignored.
			if (!_enableContinue) {
				return;
			}
			SoundManager.PlayButtonGeneral();
			UserService.CheckFinishTutorial(_tutorialName);
			// Only FinishDialog goes on to offer the Facebook login, and only when the player is
			// not logged in.
			if (!(_tutorialName == "FinishDialog")) {
				return;
			}
			if (FacebookService.IsLoggedIn) {
				return;
			}
			ViewManager.ShowFBLogin(false, null);
		}

		public void OnSkipTutorialButtonClick() {
			// The list view's subscriptions are cleared before the loop below changes every
			// tutorial's ActionType.
			ViewManager.TutorialListView.ClearDisposables();
			foreach (var keyValuePair in UserService.UserTutorialDictionary) {
				var userTutorial = keyValuePair.Value;
				userTutorial.ActionType = "Finished";
				ZALNOLOR.Models.UserTutorialDao.Save(userTutorial);
			}
			UserService.UserAgent.ActionRemainTime = UserService.GetAgentVisitPeriod();
			ZALNOLOR.Models.UserAgentDao.Save(UserService.UserAgent);
			UserService.UserEvilLeader.ActionRemainTime = 100;
			ZALNOLOR.Models.UserEvilLeaderDao.Save(UserService.UserEvilLeader);
			var rewardCurrencyType = string.Empty;
			var rewardCurrencyAmount = 0;
			UserService.GachaHenchman("Coin", 0L, ref rewardCurrencyType, ref rewardCurrencyAmount, 0);
			ViewManager.DecorationListView.AssignAllDecoration();
			UserService.UpdateEnableFlags();
			ViewManager.InitHUD();
			// Unity destroys the object at the end of the frame, so the remaining lines still run.
			UnityEngine.Object.Destroy(gameObject);
			TapjoyService.TrackEvent("tutorial_skip");
			if (FacebookService.IsLoggedIn) {
				return;
			}
			ViewManager.ShowFBLogin(false, null);
		}

		public void OnBtnFBRestoreClick() {
			ViewManager.ShowFBLogin(false, null);
		}
	}
}
