/*
 * Records a user's progress through named tutorial steps and lists the string names used for steps
 * and their states. UserTutorial stores a step name, the name of a required step, and an
 * ActionType that notifies on change; Recorded and both names are plain properties.
 * TutorialActionType and Tutorial hold only string constants, each equal to its identifier.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserTutorial: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserTutorialId { get; set; }
        public string TutorialName { get; set; }
        /// <summary>
        /// RequireTutorialName is a plain string, so nothing here checks that it names an existing
        /// Tutorial constant or that the required step is finished.
        /// </summary>
        public string RequireTutorialName { get; set; }

        private string _ActionType;
        public string ActionType
        {
            get { return _ActionType; }
            set
            {
                // Comparing strings with == is ordinal and case-sensitive, so writing "started"
                // after "Started" counts as a change and notifies.
                if(_ActionType == value)
                {
                    return;
                }
                _ActionType = value;
                this.RaisePropertyChanged("ActionType", PropertyChanged);
            }
        }

        /// <summary>
        /// Recorded is not announced, so listeners see only ActionType changes.
        /// </summary>
        public bool Recorded { get; set; }
    }

    /// <summary>
    /// ActionType is an open string, so values other than None, Started and Finished are accepted
    /// without complaint.
    /// </summary>
    public class TutorialActionType
    {
        public const string None = "None";
        public const string Started = "Started";
        public const string Finished = "Finished";
    }

    /// <summary>
    /// Step names are grouped by blank lines, and every value equals its identifier. Renaming an
    /// identifier alone keeps matching strings intact, but changing a value breaks equality with
    /// any TutorialName that already holds the old text.
    /// </summary>
    public class Tutorial
    {
        public const string AskForNameDialog = "AskForNameDialog";
        public const string IntroDialog1 = "IntroDialog1";
        public const string IntroDialog2 = "IntroDialog2";
        public const string IntroDialog3 = "IntroDialog3";
        public const string IntroDialog4 = "IntroDialog4";

        public const string SwitchBaseDialog1 = "SwitchBaseDialog1";
        public const string SwitchBaseDialog2 = "SwitchBaseDialog2";

        public const string NewBaseDialog1 = "NewBaseDialog1";
        public const string NewBaseDialog2 = "NewBaseDialog2";

        public const string EvilLeaderDialog = "EvilLeaderDialog";
        public const string EvilLeaderHint = "EvilLeaderHint";

        public const string HenchmanMenuDialog = "HenchmanMenuDialog";
        public const string HenchmanMenuButton = "HenchmanMenuButton";
        public const string HireHenchmanButton = "HireHenchmanButton";
        public const string GachaCoinButton = "GachaCoinButton";
        public const string CloseHenchmanCollectionPanel = "CloseHenchmanCollectionPanel";

        public const string AgentDialog = "AgentDialog";
        public const string PostAgentDialog1 = "PostAgentDialog1";
        public const string PostAgentDialog2 = "PostAgentDialog2";
        public const string PostAgentDialog3 = "PostAgentDialog3";

        public const string QuestButton = "QuestButton";
        public const string QuestTaskButton = "QuestTaskButton";
        public const string QuestTaskDialog = "QuestTaskDialog";

        public const string PlayerInvestmentMenuButton = "PlayerInvestmentMenuButton";
        public const string BuyPlayerInvestmentButton = "BuyPlayerInvestmentButton";
        public const string PlayerInvestmentBuyMaxButton = "PlayerInvestmentBuyMaxButton";
        public const string CloseBuyPlayerInvestmentPanel = "CloseBuyPlayerInvestmentPanel";

        public const string StartQuestDialog = "StartQuestDialog";
        public const string QuestButton2 = "QuestButton2";
        public const string StartQuestButton = "StartQuestButton";

        public const string QuestReturnDialog = "QuestReturnDialog";
        public const string QuestButton3 = "QuestButton3";
        public const string ConfirmQuestButton = "ConfirmQuestButton";

        public const string FinishDialog = "FinishDialog";
        public const string MassiveCoinButton = "MassiveCoinButton";

        public const string NinethHenchmanDialog = "NinethHenchmanDialog";
        public const string HenchmanDetailButton = "HenchmanDetailButton";
        public const string SwitchHenchmanButton = "SwitchHenchmanButton";

    }
}
