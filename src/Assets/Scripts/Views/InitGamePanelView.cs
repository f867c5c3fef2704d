/*
 * Takes the player's name and character at the start of a game. Init starts from the character
 * already stored for the player; character buttons only change the local choice, and confirm hands
 * the name and choice to UserService.InitGame and then starts the first intro dialog.
 */
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    public class InitGamePanelView : BasePanelView
    {
        public InputField NameInputField;
        public Text CharacterText;

        private int _playerCharacterId;

        public void Init()
        {
            // The shown choice starts as the stored character, not a fixed default.
            _playerCharacterId = UserService.UserPlayer.PlayerCharacterId;
            UpdateCharacterInfo();
            RefreshLanguage();
        }

        private void UpdateCharacterInfo()
        {
            CharacterText.text = _playerCharacterId.ToString();
        }

        public void OnCharacterButtonClick(int characterId)
        {
            SoundManager.PlayButtonGeneral();

            _playerCharacterId = characterId;
            UpdateCharacterInfo();
        }

        public void OnConfirmButtonClick()
        {
            // An empty or whitespace-only name is refused, with the negative sound.
            if (string.IsNullOrWhiteSpace(NameInputField.text))
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGeneral();

            Close();

            // The name is passed as typed, so surrounding spaces stay part of it.
            UserService.InitGame(NameInputField.text, _playerCharacterId);

            // AskForNameDialog is finished already; the name entry leads on to the first intro dialog.
            UserService.CheckStartTutorial(Tutorial.IntroDialog1);
        }
    }
}
