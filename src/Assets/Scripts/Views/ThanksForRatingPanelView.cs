/*
 * Thank-you panel that stores an optional callback in Init and runs it after the OK or
 * close-button handling.
 */
namespace ZALNOLOR.Views {
	public class ThanksForRatingPanelView : BasePanelView {
		private System.Action _cb;

		public void Init(System.Action cb = null) {
			_cb = cb;
			RefreshLanguage();
		}

		public void OnBtnOKClick() {
			SoundManager.PlayButtonGeneral();
			Close();
			if (_cb != null) {
				_cb();
			}
		}

		public override void OnCloseButtonClick() {
			base.OnCloseButtonClick();
			if (_cb != null) {
				_cb();
			}
		}

		public void OnBtnSendFeedbackClick() {
			// Closes the panel and runs the callback before the feedback URL opens.
			OnBtnOKClick();
			UnityEngine.Application.OpenURL(CommonUIFunction.GetFeedbackText());
		}
	}
}
