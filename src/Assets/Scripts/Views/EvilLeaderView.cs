/*
 * Keeps the leader's figure in step with UserEvilLeader.ActionType. Each walk's callback asks
 * UserService for the next state, and that change comes back through the subscription to pick the
 * next branch.
 */
using UnityEngine;
using Melsatra;
using System.Linq;
using ZALNOLOR.Business;

namespace ZALNOLOR.Views
{
    // The Evil Leader in the office: walks in when he comes (ComeTransition -> Active) and out when he leaves
    // (LeaveTransition -> Cooldown), as his rule waits for.
    public class EvilLeaderView : CharacterView
    {
        public UserEvilLeader UserEvilLeader;

        public void Init(UserEvilLeader userEvilLeader)
        {
            UserEvilLeader = userEvilLeader;

            AddDisposable(PropertyWeakSubscription.Subscribe<UserEvilLeader, string>(UserEvilLeader, ( () => UserEvilLeader.ActionType), OnActionTypeChanged));

            // Applies the state he already has when the view is set up.
            OnActionTypeChanged();
        }

        public void OnActionTypeChanged()
        {
            switch (UserEvilLeader.ActionType)
            {
                case "Cooldown":
                    // Stops a walk still running, so its callback cannot fire and it cannot move
                    // him off the parking spot.
                    StopAllCoroutines();
                    // Parked at the first node of the walk in, so a later ComeTransition starts
                    // from there, since MovePath begins at the current position.
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.ComeTransition].First().IsoSpot);
                    IsoObject.transform.localEulerAngles = FACE_RIGHT;
                    CharacterAnimator.Play("StandIdleBack");
                    break;
                case "ComeTransition":
                    BeginCharacterPath(CharacterPathType.ComeTransition, () =>
                    {
                        // Only moves on if no other state arrived during the walk.
                        if (UserEvilLeader.ActionType == "ComeTransition")
                        {
                            UserService.UpdateEvilLeaderAction("Active");
                        }
                    });
                    break;
                case "Active":
                case "Leave":
                    // Parked at the first node of the walk out, where LeaveTransition will start.
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.LeaveTransition].First().IsoSpot);
                    IsoObject.transform.localEulerAngles = FACE_LEFT;
                    CharacterAnimator.Play("StandIdle");
                    break;
                case "LeaveTransition":
                    BeginCharacterPath(CharacterPathType.LeaveTransition, () =>
                    {
                        if (UserEvilLeader.ActionType == "LeaveTransition")
                        {
                            UserService.UpdateEvilLeaderAction("Cooldown");
                        }
                    });
                    break;
            }

            // Called after every branch, including states that match no case and change nothing.
            UserService.UpdateShouldTopoSort();
        }
    }
}
