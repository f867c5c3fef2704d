/*
 * Plays one-off quest departure and return walks for a henchman, in a view that parks at the
 * outside spot and reports IsOccupied while busy. PlayAnimation loads the henchman and branches on
 * TransitionType: a start shows a bubble and after two seconds walks the leave path, a return
 * transition walks the come path, and QuestReturn just stands at the end of that path. Completion
 * callbacks advance the henchman's action through UserService and then ClearAnimation frees the
 * view. The MovePath override pushes every henchman view aside at the middle trigger spot, and
 * resuming from pause finishes a pending start at once.
 */
using UnityEngine;
using Melsatra;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Managers;
using ZALNOLOR.Business;

namespace ZALNOLOR.Views
{   
    /// <summary>
    /// QuestStartTransition is also compared with UserHenchman.ActionType, so it must equal the
    /// model's action string.
    /// </summary>
    public class TransitionType
    {
        public const string QuestStartTransition = "QuestStartTransition";
        public const string QuestReturnTransition = "QuestReturnTransition";
        public const string QuestReturn = "QuestReturn";
    }

    public class TransitionHenchmanView : CharacterView
    {   
        private IsoSortingManager _IsoSortingManager;
        
        public UserHenchman UserHenchman;
        
        private bool _isOccupied = false;
        
        /// <summary>
        /// Tells resume-from-pause whether a start transition may be pending; ClearAnimation does
        /// not reset it.
        /// </summary>
        private string _currentTransitionType = string.Empty;

        /// <summary>
        /// Fetched once with SC.Resolve and cached in the field.
        /// </summary>
        public IsoSortingManager IsoSortingManager
        {
            get
            {
                if(_IsoSortingManager == null)
                {
                    _IsoSortingManager = SC.Resolve<IsoSortingManager>();
                }
                return _IsoSortingManager;
            }
        }

        public void Init()
        {
            IsoObject.AssignSpot(ViewManager.CharacterListView.OutsideSpot);
        }
        
        public bool IsOccupied
        {
            get
            {
                return _isOccupied;
            }
        }

        public void PlayAnimation(int henchmanId, string transitionType)
        {
            // Marked busy before anything else; if the lookup returns null, the previous character
            // art and speed are kept.
            _isOccupied = true;
            _currentTransitionType = transitionType;
            UserHenchman = UserService.GetUserHenchman(henchmanId);
            
            if (UserHenchman != null)
            {
                MovementSpeed = UserService.GetHenchmanMovementSpeed(UserHenchman);
                CharacterAnimator.AssignCharacter(UserHenchman.HenchmanId, UserHenchman.Henchman.Body);
            }

            UserService.UpdateShouldTopoSort();
            
            switch (transitionType)
            {
                case TransitionType.QuestStartTransition:
                    
                    IsoSortingManager.TopoSort();
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.LeaveTransition].First().IsoSpot);
                    AssignFacing(FACE_RIGHT);
                    CharacterAnimator.Play("StandIdleBack");
                    
                    EffectManager.BubbleTextEffect(CharacterAnimator.transform.position, UserService.GetHenchmanText("QuestStartBubble", henchmanId));
                    // Invoked by name after two seconds so the bubble shows first; the string must
                    // match PlayQuestStartTransition.
                    Invoke("PlayQuestStartTransition", 2.0f);
                    
                    break;
                case TransitionType.QuestReturnTransition:
                    
                    IsoSortingManager.TopoSort();            
                    // On arrival the henchman is set to QuestReturn, sorting is flagged and the
                    // view is parked and freed.
                    BeginCharacterPath(CharacterPathType.ComeTransition, () =>
                    {
                        UserService.UpdateHenchmanAction(UserHenchman, "QuestReturn");
                        UserService.UpdateShouldTopoSort();
                        ClearAnimation();
                    });
                    
                    break;
                case TransitionType.QuestReturn:
                
