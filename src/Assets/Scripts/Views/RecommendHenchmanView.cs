/*
 * Shows a recommended henchman that cycles through Cooldown, ComeTransition, Active and
 * LeaveTransition. Init subscribes to HenchmanId and ActionType and applies both once. The
 * transition states walk a stored path and, when it ends, ask UserService for the next state; the
 * resting states place the character at the first spot of the following path. Every state change
 * also asks UserService to update sorting.
 */
using UnityEngine;
using Melsatra;
using System.Linq;
using ZALNOLOR.Managers;
using ZALNOLOR.Business;

namespace ZALNOLOR.Views
{   
    public class RecommendHenchmanView : CharacterView
    {   
        public UserRecommendHenchman UserRecommendHenchman;

        public void Init(UserRecommendHenchman userRecommendHenchman)
        {
            UserRecommendHenchman = userRecommendHenchman;
            
            AddDisposable(PropertyWeakSubscription.Subscribe<UserRecommendHenchman, int>(UserRecommendHenchman, ( () => UserRecommendHenchman.HenchmanId), OnHenchmanIdChanged));
            AddDisposable(PropertyWeakSubscription.Subscribe<UserRecommendHenchman, string>(UserRecommendHenchman, ( () => UserRecommendHenchman.ActionType), OnActionTypeChanged));

            OnHenchmanIdChanged();
            OnActionTypeChanged();
        }
        
        public void OnHenchmanIdChanged()
        {   
            // Skips setup while no henchman record is attached; speed comes from the UserHenchman
            // found by the same id.
            if (UserRecommendHenchman.Henchman != null)
            {
                CharacterAnimator.AssignCharacter(UserRecommendHenchman.Henchman.HenchmanId, UserRecommendHenchman.Henchman.Body);
                UserHenchman userHenchman = UserService.GetUserHenchman(UserRecommendHenchman.HenchmanId);
                MovementSpeed = UserService.GetHenchmanMovementSpeed(userHenchman);
            }
        }

        public void OnActionTypeChanged()
        {
            switch (UserRecommendHenchman.ActionType)
            {
                case "Cooldown":
                    // Cancels any running walk so the character is not still moving after being
                    // placed at the waiting spot.
                    StopAllCoroutines();
                    // Waits at the start of the come path, facing right with a back idle clip.
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.ComeTransition].First().IsoSpot);
                    IsoObject.transform.localEulerAngles = FACE_RIGHT;
                    CharacterAnimator.Play("StandIdleBack");
                    break;
                case "ComeTransition":
                    BeginCharacterPath(CharacterPathType.ComeTransition, () =>
                    {
                        UserService.UpdateRecommendHenchmanAction("Active");
                    });
                    break;
                case "Active":
                    // Rests at the first spot of the leave path, so LeaveTransition starts where
                    // it stands.
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.LeaveTransition].First().IsoSpot);
                    IsoObject.transform.localEulerAngles = Vector3.zero;
                    CharacterAnimator.Play("StandIdle");
                    break;
                case "LeaveTransition":
                    BeginCharacterPath(CharacterPathType.LeaveTransition, () =>
                    {
                        UserService.UpdateRecommendHenchmanAction("Cooldown");
                    });
                    break;
            }
            
            UserService.UpdateShouldTopoSort();
        }
    }
}
