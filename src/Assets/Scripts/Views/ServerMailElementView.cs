/*
 * Shows one server mail entry with its message and the amount and currency icon of its first
 * reward. Clicks on the reward button go to the mail menu panel, which collects the mail and
 * recycles this element.
 */
using ZALNOLOR.Managers;
using Melsatra;
using Melsatra.MailService;
using UnityEngine;
using UnityEngine.UI;


namespace ZALNOLOR.Views
{

    public class ServerMailElementView : BaseElementView
    {
        public Text MailMessageText;
        public Text MailCurrencyText;
        public Image MailCurrencyIcon;

        public MailInfo MailInfo { get;  set; }

        public void Init(MailInfo mailInfo)
        {
            MailInfo = mailInfo;

            MailMessageText.text = MailInfo.Message;

            // Rewards after the first are not shown; with an empty list the amount and icon keep
            // whatever a previous use of this pooled element set.
            if (MailInfo.RewardList.Count > 0)
            {
                MailRewardInfo mailreward = MailInfo.RewardList[0];
                MailCurrencyText.text = Converters.ShortenNumberText(mailreward.RewardValue);
                switch (mailreward.RewardType)
                {
                    case "coin":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_coin");
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    case "gem":
                    case "gem_no_ads":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_gem");
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    case "learning":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_intel");
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    case "token":
                        MailCurrencyIcon.sprite = ViewManager.UIAtlas.GetSprite("icon_phasetoken");
                        MailCurrencyIcon.gameObject.SetActive(true);
                        break;
                    // Reward types without an icon, such as "trader", hide the icon but still show
                    // the amount.
                    default :
                        MailCurrencyIcon.gameObject.SetActive(false);
                        break;
                }
            }
            UpdateScrollRect();
        }

        public void OnRewardButtonClick()
        {
            // Hands the element itself over so the panel can remove its mail and return it to the
            // cache.
            ViewManager.ServerMailMenuPanelView.CollectMail(this);
        }
    }
}
