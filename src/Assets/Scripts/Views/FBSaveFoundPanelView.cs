/*
 * Shows a save found on the server next to the current local save and routes the player's choice
 * through a restore confirmation panel. Picking either element hides this panel and opens the
 * restore panel. If the player confirms the server save, its version is checked against the
 * running app: a newer save offers a store download, and an older or equal one replaces the local
 * database and reloads MainScene. Close clears the found-save flag and runs the callback given to
 * Init.
 */
using Melsatra;
using ZALNOLOR.Controllers;
using ZALNOLOR.Services;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

namespace ZALNOLOR.Views
{
    public class FBSaveFoundPanelView : BasePanelView
    {
        public FBSaveElementView ServerSave;

        public FBSaveElementView CurrentSave;

        private FBSaveDataInfo _data;

        private Action _cb;

        public void Init(FBSaveDataInfo data, Action cb)
        {
            _cb = cb;
            _data = data;
            ServerSave.Init(data, ElementCB);
            // Only ServerSave gets the found save data; CurrentSave gets null.
            CurrentSave.Init(null, ElementCB);

            RefreshLanguage();
        }

        private void ElementCB(bool isServerSave)
        {
            SoundManager.PlayButtonGeneral();
            
            // The panel is only hidden here, not closed, so that declining can show it again; _cb
            // does not run until Close.
            gameObject.SetActive(false);

            ViewManager.FBRestoreSavePanelView.Show();
            ViewManager.FBRestoreSavePanelView.Init(_data, isServerSave, (restore) =>
            {
                if (restore)
                {
                    if (isServerSave)
                    {
                        var currentDetails = ZALNOLORApplicationDetails.CurrentDetails.GetApplicationVersion();
                        var saveDetails = ApplicationDetails.GetApplicationVersion(_data.Version);

                        // Only the first two version elements are compared. For example, current
                        // [1,4] against save [1,5] matches on 1 with 4 < 5, so the restore is
                        // blocked; [1,5] against [1,4] passes.
                        if (currentDetails[0] < saveDetails[0]
                            || (currentDetails[0] == saveDetails[0] && currentDetails[1] < saveDetails[1]))
                        {
                            ViewManager.YesNoAlertPanelView.Show();
                            ViewManager.YesNoAlertPanelView.Init(UserService.GetUIText("SaveVersionNotMatchText"), UserService.GetUIText("DownloadText"), UserService.GetUIText("RejectText"), (yes) =>
                            {
                                if (yes)
                                {
                                    // The panel is shown again so the player can still choose
                                    // after visiting the store page.
                                    gameObject.SetActive(true);
                                    Common.GoToStorePage();
                                }
                                else
                                {
                                    Close();
                                }
                            });

                            return;
                        }

                        // The flag is cleared and the game quit before the cloud data is restored
                        // and the scene reloaded, so the restore happens between them.
                        FacebookService.IsFoundSave = false;
                        GameObject.Find("ProjectRoot").GetComponent<ProjectRoot>().QuitGame();
                        CommonCloud.RestoreDatabaseFromCloud(_data.Data);
                        UnityEngine.SceneManagement.SceneManager.LoadScene("MainScene");
                    }
                    else
                    {
                        // Confirming the current save only closes the panel and leaves local data
                        // untouched.
                        Close();
                    }
                }
                else
                {
                    gameObject.SetActive(true);
                }
            });
        }

        public override void RefreshLanguage()
        {
            ServerSave.RefreshLanguage();
            CurrentSave.RefreshLanguage();

            base.RefreshLanguage();
        }

        public override void Close(bool dispose = true)
        {
            // Close can run while ElementCB has the panel hidden, so it is reactivated before the
            // base close.
            gameObject.SetActive(true);
            base.Close(dispose);

            FacebookService.IsFoundSave = false;

            if (_cb != null)
            {
                _cb();
            }
        }
    }
}
