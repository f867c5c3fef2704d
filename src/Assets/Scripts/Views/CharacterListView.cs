/*
 * Lays out the office's floor spots at fixed world positions. It then creates one child view per
 * character, gives each its walks, and starts it with its user data. A walk is a list of
 * CharacterPathObject entries, each a spot with an animation and a facing, with the first entry
 * flagged true. PlaceSpots must run before any walk is built, since the walks hold the spot
 * objects. Quest walkers come from a pool that grows when all are busy. The portrait animators are
 * made on first use. A subscription on the player's QuestReturnHenchmanId sends quest-returned
 * walkers away once it drops to zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Melsatra;
using ZALNOLOR.Business;

namespace ZALNOLOR.Views
{
    // The office's characters and the spots they stand on and walk between. Init lays the spots out, gives each
    // character its walks and starts its view; the views then follow their rules' states: the player, a henchman
    // per desk, the agent, the salesman, the advisor, the Evil Leader, the quest walkers and the tutorial character.
    public class CharacterListView : BaseView
    {
        /// <summary>
        /// If already set, the public spots are reused and only moved. Otherwise PlaceSpots creates
        /// them as children.
        /// </summary>
        public IsoSpot OutsideSpot;
        public IsoSpot MiddleTriggerSpot;
        public IsoSpot PlayerSpot;
        public IsoSpot PlayerDisabledSpot;
        public IsoSpot AgentFightSpot;
        public IsoSpot HenchmanFightSpot;

        /// <summary>
        /// One view per henchman spot, in ascending Spot order. A view's list index also picks its
        /// desk position.
        /// </summary>
        public List<HenchmanView> HenchmanViewList = new List<HenchmanView>();

        /// <summary>
        /// Created by PlaceSpots on the first Init, as children of this view.
        /// </summary>
        private IsoSpot _doorSpot;
        private IsoSpot _visitorSpot;
        private IsoSpot _missionSpot;

        private PlayerView _playerView;
        private AgentView _agentView;
        private SalesmanView _salesmanView;
        private RecommendHenchmanView _recommendHenchmanView;
        private EvilLeaderView _evilLeaderView;
        private TutorialCharacterView _tutorialCharacterView;
        /// <summary>
        /// Pool of walkers for quest trips. PlayTransitionHenchmanAnimation reuses any walker that
        /// is not occupied.
        /// </summary>
        private List<TransitionHenchmanView> _transitionHenchmanViewList = new List<TransitionHenchmanView>();

        /// <summary>
        /// Portrait animators, null until first requested through their properties.
        /// </summary>
        private CharacterAnimator _renderCharacterAnimator;
        private TutorialCharacterAnimator _renderTutorialCharacterAnimator;

        public void Init()
        {
            // Spots come first, because every walk below holds these spot objects.
            PlaceSpots();

            // The tutorial character uses the visitors' walks, so it enters and leaves like the
            // salesman, recommend-henchman and Evil Leader views.
            _tutorialCharacterView = AddChild<TutorialCharacterView>("TutorialCharacterView");
            _tutorialCharacterView.AssignCharacterPath(CharacterPathType.ComeTransition, VisitorComePath());
            _tutorialCharacterView.AssignCharacterPath(CharacterPathType.LeaveTransition, VisitorLeavePath());
            _tutorialCharacterView.Init();

            // One walker is made up front. The returned view is already in the pool, so it is not
            // kept here.
            CreateTransitionHenchmanView();

            var index = 0;
            // Sorted by Spot, so index 0 is the lowest spot. The index, not the Spot value, sets
            // the desk; the Spot value names the objects.
            foreach (var userHenchmanSpot in UserService.UserHenchmanSpotList.OrderBy(x => x.Spot))
            {
                HenchmanViewList.Add(CreateHenchmanView(userHenchmanSpot, index));
                index++;
            }

            _agentView = AddChild<AgentView>("AgentView");
            // The agent walks in facing right and stops at AgentFightSpot in FightIdle, 15 units
            // along x from HenchmanFightSpot.
            _agentView.AssignCharacterPath(CharacterPathType.ComeTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(OutsideSpot, "StandWalk", CharacterView.FACE_RIGHT, true),
                new CharacterPathObject(_doorSpot, "StandWalk", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(MiddleTriggerSpot, "StandWalk", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(AgentFightSpot, "FightIdle", CharacterView.FACE_RIGHT, false)
            });
            // Whoever wins the fight, the agent leaves by the same walk. Each call builds its own
            // list.
            _agentView.AssignCharacterPath(CharacterPathType.AgentWinLeaveTransition, AgentLeavePath());
            _agentView.AssignCharacterPath(CharacterPathType.HenchmanWinLeaveTransition, AgentLeavePath());
            // The agent's view also gets MiddleTriggerSpot, a spot on its come walk.
            _agentView.Init(UserService.UserAgent, MiddleTriggerSpot);

            _salesmanView = AddChild<SalesmanView>("SalesmanView");
            _salesmanView.AssignCharacterPath(CharacterPathType.ComeTransition, VisitorComePath());
            _salesmanView.AssignCharacterPath(CharacterPathType.LeaveTransition, VisitorLeavePath());
            _salesmanView.Init(UserService.UserSalesman);

            _recommendHenchmanView = AddChild<RecommendHenchmanView>("RecommendHenchmanView");
            _recommendHenchmanView.AssignCharacterPath(CharacterPathType.ComeTransition, VisitorComePath());
            _recommendHenchmanView.AssignCharacterPath(CharacterPathType.LeaveTransition, VisitorLeavePath());
            _recommendHenchmanView.Init(UserService.UserRecommendHenchman);

            _evilLeaderView = AddChild<EvilLeaderView>("EvilLeaderView");
            _evilLeaderView.AssignCharacterPath(CharacterPathType.ComeTransition, VisitorComePath());
            _evilLeaderView.AssignCharacterPath(CharacterPathType.LeaveTransition, VisitorLeavePath());
            _evilLeaderView.Init(UserService.UserEvilLeader);

            _playerView = AddChild<PlayerView>("PlayerView");
            // The player kneels at PlayerDisabledSpot, 10 units below PlayerSpot, and walks back
            // to SitWork when the disable ends.
            _playerView.AssignCharacterPath(CharacterPathType.DisableTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(PlayerSpot, "StandWalk", CharacterView.FACE_LEFT, true),
                new CharacterPathObject(PlayerDisabledSpot, "KneeFail", CharacterView.FACE_LEFT, false)
            });
            _playerView.AssignCharacterPath(CharacterPathType.DisableReturn, new List<CharacterPathObject>
            {
                new CharacterPathObject(PlayerDisabledSpot, "StandWalkBack", CharacterView.FACE_LEFT, true),
                new CharacterPathObject(PlayerSpot, "SitWork", CharacterView.FACE_LEFT, false)
            });
            _playerView.Init(UserService.UserPlayer);

            // A weak subscription, handed to AddDisposable with the view's other subscriptions. It
            // calls OnQuestReturnHenchmanIdChanged when the player's QuestReturnHenchmanId
            // changes.
            AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, int>(UserService.UserPlayer, ( () => UserService.UserPlayer.QuestReturnHenchmanId), OnQuestReturnHenchmanIdChanged));
        }

        // A henchman walking to or from a quest (PlayerView calls this on the player's quest henchman ids).
        public void PlayTransitionHenchmanAnimation(int henchmanId, string transitionType)
        {
            // Reuses the first free walker in creation order. If all are busy, a new one is made
            // and added to the pool, which nothing here shrinks.
            var transitionHenchmanView = _transitionHenchmanViewList.FirstOrDefault(x => !x.IsOccupied);
            if (transitionHenchmanView == null)
            {
                transitionHenchmanView = CreateTransitionHenchmanView();
            }

            transitionHenchmanView.PlayAnimation(henchmanId, transitionType);
        }

        // The henchman back from a quest stands before the boss until the quest is confirmed (ConfirmQuest clears
        // the player's QuestReturnHenchmanId); then he goes back to his desk or bench.
        public void OnQuestReturnHenchmanIdChanged()
        {
            // A non-zero id means a henchman is still waiting before the boss, so nothing is
            // cleared.
            if (UserService.UserPlayer.QuestReturnHenchmanId != 0)
            {
                return;
            }

            foreach (var transitionHenchmanView in _transitionHenchmanViewList)
            {
                // Only occupied walkers on a quest return are cleared. Walkers heading out on a
                // quest, or with no henchman, keep playing.
                if (transitionHenchmanView.IsOccupied && transitionHenchmanView.UserHenchman != null
                    && transitionHenchmanView.UserHenchman.ActionType == TransitionType.QuestReturn)
                {
                    transitionHenchmanView.ClearAnimation();
                }
            }
        }

        public void PlayTutorialCharacterAnimation(string characterString, string tutorialAnimationType)
        {
            _tutorialCharacterView.PlayTutorialAnimation(characterString, tutorialAnimationType);
        }

        // The portraits that the tutorial dialogs and the salesman's panel show of the speaking character.
        public void ShowRenderAgent(int agentId, string animationName, Vector3 facing)
        {
            // Agent and player portraits share one animator, so showing one replaces the other.
            // The same holds for the Evil Leader and the salesman on the tutorial animator.
            ShowRender(RenderCharacterAnimator, agentId, animationName, facing);
        }

        public void ShowRenderPlayer(int playerCharacterId, string animationName, Vector3 facing)
        {
            ShowRender(RenderCharacterAnimator, playerCharacterId, animationName, facing);
        }

        public void ShowRenderEvilLeader(string animationName, Vector3 facing)
        {
            // The Evil Leader portrait always uses the fixed "evil_leader_1" character.
            ShowRender(RenderTutorialCharacterAnimator, "evil_leader_1", animationName, facing);
        }

        public void ShowRenderSalesman()
        {
            ShowRender(RenderTutorialCharacterAnimator, "salesman", "StandIdle", CharacterView.FACE_LEFT);
        }

        private CharacterAnimator RenderCharacterAnimator
        {
            get
            {
                // Made as a child on first use and kept for later calls.
                if (_renderCharacterAnimator == null)
                {
                    _renderCharacterAnimator = AddChild<CharacterAnimator>("RenderCharacterAnimator");
                }
                return _renderCharacterAnimator;
            }
        }

        private TutorialCharacterAnimator RenderTutorialCharacterAnimator
        {
            get
            {
                if (_renderTutorialCharacterAnimator == null)
                {
                    _renderTutorialCharacterAnimator = AddChild<TutorialCharacterAnimator>("RenderTutorialCharacterAnimator");
                }
                return _renderTutorialCharacterAnimator;
            }
        }

        private static void ShowRender(CharacterAnimator characterAnimator, int characterId, string animationName, Vector3 facing)
        {
            // The character is assigned before the animation plays. The facing is applied as the
            // animator's local rotation.
            characterAnimator.AssignCharacter(characterId, string.Empty);
            characterAnimator.Play(animationName);
            characterAnimator.transform.localEulerAngles = facing;
        }

        private static void ShowRender(TutorialCharacterAnimator tutorialCharacterAnimator, string character, string animationName, Vector3 facing)
        {
            tutorialCharacterAnimator.AssignCharacter(character);
            tutorialCharacterAnimator.Play(animationName);
            tutorialCharacterAnimator.transform.localEulerAngles = facing;
        }

        // The floor plan (the scene is not written): visitors come in through the door past the middle of the
        // office to the boss; the desks stand in rows of three on the other side, each with its aisle.
        private void PlaceSpots()
        {
            // Positions are in world units: Outside (-100,0), Door (-60,-20), MiddleTrigger
            // (-30,-10). Then come the visitor spot (-10,10) and the mission spot (10,10), side by
            // side below the player at (0,30).
            OutsideSpot = PlaceSpot(OutsideSpot, "OutsideSpot", new Vector3(-100f, 0f, 0f));
            _doorSpot = PlaceSpot(_doorSpot, "DoorSpot", new Vector3(-60f, -20f, 0f));
            MiddleTriggerSpot = PlaceSpot(MiddleTriggerSpot, "MiddleTriggerSpot", new Vector3(-30f, -10f, 0f));
            _visitorSpot = PlaceSpot(_visitorSpot, "VisitorSpot", new Vector3(-10f, 10f, 0f));
            _missionSpot = PlaceSpot(_missionSpot, "MissionSpot", new Vector3(10f, 10f, 0f));
            PlayerSpot = PlaceSpot(PlayerSpot, "PlayerSpot", new Vector3(0f, 30f, 0f));
            PlayerDisabledSpot = PlaceSpot(PlayerDisabledSpot, "PlayerDisabledSpot", new Vector3(0f, 20f, 0f));
            AgentFightSpot = PlaceSpot(AgentFightSpot, "AgentFightSpot", new Vector3(-40f, 10f, 0f));
            HenchmanFightSpot = PlaceSpot(HenchmanFightSpot, "HenchmanFightSpot", new Vector3(-25f, 10f, 0f));
        }

        /// <summary>
        /// An existing spot is moved, not replaced. The position is set in world space.
        /// </summary>
        private IsoSpot PlaceSpot(IsoSpot isoSpot, string name, Vector3 position)
        {
            if (isoSpot == null)
            {
                isoSpot = AddChild<IsoSpot>(name);
            }
            isoSpot.transform.position = position;
            return isoSpot;
        }

        private T AddChild<T>(string name) where T : Component
        {
            // The new object starts at the origin, and SetParent keeps that world position under
            // this view.
            var child = new GameObject(name);
            child.transform.SetParent(transform);
            return child.AddComponent<T>();
        }

        private HenchmanView CreateHenchmanView(UserHenchmanSpot userHenchmanSpot, int index)
        {
            // Desks go three to a row, 15 apart. Index 4 is column 1, row 1, so the seat is at
            // (35,-35), the pushed spot at (35,-32.5) and the aisle spot at (35,-5).
            var deskPosition = new Vector3(20f + 15f * (index % 3), -20f - 15f * (index / 3), 0f);
            var seatSpot = PlaceSpot(null, "HenchmanSeatSpot" + userHenchmanSpot.Spot, deskPosition);
            var pushedSpot = PlaceSpot(null, "HenchmanPushedSpot" + userHenchmanSpot.Spot, deskPosition + new Vector3(0f, 2.5f, 0f));
            // The aisle shares the desk's x at y -5, between the desk rows and the middle of the
            // office.
            var aisleSpot = PlaceSpot(null, "HenchmanAisleSpot" + userHenchmanSpot.Spot, new Vector3(deskPosition.x, -5f, 0f));

            var henchmanView = AddChild<HenchmanView>("HenchmanView" + userHenchmanSpot.Spot);
            // Goes from the seat via the aisle to the mission spot. The leave walk is the same
            // route in reverse and ends seated.
            henchmanView.AssignCharacterPath(CharacterPathType.ComeTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(seatSpot, "StandWalk", CharacterView.FACE_LEFT, true),
                new CharacterPathObject(aisleSpot, "StandWalk", CharacterView.FACE_LEFT, false),
                new CharacterPathObject(_missionSpot, "StandIdle", CharacterView.FACE_LEFT, false)
            });
            henchmanView.AssignCharacterPath(CharacterPathType.LeaveTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(_missionSpot, "StandWalkBack", CharacterView.FACE_RIGHT, true),
                new CharacterPathObject(aisleSpot, "StandWalkBack", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(seatSpot, "Sit", CharacterView.FACE_LEFT, false)
            });
            // The fight walk leaves from the seat the same way but stops at HenchmanFightSpot in
            // FightIdle.
            henchmanView.AssignCharacterPath(CharacterPathType.FightTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(seatSpot, "StandWalk", CharacterView.FACE_LEFT, true),
                new CharacterPathObject(aisleSpot, "StandWalk", CharacterView.FACE_LEFT, false),
                new CharacterPathObject(HenchmanFightSpot, "FightIdle", CharacterView.FACE_LEFT, false)
            });
            henchmanView.AssignCharacterPath(CharacterPathType.HenchmanWinLeaveTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(HenchmanFightSpot, "StandWalkBack", CharacterView.FACE_RIGHT, true),
                new CharacterPathObject(aisleSpot, "StandWalkBack", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(seatSpot, "Sit", CharacterView.FACE_LEFT, false)
            });
            // When the agent wins, the walk back uses the wounded animations and ends in
            // SitWounded.
            henchmanView.AssignCharacterPath(CharacterPathType.AgentWinLeaveTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(HenchmanFightSpot, "StandWalkBackWounded", CharacterView.FACE_RIGHT, true),
                new CharacterPathObject(aisleSpot, "StandWalkBackWounded", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(seatSpot, "SitWounded", CharacterView.FACE_LEFT, false)
            });
            // The seat and pushed spots are passed as well as being held by the walks.
            henchmanView.Init(userHenchmanSpot, seatSpot, pushedSpot);

            return henchmanView;
        }

        private TransitionHenchmanView CreateTransitionHenchmanView()
        {
            // Numbered from the pool size before adding, so the first walker is
            // TransitionHenchmanView1.
            var transitionHenchmanView = AddChild<TransitionHenchmanView>("TransitionHenchmanView" + (_transitionHenchmanViewList.Count + 1));
            // Leaving for a quest runs from the mission spot out through the middle and the door.
            // The come walk below brings the henchman back and stops him at the mission spot.
            transitionHenchmanView.AssignCharacterPath(CharacterPathType.LeaveTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(_missionSpot, "StandWalkBack", CharacterView.FACE_RIGHT, true),
                new CharacterPathObject(MiddleTriggerSpot, "StandWalkBack", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(_doorSpot, "StandWalkBack", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(OutsideSpot, "StandIdleBack", CharacterView.FACE_RIGHT, false)
            });
            transitionHenchmanView.AssignCharacterPath(CharacterPathType.ComeTransition, new List<CharacterPathObject>
            {
                new CharacterPathObject(OutsideSpot, "StandWalk", CharacterView.FACE_LEFT, true),
                new CharacterPathObject(_doorSpot, "StandWalk", CharacterView.FACE_LEFT, false),
                new CharacterPathObject(MiddleTriggerSpot, "StandWalk", CharacterView.FACE_LEFT, false),
                new CharacterPathObject(_missionSpot, "StandIdle", CharacterView.FACE_LEFT, false)
            });
            transitionHenchmanView.Init();
            _transitionHenchmanViewList.Add(transitionHenchmanView);

            return transitionHenchmanView;
        }

        // In through the door to the boss; the first spot is where the visitor waits while away.
        private List<CharacterPathObject> VisitorComePath()
        {
            // A new list on every call, so no two views share a list.
            return new List<CharacterPathObject>
            {
                new CharacterPathObject(OutsideSpot, "StandWalk", CharacterView.FACE_LEFT, true),
                new CharacterPathObject(_doorSpot, "StandWalk", CharacterView.FACE_LEFT, false),
                new CharacterPathObject(MiddleTriggerSpot, "StandWalk", CharacterView.FACE_LEFT, false),
                new CharacterPathObject(_visitorSpot, "StandIdle", CharacterView.FACE_LEFT, false)
            };
        }

        // From before the boss back out; the first spot is where the visitor stands while there.
        private List<CharacterPathObject> VisitorLeavePath()
        {
            return new List<CharacterPathObject>
            {
                new CharacterPathObject(_visitorSpot, "StandWalkBack", CharacterView.FACE_RIGHT, true),
                new CharacterPathObject(MiddleTriggerSpot, "StandWalkBack", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(_doorSpot, "StandWalkBack", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(OutsideSpot, "StandIdleBack", CharacterView.FACE_RIGHT, false)
            };
        }

        private List<CharacterPathObject> AgentLeavePath()
        {
            // Out from the agent's fight spot, by the same last three spots as the visitors' leave
            // walk.
            return new List<CharacterPathObject>
            {
                new CharacterPathObject(AgentFightSpot, "StandWalkBack", CharacterView.FACE_RIGHT, true),
                new CharacterPathObject(MiddleTriggerSpot, "StandWalkBack", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(_doorSpot, "StandWalkBack", CharacterView.FACE_RIGHT, false),
                new CharacterPathObject(OutsideSpot, "StandIdleBack", CharacterView.FACE_RIGHT, false)
            };
        }
    }
}
