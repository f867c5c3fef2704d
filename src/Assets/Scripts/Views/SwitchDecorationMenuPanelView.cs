/*
 * Lists the owned decorations that match a spot's DecorationType, sorted by Sequence, and lets the
 * player place one there or clear the spot. Each change goes through UserService.AssignDecoration,
 * after which UpdateInfo rebuilds List and both texts, so the panel stays open and shows the new
 * placement. A DecorationId of 0 on the spot means the spot is empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALNOLOR.Business;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
    // The screen of UserService.AssignDecoration for one spot: the owned decorations of the spot's type; choosing one
    // places it, removing clears the spot where the spot allows it.
    public class SwitchDecorationMenuPanelView : BasePanelView
    {
        // "<DecorationType>: <DecorationId> <name>" or "<DecorationType>: -".
        public Text SpotText;
        // One line per owned decoration of that type: "<DecorationId> <name>[ placed]".
        public Text ListText;

        public UserDecorationSpot UserDecorationSpot { get; set; }
        /// <summary>
        /// UpdateInfo builds this list, and OnSelectButtonClick accepts only ids found in it.
        /// </summary>
        public List<UserDecoration> List = new List<UserDecoration>();

        public void Init(UserDecorationSpot userDecorationSpot)
        {
            UserDecorationSpot = userDecorationSpot;

            UpdateInfo();
            RefreshLanguage();
        }

        public void UpdateInfo()
        {
            // Records with no Decoration are skipped, so Decoration is never null in the sort or
            // in the lines.
            List = UserService.UserDecorationDict.Values
                .Where(x => x.IsOwned && x.Decoration != null && x.Decoration.DecorationType == UserDecorationSpot.DecorationType)
                .OrderBy(x => x.Decoration.Sequence)
                .ToList();

            SpotText.text = UserDecorationSpot.DecorationType + ": "
                + (UserDecorationSpot.DecorationId > 0
                    ? UserDecorationSpot.DecorationId + " " + UserService.GetOtherText("DecorationName", UserDecorationSpot.DecorationId)
                    : "-");

            var builder = new StringBuilder();
            foreach (var userDecoration in List)
            {
                // The line whose id equals the spot's DecorationId gets the placed mark.
                builder.AppendLine(userDecoration.DecorationId + " " + UserService.GetOtherText("DecorationName", userDecoration.DecorationId)
                    + (userDecoration.DecorationId == UserDecorationSpot.DecorationId ? " placed" : string.Empty));
            }
            ListText.text = builder.ToString();
        }

        public void OnSelectButtonClick(int decorationId)
        {
            if (UserDecorationSpot == null)
            {
                return;
            }

            var userDecoration = List.FirstOrDefault(x => x.DecorationId == decorationId);
            // Picking the decoration already placed here counts as a wrong choice and plays the
            // negative sound.
            if (userDecoration == null || userDecoration.DecorationId == UserDecorationSpot.DecorationId)
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGeneral();
            UserService.AssignDecoration(userDecoration, UserDecorationSpot);
            UpdateInfo();
        }

        public void OnRemoveButtonClick()
        {
            // Clearing is refused for an empty spot (DecorationId 0) or for one whose CanRemove is
            // false.
            if (UserDecorationSpot == null || UserDecorationSpot.DecorationId == 0 || !UserDecorationSpot.CanRemove)
            {
                SoundManager.PlayButtonNegative();
                return;
            }

            SoundManager.PlayButtonGeneral();
            // Passing null to AssignDecoration empties the spot.
            UserService.AssignDecoration(null, UserDecorationSpot);
            UpdateInfo();
        }
    }
}
