/*
 * Runs a salesman through a four-state loop driven only by ActionType: Cooldown waits at the start
 * of the come path, ComeTransition walks it and requests Active, Active stands at the start of the
 * leave path, and LeaveTransition walks out and requests Cooldown.
 */
using UnityEngine;
using Melsatra;
using System.Linq;
using ZALNOLOR.Managers;
using ZALNOLOR.Business;

namespace ZALNOLOR.Views
{   
    public class SalesmanView : CharacterView
    {   
        public UserSalesman UserSalesman;

        public void Init(UserSalesman userSalesman)
        {
            UserSalesman = userSalesman;
            
            AddDisposable(PropertyWeakSubscription.Subscribe<UserSalesman, string>(UserSalesman, ( () => UserSalesman.ActionType), OnActionTypeChanged));

            OnActionTypeChanged();
        }

        public void OnActionTypeChanged()
        {
            switch (UserSalesman.ActionType)
            {
                case "Cooldown":
                    // Both the dictionary lookup and First() throw if the path is missing or
                    // empty, so paths must be assigned before Init.
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.ComeTransition].First().IsoSpot);
                    IsoObject.transform.localEulerAngles = FACE_RIGHT;
                    CharacterAnimator.Play("StandIdleBack");
                    break;
                case "ComeTransition":
                    BeginCharacterPath(CharacterPathType.ComeTransition, () =>
                    {
                        UserService.UpdateSalesmanAction("Active");
                    });
                    break;
                case "Active":
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.LeaveTransition].First().IsoSpot);
                    IsoObject.transform.localEulerAngles = Vector3.zero;
                    CharacterAnimator.Play("StandIdle");
                    break;
                case "LeaveTransition":
                    BeginCharacterPath(CharacterPathType.LeaveTransition, () =>
                    {
                        UserService.UpdateSalesmanAction("Cooldown");
                    });
                    break;
            }
            
            // Runs after every state, unknown ones included, so sorting is refreshed whenever the
            // action changes.
            UserService.UpdateShouldTopoSort();
        }
    }
}
