/*
 * Shows the version notes panel with an optional Facebook reward. Init fills the versioned title,
 * shows the reward element only when it can still be claimed, then sizes the log to its text. A
 * successful login closes the panel, records the stat, grants 60 gems and shows the
 * earned-currency panel.
 */
namespace ZALNOLOR.Views {
	public class WhatsNewPanelView : BasePanelView {
		public UnityEngine.UI.LayoutElement LogElement;
		public UnityEngine.UI.Text LogTitleText;
		public UnityEngine.UI.Text LogText;
		public UnityEngine.GameObject FBElement;
		public UnityEngine.UI.Text GetFreeFBGemText;

		public void Init() {
			LogTitleText.text = string.Format(UserService.GetUIText("WhatsNewPanelVersionText"), ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion);
			UpdateFBInfo();
			RefreshLanguage();
			// Measured after RefreshLanguage so the height fits the localized text; a preferred
			// height of 400 gives 438.
			LogElement.minHeight = LogText.preferredHeight + 38f;
		}

		public override void OnCloseButtonClick() {
			SoundManager.PlayButtonGeneral();
			Close();
		}

		public void OnFacebookButtonClick() {
			SoundManager.PlayButtonGeneral();
			FacebookService.Login(result => {
				if (!result) {
					return;
				}
				OnCloseButtonClick();
				UserService.UpdateStatsAction("FBFollowGem", 1L);
				var gem = 60;
				UserService.EarnGem(gem);
				ViewManager.EarnCurrencyPanelView.Show();
				ViewManager.EarnCurrencyPanelView.Init("Gem", gem, EarnType.Others, () => {
					ViewManager.FBLoginShotCut(null);
				});
			});
		}

		private void UpdateFBInfo() {
			// Shown only when the player is not logged in, has not claimed the gems and no save
			// was found.
			FBElement.SetActive(!FacebookService.IsLoggedIn && !UserService.HasGainFBFollowGem() && !FacebookService.IsFoundSave);
			GetFreeFBGemText.text = UserService.GetUIText("GetFreeFBGemText").Replace("[SPACE]", " ");
		}

		public void OnTTBButtonClick() {
			ViewManager.OpenTTBLink();
		}

		public void OnREDButtonClick() {
			ViewManager.OpenREDLink();
		}

		public void OnMTDButtonClick() {
			ViewManager.OpenMTDLink();
		}
	}
}
