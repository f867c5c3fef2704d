/*
 * Renders the news list as one text block. Init builds it at once and registers UpdateInfo with
 * UpdateManager against the panel's gameObject. Each UpdateInfo rebuilds the whole text from
 * UserService.UserNewsRecordList, and GetNewsText turns each record into one line by filling in
 * its name tags.
 */
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The latest news records, newest first, with the names filled in as the HUD's ticker does.
    public class NewsMenuPanelView : BasePanelView
    {
        // One line per news record.
        public Text NewsListText;

        public void Init()
        {
            UpdateInfo();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            var builder = new StringBuilder();
            // Records without news config are dropped before sorting, so the NEWS_RECORD_COUNT cap
            // counts only records that can be shown; fewer records just give fewer lines.
            foreach (var userNewsRecord in UserService.UserNewsRecordList
                .Where(x => x.News != null)
                .OrderByDescending(x => x.PublishGameTime)
                .Take(ZALNOLOR.Services.UserService.NEWS_RECORD_COUNT))
            {
                builder.AppendLine(GetNewsText(userNewsRecord));
            }
            NewsListText.text = builder.ToString();
        }

        public string GetNewsText(UserNewsRecord userNewsRecord)
        {
            var newsText = UserService.GetNewsText(userNewsRecord.News);
            newsText = newsText.Replace("[PLAYER_NAME]", UserService.UserPlayer.PlayerName);
            var henchman = UserService.GetHenchman(userNewsRecord.HenchmanId);
            // A tag whose lookup finds nothing stays in the text as written; only the amount tag
            // is replaced on every record, so an InvestmentAmount of 50 gives "50".
            if (henchman != null)
            {
                newsText = newsText.Replace("[TRADER_NAME]", henchman.Name);
            }
            var decoration = UserService.GetDecoration(userNewsRecord.DecorationId);
            if (decoration != null)
            {
                newsText = newsText.Replace("[DECORATION_NAME]", decoration.Name);
            }
            var playerInvestment = UserService.GetPlayerInvestment(userNewsRecord.InvestmentId);
            if (playerInvestment != null)
            {
                newsText = newsText.Replace("[INVESTMENT_NAME]", playerInvestment.InvestmentName);
            }
            newsText = newsText.Replace("[INVESTMENT_AMOUNT]", userNewsRecord.InvestmentAmount.ToString());
            return newsText;
        }
    }
}