                    // Stands at the last spot of the come path, where a return walk ends.
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.ComeTransition].Last().IsoSpot);
                    AssignFacing(FACE_RIGHT);
                    CharacterAnimator.Play("StandIdleBack");
            
                    IsoSortingManager.TopoSort();
                    
                    break;
            }
        }

        public void PlayQuestStartTransition()
        {
            // Walks out only if the henchman is still in QuestStartTransition after the delay;
            // otherwise the view is freed at once.
            if(UserHenchman != null && UserHenchman.ActionType == TransitionType.QuestStartTransition) {
                BeginCharacterPath(CharacterPathType.LeaveTransition, () =>
                {
                    // Checked again on arrival because the action may have changed during the
                    // walk.
                    if(UserHenchman.ActionType == TransitionType.QuestStartTransition) {
                        UserService.UpdateHenchmanAction(UserHenchman, "QuestStart");
                        UserService.UpdateShouldTopoSort();
                    }
                    ClearAnimation();
                });
            } else {
                
            StopAllCoroutines();
                ClearAnimation();
            }
        }
        
        private void OnApplicationPause(bool pause)
        {
            // Only a start transition is finished early; other transitions continue after resume.
            if(!pause && UserHenchman != null) {
            
                if(_currentTransitionType == TransitionType.QuestStartTransition) {
                    StopAllCoroutines();
                    CancelInvoke("PlayQuestStartTransition");
                    
                    if(UserHenchman.ActionType == TransitionType.QuestStartTransition) {
                        UserService.UpdateHenchmanAction(UserHenchman, "QuestStart");
                    }
                    UserService.UpdateShouldTopoSort();
                    ClearAnimation();
                
                    // Undoes the pushes that MovePath applies at the middle trigger spot.
                    foreach(var item in ViewManager.CharacterListView.HenchmanViewList)
                    {
                        item.AssignPushedSpot(false);
                        item.TriggerPushedSpot(false);
                    }
                }
            }
        }

        public void ClearAnimation()
        {
            IsoObject.AssignSpot(ViewManager.CharacterListView.OutsideSpot);
            
            // Clearing the henchman also makes a later resume skip this view.
            UserHenchman = null;
            _isOccupied = false;
        }

        /// <summary>
        /// Teleport nodes jump to their spot and wait one fixed update; other nodes lerp from the
        /// previous position. The callback runs once, after the last node.
        /// </summary>
        public override IEnumerator MovePath(List<CharacterPathObject> pathList, CharacterView.Callback callback)
        {
            int index = 0;
            Vector3 prevPosition = IsoObject.Position;
            var node = pathList[index];
            while (index < pathList.Count)
            {
                if (node.Teleport)
                {   
                    IsoObject.Position = node.IsoSpot.Position;
                    AssignAnimation(node);
                    
                    index++;
                    if (index < pathList.Count)
                    {
                        prevPosition = node.IsoSpot.Position;
                        node = pathList[index];
                        yield return new WaitForFixedUpdate();
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback.Invoke();
                        }
                        yield break;
                    }
                }
                else
                {
                    // Fraction of the segment covered per fixed update; a zero-length segment
                    // gives an infinite step, and because Vector3.Lerp clamps t the character
                    // lands on the spot after one update.
                    float step = MovementSpeed * SPEED_MULTIPLIER / (node.IsoSpot.Position - prevPosition).magnitude * Time.fixedDeltaTime;
                    float t = 0;
                    
                    while (t <= 1.0f)
                    {
                        t += step;
                        IsoObject.Position = Vector3.Lerp(prevPosition, node.IsoSpot.Position, t);
                        yield return new WaitForFixedUpdate();
                    }

                    // Uses exact vector equality, so the node must sit on exactly the trigger
                    // spot's position.
                    if(node.IsoSpot.Position == ViewManager.CharacterListView.MiddleTriggerSpot.Position) {
                        foreach(var henchmanView in ViewManager.CharacterListView.HenchmanViewList)
                        {
                            henchmanView.AssignPushedSpot(true);
                            henchmanView.TriggerPushedSpot(true);
                        }
                    }
                    
                    AssignAnimation(node);
                    
                    index++;
                    if (index < pathList.Count)
                    {
                        prevPosition = node.IsoSpot.Position;
                        node = pathList[index];
                    }
                    else
                    {
                        if (callback != null)
                        {
                            callback.Invoke();
                        }
                        yield break;
                    }
                }
            }
        }
    }
}
