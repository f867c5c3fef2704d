/*
 * Animates scripted tutorial characters along registered iso paths. PlayTutorialAnimation assigns
 * a character, sorts draw order and, per TutorialAnimationType, either places the character or
 * starts a walk whose callback starts the next tutorial step. InvestorLeave chains after two
 * seconds into a leave walk and then EvilLeaderCome in the same view. Only one walk runs at a
 * time, since BeginCharacterPath stops running coroutines first.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melsatra;
using ZALNOLOR.Managers;
using ZALNOLOR.Business;
using UnityEngine;

namespace ZALNOLOR.Views
{   
    /// <summary>
    /// None and any unknown string both park the character outside.
    /// </summary>
    public class TutorialAnimationType
    {
        public const string InvestorLeave = "InvestorLeave";
        public const string EvilLeaderCome = "EvilLeaderCome";
        public const string EvilLeaderLeave = "EvilLeaderLeave";
        public const string AgentEvilLeaderCome = "AgentEvilLeaderCome";
        public const string AgentEvilLeaderLeave = "AgentEvilLeaderLeave";
        public const string None = "None";
    }
    
    public class TutorialCharacterView : BaseView
    {   
        public delegate void Callback();

        private IsoSortingManager _IsoSortingManager;
        
        public UserHenchman UserHenchman;

        /// <summary>
        /// With the default MovementSpeed of 100 this gives 25 distance units per second.
        /// </summary>
        protected const float SPEED_MULTIPLIER = 0.25f;

        public TutorialCharacterAnimator TutorialCharacterAnimator;

        public IsoObject IsoObject;
        
        protected Vector3 FACE_LEFT = Vector3.zero;
        /// <summary>
        /// Facing is a y rotation; FACE_RIGHT turns 180 degrees.
        /// </summary>
        protected Vector3 FACE_RIGHT = new Vector3(0f, 180f, 0f);

        public Dictionary<CharacterPathType, List<CharacterPathObject>> CharacterPath = new Dictionary<CharacterPathType, List<CharacterPathObject>>();
        public float MovementSpeed = 100f;
        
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

        public void AssignFacing(Vector3 facing)
        {
            IsoObject.transform.localEulerAngles = facing;
            
            // BgSprite is optional; when present it gets the same rotation.
            if(TutorialCharacterAnimator.BgSprite != null)
                TutorialCharacterAnimator.BgSprite.transform.localEulerAngles = facing;
        }
        
        public void AssignAnimation(CharacterPathObject characterPathObject)
        {
            // Applied on arrival at each node: footprint, facing and clip.
            IsoObject.Size = characterPathObject.IsoSpot.Size;
            AssignFacing(characterPathObject.Facing);
            
            TutorialCharacterAnimator.Play(characterPathObject.AnimationName);
        }

        public void AssignCharacterPath(CharacterPathType characterPathType, List<CharacterPathObject> CharacterPathObjectList)
        {
            // Dictionary.Add throws on a duplicate key, so each path type can be registered once.
            CharacterPath.Add(characterPathType, CharacterPathObjectList);
        }

        public void BeginCharacterPath(CharacterPathType characterPathType, Callback callback = null)
        {
            // Looked up before stopping coroutines, so an unregistered type throws and leaves the
            // current walk running; a stopped walk never calls its callback.
            var characterPath = CharacterPath[characterPathType];
            StopAllCoroutines();
            StartCoroutine(MovePath(characterPath, callback));
        }

        public virtual IEnumerator MovePath(List<CharacterPathObject> pathList, Callback callback)
        {
            // The first node is read before the loop, so pathList must not be empty.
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
                        // A teleport waits one fixed update before the next node, but a final
                        // teleport runs the callback at once.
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
                    // E.g. 100 times 0.25 is 25 units per second; a 5-unit segment with a 0.02 s
                    // fixed step gives 25 / 5 * 0.02 = 0.1, about ten updates.
                    float step = MovementSpeed * SPEED_MULTIPLIER / (node.IsoSpot.Position - prevPosition).magnitude * Time.fixedDeltaTime;
                    float t = 0;
                    
                    // Runs until t passes 1; Lerp clamps t, so the last update lands exactly on
                    // the node.
                    while (t <= 1.0f)
                    {
                        t += step;
                        IsoObject.Position = Vector3.Lerp(prevPosition, node.IsoSpot.Position, t);
                        yield return new WaitForFixedUpdate();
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

        public void Init()
        {
            IsoObject.AssignSpot(ViewManager.CharacterListView.OutsideSpot);
        }
        
        public void PlayTutorialAnimation(string characterString, string tutorialAnimationType)
        {
            // Reset on every call so each tutorial walk uses the same speed.
            MovementSpeed = 100f;
            TutorialCharacterAnimator.AssignCharacter(characterString);
            // Sorts immediately and also flags UserService for another sort.
            IsoSortingManager.TopoSort();            
            UserService.UpdateShouldTopoSort();
            
            switch (tutorialAnimationType)
            {
                case TutorialAnimationType.InvestorLeave:
            
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.LeaveTransition].First().IsoSpot);
                    AssignFacing(FACE_RIGHT);
                    TutorialCharacterAnimator.Play("StandIdleBack");
                
                    EffectManager.BubbleTextEffect(TutorialCharacterAnimator.transform.position, UserService.GetTutorialText("PostIntroBubble"));
                    // Invoked by name after two seconds; the string must match
                    // PlayInvestorLeaveTransition.
                    Invoke("PlayInvestorLeaveTransition", 2.0f);
                
                    break;
                case TutorialAnimationType.EvilLeaderCome:

                    // Stopping first makes the background music start over.
                    SoundManager.StopMusic();
                    SoundManager.PlayMusic("background_music");

                    BeginCharacterPath(CharacterPathType.ComeTransition, () =>
                    {
                        UserService.CheckStartTutorial("SwitchBaseDialog1");
                    });
                     
                    break;
                case TutorialAnimationType.EvilLeaderLeave:
                
                    IsoObject.AssignSpot(CharacterPath[CharacterPathType.LeaveTransition].Last().IsoSpot);
                    AssignFacing(FACE_RIGHT);
                    TutorialCharacterAnimator.Play("StandIdleBack");
                     
                    break;
                case TutorialAnimationType.AgentEvilLeaderCome:
                
                    BeginCharacterPath(CharacterPathType.ComeTransition, () =>
                    {
                        // Panels are closed before the next tutorial dialog starts.
                        ViewManager.CloseAllPanel();
                        UserService.CheckStartTutorial("PostAgentDialog1");
                    });
                     
                    break;
                case TutorialAnimationType.AgentEvilLeaderLeave:
                
                    // No callback, so the character simply stays at the end of the leave path.
                    BeginCharacterPath(CharacterPathType.LeaveTransition);
                     
                    break;
                case TutorialAnimationType.None:
                default:
                    IsoObject.AssignSpot(ViewManager.CharacterListView.OutsideSpot);
                    break;
            }
        }
        
        public void PlayInvestorLeaveTransition()
        {
            BeginCharacterPath(CharacterPathType.LeaveTransition, () =>
            {
                // The next character reuses this view, so the chain stays in one object.
                PlayTutorialAnimation("evil_leader_1", TutorialAnimationType.EvilLeaderCome);
            });
        }
    }
}
