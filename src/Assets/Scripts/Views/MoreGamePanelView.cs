/*
 * Three buttons, each handing off to a ViewManager call that opens its TTB, RED or MTD link.
 */
namespace ZALNOLOR.Views
{
    public class MoreGamePanelView : BasePanelView
    {
        public void OnTTBButtonClick()
        {
            ViewManager.OpenTTBLink();
        }

        public void OnREDButtonClick()
        {
            ViewManager.OpenREDLink();
        }

        public void OnMTDButtonClick()
        {
            ViewManager.OpenMTDLink();
        }
    }
}
