/*
 * Lists the player's server mail and grants mail rewards, reusing element views through a cache.
 * Init asks the mail service for the list; in the callback it places one element per mail in the
 * grid and records it in List. Collecting an element removes its mail through MailService, grants
 * the first reward of the returned mail, and moves the element into CacheQueue under
 * CacheElementObject. Close does the same for every listed element. A loading text covers each
 * server round trip.
 */
using System.Collections.Generic;
using DG.Tweening;
using ZALNOLOR.Services;
using Melsatra;
using Melsatra.MailService;
using UnityEngine;
using UnityEngine.UI;


namespace ZALNOLOR.Views
{

    public class ServerMailMenuPanelView : BasePanelView
    {
        private ServerMailService _ServerMailService;

        /// <summary>
        /// Only shown as the total in the count label, e.g. "5 / 30"; nothing here caps how many
        /// mails are listed.
        /// </summary>
        public  const  int MAX_MAIL_COUNT = 30;


        public Text MailCountText;
        public LayoutGroup ServerMailElementGrid;
        public GameObject ServerMailElementPrefab;
        public RectTransform CacheElementObject;

        /// <summary>
        /// Elements currently shown in the grid, in the order they were added.
        /// </summary>
        public List<ServerMailElementView> List = new List<ServerMailElementView>();
        /// <summary>
        /// Idle elements parked under CacheElementObject, reused before any new prefab instance is
        /// made.
        /// </summary>
        public Queue<ServerMailElementView> CacheQueue = new Queue<ServerMailElementView>();


        public ServerMailService ServerMailService
        {
            // Resolved through SC on first access and kept afterwards.
            get { return _ServerMailService == null ? _ServerMailService = SC.Resolve<ServerMailService>() : _ServerMailService; }
        }

        public void Init()
        {
            ViewManager.ShowLoadingText(true); 
            // List is not cleared here; it starts empty only because Close caches and clears every
            // element, so Init should follow a Close.
            ServerMailService.GetMailList(delegate (List<MailInfo> mailInfoList)
            {
                for (int i = 0; i < mailInfoList.Count; i++)
                {
                    var view = GetCacheElement();
                    // Parented to the grid before Init so the element is laid out there; the scale
                    // is reset because reparenting can change it.
                    view.transform.SetParent(ServerMailElementGrid.transform);
                    view.transform.localScale = Vector3.one;
                    view.Init(mailInfoList[i]);
                    List.Add(view);
                }

                UpdateMailCount();
                ViewManager.ShowLoadingText(false); 
            },false);

            RefreshLanguage();
        }

        private void UpdateMailCount()
        {
            MailCountText.text= string.Format("{0} / {1}", List.Count, MAX_MAIL_COUNT);
        }

        private void CacheElement(ServerMailElementView view)
        {
            view.transform.SetParent(CacheElementObject.transform);
            CacheQueue.Enqueue(view);
        }

        private ServerMailElementView GetCacheElement()
        {
            if (CacheQueue.Count > 0)
            {
                var view = CacheQueue.Dequeue();
                // Detached from the cache object; the caller reparents it to the grid.
                view.transform.SetParent(null);
                return view;
            }

            var item = Instantiate(ServerMailElementPrefab);
            item.transform.localScale = Vector3.one;
            return item.GetComponent<ServerMailElementView>();
        }

        public void CollectMail(ServerMailElementView view)
        {
            ViewManager.ShowLoadingText(true);
            // The mail returned by the service, not the element's copy, decides the reward.
            MailService.Instance.RemoveMail(view.MailInfo.MailId, delegate(MailInfo mailInfo)
            {
                if (mailInfo != null)
                {
                    MailRewardInfo rewardInfo = null;
                    if (mailInfo.RewardList.Count>0)
                    {
                        rewardInfo = mailInfo.RewardList[0];
                        CollectMailReward(rewardInfo);
                    }
                    // The element is cached even if the reward type is unknown and nothing was
                    // granted.
                    CacheElement(view);
                    List.Remove(view);
                    UpdateMailCount();
                }
                else
                {
                    // On a null result the element stays listed and no reward is given.
                    Debug.Log("mail info is null maybe server problem");
                }
        
                ViewManager.ShowLoadingText(false);
            });
        }

        private void CollectMailReward(MailRewardInfo mailRewardInfo)
        {
            if(mailRewardInfo==null){ return; }
            switch (mailRewardInfo.RewardType)
            {
                case "coin":
                    UserService.EarnCoin(mailRewardInfo.RewardValue, false);
                    EffectManager.MassiveCoinEffect();
                    ViewManager.EarnCurrencyPanelView.Show();
                    ViewManager.EarnCurrencyPanelView.Init("Coin", mailRewardInfo.RewardValue, EarnType.Others);
                    break;
                case "learning":
                    UserService.EarnIntel(mailRewardInfo.RewardValue);
                    EffectManager.MassiveIntelEffect();
                    ViewManager.EarnCurrencyPanelView.Show();
                    ViewManager.EarnCurrencyPanelView.Init("Intel", mailRewardInfo.RewardValue, EarnType.Others);
                    break;
                case "gem":
                case "gem_no_ads":
                    UserService.EarnGem(mailRewardInfo.RewardValue);
                    EffectManager.MassiveGemEffect();
                    ViewManager.EarnCurrencyPanelView.Show();
                    ViewManager.EarnCurrencyPanelView.Init("Gem", mailRewardInfo.RewardValue, EarnType.Others);
                    break;
                case "token":
                    UserService.EarnPhaseToken(mailRewardInfo.RewardValue);
                    EffectManager.MassivePhaseTokenEffect();
                    ViewManager.EarnCurrencyPanelView.Show();
                    ViewManager.EarnCurrencyPanelView.Init("PhaseToken", mailRewardInfo.RewardValue, EarnType.Others);
                    break;
                case "trader":

                    string rewardCurrencyType = string.Empty;
                    int rewardCurrencyAmount = 0;
                    // RewardValue is cast to int and passed both as GachaHenchman's last argument
                    // and to GetUserHenchman. The two ref locals receive a currency type and
                    // amount, which are then shown in the henchman overlay.
                    UserService.GachaHenchman(string.Empty, 0, ref rewardCurrencyType, ref rewardCurrencyAmount, (int) mailRewardInfo.RewardValue);
                    var henchman = UserService.GetUserHenchman((int) mailRewardInfo.RewardValue);
                    ViewManager.EarnHenchmanOverlayView.Show();
                    ViewManager.EarnHenchmanOverlayView.Init(henchman, rewardCurrencyType, rewardCurrencyAmount, false);
                    break;

            }
        }

        public void OnAchievementButtonClick()
        {

            // Closing first caches all mail elements before the achievement panel opens.
            Close();
            SoundManager.PlayButtonGeneral();
            ViewManager.AchievementMenuPanelView.Show();
            ViewManager.AchievementMenuPanelView.Init();
        }

        public void OnSettingButtonClick()
        {
            Close();
            SoundManager.PlayButtonGeneral();
            ViewManager.SettingPanelView.Show();
            ViewManager.SettingPanelView.Init();
        }

        public override void Close(bool dispose = true)
        {
            // Every shown element goes back to the cache before List is cleared, so the next Init
            // starts from an empty list and reuses these objects.
            for (int i = 0; i < List.Count; i++)
            {
                CacheElement(List[i]);
            }
            List.Clear();
            base.Close(dispose);
        }

        public override  void RefreshLanguage()
        {
            // Elements are refreshed before the panel itself.
            foreach (var mailElementView in List)
            {
                mailElementView.RefreshLanguage();
            }
            base.RefreshLanguage();
        }

     
}
}
