using UnityEngine;
using Melsatra;
using ZALNOLOR.Managers;

namespace ZALNOLOR.Views
{
    // Draws a character known by name ("evil_leader_1", "agent_1") rather than by id, as the tutorial and the
    // portrait renders use it: the body shows the character atlas sprite "<character>_<animation>".
    public class TutorialCharacterAnimator : MonoBehaviour
    {
        public SpriteRenderer BodySprite;
        public SpriteRenderer BgSprite;

        public string Character { get; private set; }
        public string CurrentAnimation { get; private set; }

        ViewManager _ViewManager;
        public ViewManager ViewManager
        {
            get
            {
                if (_ViewManager == null)
                {
                    _ViewManager = SC.Resolve<ViewManager>();
                }

                return _ViewManager;
            }
        }

        public void AssignCharacter(string character)
        {
            Character = character;
            UpdateSprite();
        }

        public void Play(string name)
        {
            CurrentAnimation = name;
            UpdateSprite();
        }

        /// <summary>
        /// Nothing is drawn until both a character and an animation are set, so AssignCharacter and
        /// Play can come in either order. "agent_1" with "StandIdleBack" looks up
        /// "agent_1_StandIdleBack".
        /// </summary>
        void UpdateSprite()
        {
            if (string.IsNullOrEmpty(Character) || string.IsNullOrEmpty(CurrentAnimation))
            {
                return;
            }

            BodySprite.sprite = ViewManager.CharacterAtlas.GetSprite(Character + "_" + CurrentAnimation);
        }
    }
}
