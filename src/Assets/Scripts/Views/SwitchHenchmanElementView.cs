/*
 * One row of SwitchHenchmanMenuPanelView showing a henchman's portrait, level and coin income.
 * Whether he can be moved is asked of the panel's CanMove each time; when he cannot, the row shows
 * his remaining action time and the choose button is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALNOLOR.Business;

namespace ZALNOLOR.Views
{
    // A benched henchman in SwitchHenchmanMenuPanelView, offered for the desk the panel was opened on.
    // Choosing him seats him there (the desk's henchman, if any, goes to the bench); it does not act on a henchman
    // who is busy (trading, fighting, wounded, on a quest).
    public class SwitchHenchmanElementView : BaseElementView
    {
        public Image HenchmanHeadImage;
        public Image HenchmanBodyImage;
        public Text HenchmanNameText;
        public Text LevelText;
        public Text EarnCoinText;
        public Text StatusText;
        public Button ChooseButton;

        public UserHenchman UserHenchman { get; set; }

        public UserHenchmanSpot UserHenchmanSpot { get; set; }

        public void Init(UserHenchman userHenchman, UserHenchmanSpot userHenchmanSpot)
        {
            UpdateScrollRect();

            UserHenchman = userHenchman;
            UserHenchmanSpot = userHenchmanSpot;

            HenchmanHeadImage.sprite = ViewManager.GetHeadSprite(UserHenchman.Henchman);
            HenchmanBodyImage.sprite = ViewManager.GetBodySprite(UserHenchman.Henchman);
            HenchmanNameText.text = UserHenchman.Henchman.Name;

            UpdateHenchmanInfo();
        }

        public void UpdateHenchmanInfo()
        {
            LevelText.text = UserHenchman.Level.ToString();
            EarnCoinText.text = Converters.ShortenNumberText((long)UserService.GetHenchmanEarnCoin(UserHenchman));
            var canMove = ViewManager.SwitchHenchmanMenuPanelView.CanMove(UserHenchman);
            // The timer is shown only while he cannot move; a free henchman has an empty status.
            StatusText.text = canMove ? string.Empty : Converters.TimerText(UserHenchman.ActionRemainTime);
            ChooseButton.interactable = canMove;
        }

        public void OnChooseButtonClick()
        {
            var panel = ViewManager.SwitchHenchmanMenuPanelView;
            var seatedHenchman = UserHenchmanSpot.UserHenchman;
            // Both the chosen henchman and the one now seated must be free. Checking again at
            // click time covers any change since the row was drawn.
            if (!panel.CanMove(UserHenchman) || (seatedHenchman != null && !panel.CanMove(seatedHenchman)))
            {
                return;
            }

            SoundManager.PlayButtonGeneral();

            if (seatedHenchman != null)
            {
                // The seated henchman is dismissed before the new one is assigned, so the spot is
                // empty when AssignHenchman runs.
                UserService.DismissHenchman(seatedHenchman, false);
            }
            UserService.AssignHenchman(UserHenchman, UserHenchmanSpot);

            panel.Close();
            // The panel closes first and then drops this henchman's row.
            panel.RemoveElementView(UserHenchman);
        }
    }
}
