/*
 * A panel whose only job is showing "Loading..." once Init runs.
 */
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class LoadingTextView : BasePanelView
    {
        public Text LoadingText;

        public void Init()
        {
            LoadingText.text = "Loading...";
        }
    }
}
