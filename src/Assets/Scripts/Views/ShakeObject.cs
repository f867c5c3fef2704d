using UnityEngine;

namespace ZALNOLOR.Views
{
    // Marks a HUD icon that draws the eye while enabled (HUDView.QuestIcon: enabled while a quest can be started
    // or a henchman is back from one). Nothing is called on it.
    public class ShakeObject : MonoBehaviour
    {
    }
}
