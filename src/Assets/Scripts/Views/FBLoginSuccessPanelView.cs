/*
 * Confirms a login: OK and close both close the panel and run the Init callback once, clearing it
 * first.
 */
using System;

namespace ZALNOLOR.Views
{
    public class FBLoginSuccessPanelView : BasePanelView
    {
        private Action _cb;

        public void Init(Action cb)
        {
            _cb = cb;
            RefreshLanguage();
        }

        public void OnBtnOKClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
            if (_cb == null)
            {
                return;
            }
            var cb = _cb;
            _cb = null;
            cb();
        }

        public override void OnCloseButtonClick()
        {
            OnBtnOKClick();
        }
    }
}
