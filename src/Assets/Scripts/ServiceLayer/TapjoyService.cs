/*
 * Sends analytics events to the Tapjoy SDK and logs each one to the Unity console. Init subscribes
 * the connect success and failure handlers, which only log, and ClearAllDelegate removes them
 * again. TrackEvent either sends a name as it is or appends a zero-padded number to it.
 * TapjoyEvent holds event name constants.
 */
using UnityEngine;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Services
{
    public class TapjoyService
    {
        private string _eventNameWithValue = string.Empty;

        public TapjoyService()
        {
        }

        public void Init()
        {
            // C# events accept duplicate handlers, so each further Init call without
            // ClearAllDelegate makes every connect result log one more time.
            TapjoyUnity.Tapjoy.OnConnectSuccess += HandleConnectSuccess;
            TapjoyUnity.Tapjoy.OnConnectFailure += HandleConnectFailure;

        }

        public void TrackEvent(string eventName)
        {
            Debug.Log(string.Format("Tapjoy Log: {0}", eventName));
            // The numeric value sent to Tapjoy is always 0 in both overloads; any number is
            // carried only in the event name.
            TapjoyUnity.Tapjoy.TrackEvent(eventName, 0);
        }

        public void TrackEvent(string eventName, int bonusValue)
        {
            // Format D3 pads to at least three digits: CompleteQuest with 7 gives
            // "complete_quest_007", 1234 stays "1234", and -5 gives "-005". The field keeps only
            // the last composed name.
            _eventNameWithValue = eventName + bonusValue.ToString("D3");
            Debug.Log(string.Format("Tapjoy Log: {0}", _eventNameWithValue));
            TapjoyUnity.Tapjoy.TrackEvent(_eventNameWithValue, 0);
        }

        public void HandleConnectSuccess()
        {
            Debug.Log("Tapjoy Handle Connect Success");
        }

        public void HandleConnectFailure()
        {
            Debug.Log("Tapjoy Handle Connect Failure");
        }

        public void ClearAllDelegate()
        {
            TapjoyUnity.Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
            TapjoyUnity.Tapjoy.OnConnectFailure -= HandleConnectFailure;
        }
    }

    /// <summary>
    /// Names ending in an underscore are prefixes that fit the two-argument TrackEvent, which
    /// appends the padded number.
    /// </summary>
    public class TapjoyEvent
    {
        public const string MailShow = "mail_show";
        public const string MailCoinShow = "mail_coin_show";
        public const string MailCoinTapIcon = "mail_coin_tapicon";
        public const string MailGemShow = "mail_gem_show";
        public const string MailGemTapIcon = "mail_gem_tapicon";
        public const string MailVideoGemShow = "mail_videogem_show";
        public const string MailVideoGemTapIcon = "mail_videogem_tapicon";
        public const string MailVideoGemTapNoThanks = "mail_videogem_tapnothanks";
        public const string MailVideoGemTapX = "mail_videogem_tapx";
        public const string MailVideoGemTapClaim = "mail_videogem_tapclaim";
        public const string MailVideoBuffShow = "mail_videobuff_show";
        public const string MailVideoBuffTapIcon = "mail_videobuff_tapicon";
        public const string MailVideoBuffTapNoThanks = "mail_videobuff_tapnothanks";
        public const string MailVideoBuffTapX = "mail_videobuff_tapx";
        public const string MailVideoBuffTapClaim = "mail_videobuff_tapclaim";

        public const string HenchmanGachaCoin = "henchman_gacha_coin";
        public const string HenchmanGachaGem = "henchman_gacha_gem";
        public const string HenchmanGachaDuplicate = "henchman_gacha_duplicate";
        public const string HenchmanGachaUnique = "henchman_gacha_unique_";

        public const string EvilLeaderSuccess = "evilleader_success";
        public const string EvilLeaderFail = "evilleader_fail";

        public const string TutorialSkip = "tutorial_skip";

        public const string CompleteQuest = "complete_quest_";
    }
}
