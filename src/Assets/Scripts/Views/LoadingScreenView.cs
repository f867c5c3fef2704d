using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // Shown from ProjectRoot.Awake until ViewManager.LoadOthers destroys it: before any service is registered,
    // so it is a plain MonoBehaviour and reads nothing from them.
    public class LoadingScreenView : MonoBehaviour
    {
        public Text LoadingText;

        public void Init()
        {
            LoadingText.text = "Loading...";
        }
    }
}
