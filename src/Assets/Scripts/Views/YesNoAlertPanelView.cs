/*
 * A two-button confirmation that passes the chosen answer to its callback at most once.
 */
namespace ZALNOLOR.Views {
	public class YesNoAlertPanelView : BasePanelView {
		public UnityEngine.UI.Text AlertText;
		public UnityEngine.UI.Text YesText;
		public UnityEngine.UI.Text NoText;
		private System.Action<bool> _cb;

		public void Init(string alertText, string yesText, string noText, System.Action<bool> cb) {
			AlertText.text = alertText;
			YesText.text = yesText;
			NoText.text = noText;
			_cb = cb;
		}

		public void OnBtnYesClick() {
			OnBtnClick(true);
		}

		public void OnBtnNoClick() {
			OnBtnClick(false);
		}

		public void OnBtnClick(bool yes) {
			SoundManager.PlayButtonGeneral();
			Close();
			if (_cb == null) {
				return;
			}
			// The callback is cleared before it runs, so a second click cannot fire it again and a
			// callback that calls Init keeps its new callback.
			var cb = _cb;
			_cb = null;
			cb(yes);
		}
	}
}
