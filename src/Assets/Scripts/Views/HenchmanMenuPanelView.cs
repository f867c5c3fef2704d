using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The henchman menu: the owned henchmen and the desks. Opening a henchman opens his detail panel, opening a desk
    // opens SwitchHenchmanMenuPanelView for it, the hire button opens HenchmanCollectionPanelView.
    public class HenchmanMenuPanelView : BaseTogglePanelView
    {
        // One line per owned henchman: "<HenchmanId> <name> R<rank> Lv.<level> <action> <desk n|bench>[ NEW]".
        public Text HenchmanListText;
        // One line per desk: "<spot>: <HenchmanId> <name>" or "<spot>: -".
        public Text SpotListText;
        public ScrollRect ScrollRect;

        public List<UserHenchman> List = new List<UserHenchman>();
        public List<UserHenchmanSpot> SpotList = new List<UserHenchmanSpot>();

        public void Init()
        {
            UpdateInfo();
            UpdateEnableScrollRect();
            UpdateManager.AddUpdateJob(gameObject, UpdateInfo);
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            List = UserService.UserHenchmanDict.Values.Where(x => x.IsOwned).ToList();
            List.Sort(UserHenchman.DescendingSort());
            SpotList = UserService.UserHenchmanSpotList.OrderBy(x => x.Spot).ToList();

            var builder = new StringBuilder();
            foreach (var userHenchman in List)
            {
                var userHenchmanSpot = UserService.GetUserHenchmanSpot(userHenchman);
                builder.AppendLine(userHenchman.HenchmanId + " " + userHenchman.Henchman.Name
                    + " R" + userHenchman.Henchman.Rank
                    + " Lv." + userHenchman.Level
                    + " " + userHenchman.ActionType
                    + (userHenchmanSpot != null ? " desk " + userHenchmanSpot.Spot : " bench")
                    + (userHenchman.IsNew ? " NEW" : string.Empty));
            }
            HenchmanListText.text = builder.ToString();

            builder = new StringBuilder();
            foreach (var userHenchmanSpot in SpotList)
            {
                var userHenchman = userHenchmanSpot.HenchmanId > 0 ? UserService.GetUserHenchman(userHenchmanSpot.HenchmanId) : null;
                builder.AppendLine(userHenchmanSpot.Spot + ": "
                    + (userHenchman != null ? userHenchman.HenchmanId + " " + userHenchman.Henchman.Name : "-"));
            }
            SpotListText.text = builder.ToString();
        }

        // The tutorial's switch-henchman steps point at the desks; there is no layout to scroll here, the list only
        // stops scrolling while those steps run.
        public void ScrollToSwitchHenchmanSpot()
        {
            UpdateEnableScrollRect();
        }

        // No scrolling while the tutorial's detail and switch steps run.
        public void UpdateEnableScrollRect()
        {
            ScrollRect.enabled = !UserService.IsTutorialStarted("HenchmanDetailButton")
                && !UserService.IsTutorialStarted("SwitchHenchmanButton");
        }

        public void OnHenchmanButtonClick(int henchmanId)
        {
            var userHenchman = UserService.GetUserHenchman(henchmanId);
            if (userHenchman == null || !userHenchman.IsOwned)
            {
                return;
            }

            SoundManager.PlayButtonGeneral();

            if (UserService.IsTutorialStarted("HenchmanDetailButton"))
            {
                UserService.CheckFinishTutorial("HenchmanDetailButton");
                UserService.CheckStartTutorial("SwitchHenchmanButton");
            }

            ViewManager.HenchmanDetailPanelView.Show();
            ViewManager.HenchmanDetailPanelView.Init(userHenchman);
        }

        public void OnSpotButtonClick(int spot)
        {
            var userHenchmanSpot = UserService.GetUserHenchmanSpot(spot);
            if (userHenchmanSpot == null)
            {
                return;
            }

            // A henchman away on a trade or in a fight keeps his desk.
            var userHenchman = userHenchmanSpot.HenchmanId > 0 ? UserService.GetUserHenchman(userHenchmanSpot.HenchmanId) : null;
            if (userHenchman != null && !userHenchman.CanSwitch)
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGeneral();

            if (UserService.IsTutorialStarted("SwitchHenchmanButton"))
            {
                UserService.CheckFinishTutorial("SwitchHenchmanButton");
            }

            ViewManager.SwitchHenchmanMenuPanelView.Show();
            ViewManager.SwitchHenchmanMenuPanelView.Init(userHenchmanSpot);
        }

        public void OnHireButtonClick()
        {
            SoundManager.PlayButtonGeneral();

            if (UserService.IsTutorialStarted("HireHenchmanButton"))
            {
                UserService.CheckFinishTutorial("HireHenchmanButton");
                UserService.CheckStartTutorial("GachaCoinButton");
            }

            ViewManager.HenchmanCollectionPanelView.Show();
            ViewManager.HenchmanCollectionPanelView.Init();
        }
    }
}
