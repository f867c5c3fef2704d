/*
 * Init only refreshes localized text; confirming plays a click and closes the panel.
 */
namespace ZALNOLOR.Views
{
    public class EarnRemoveAdsPanelView : BasePanelView
    {
        public void Init()
        {
            RefreshLanguage();
        }

        public void OnConfirmButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }
    }
}
