/*
 * Drives the game's periodic logic. A System.Threading.Timer ticks every 0.05 seconds on a
 * thread-pool thread and only bumps a counter and a flag. FixedUpdate on the main thread consumes
 * the flag and runs one step of a four-step cycle, so a full cycle takes roughly 200 ms. Pause,
 * resume and quit stop or restart the timer and persist sign-out time and pending changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ZALNOLOR.Services;
using System.Threading;

namespace ZALNOLOR.Managers
{
    public class UpdateManager : MonoBehaviour
    {
        public delegate void Job();
        private object _updateJobLock = new object();
        /// <summary>
        /// Keyed by GameObject instance id, so each object holds at most one job; guarded by
        /// _updateJobLock.
        /// </summary>
        private Dictionary<int, Job> _updateJobDict = new Dictionary<int, Job>();

        private IsoSortingManager _IsoSortingManager;
        public IsoSortingManager IsoSortingManager
        {
            get
            {
                if (_IsoSortingManager == null)
                {
                    _IsoSortingManager = Melsatra.SC.Resolve<IsoSortingManager>();
                }
                return _IsoSortingManager;
            }
        }

        private UserService _UserService;
        public UserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    _UserService = Melsatra.SC.Resolve<UserService>();
                }
                return _UserService;
            }
        }

        private StatisticsService _StatisticsService;
        public StatisticsService StatisticsService
        {
            get
            {
                if (_StatisticsService == null)
                {
                    _StatisticsService = Melsatra.SC.Resolve<StatisticsService>();
                }
                return _StatisticsService;
            }
        }

        private bool _inited = false;
        private Timer _tickTimer;
        private int _updateCount = 0;
        private bool _shouldUpdate = false;
        private bool _firstLaunch = false;


        void Start()
        {
            Melsatra.GameTime.Time = Time.time;
            Melsatra.GameTime.TimeScale = Time.timeScale;
        }

        /// <summary>
        /// Sets _inited before ResumeGame, so pause events are handled from here on. With
        /// firstLaunch true, the ResumeGame call below skips the elapsed-time catch-up once.
        /// </summary>
        public void Init(bool firstLaunch)
        {
            Melsatra.GameTime.Calculate(UserService.UserData.GameTime, UserService.UserData.SignOutTime, System.DateTime.Now);
            _inited = true;
            _firstLaunch = firstLaunch;
            ResumeGame(false);
        }

        /// <summary>
        /// Creates the timer only if none exists, so repeated resumes do not start a second timer.
        /// </summary>
        public void InitTimer()
        {
            if (_tickTimer == null)
                _tickTimer = new Timer(TickCallback, null, TimeSpan.FromSeconds(0.05f), TimeSpan.FromSeconds(0.05f));
        }

        /// <summary>
        /// Nulling the field after Dispose lets InitTimer create a new timer later.
        /// </summary>
        void KillTimer()
        {
            if (_tickTimer != null)
            {
                _tickTimer.Dispose();
                _tickTimer = null;
            }
        }

        /// <summary>
        /// Stops counting at 4 until FixedUpdate resets the counter, so ticks that arrive while
        /// step 4 is pending are dropped.
        /// </summary>
        public void TickCallback(object state)
        {
            if (_updateCount < 4)
            {
                _updateCount++;
                _shouldUpdate = true;
            }
        }

        /// <summary>
        /// Server time advances on every call regardless of ticks. The step work acts on the
        /// counter's value at the moment this runs, so when more than one tick arrives between
        /// calls only the step for the latest count runs.
        /// </summary>
        void FixedUpdate()
        {
            Melsatra.GameTime.Time = Time.time;
            Melsatra.GameTime.TimeScale = Time.timeScale;

            UserService.UpdateServerTime(Time.deltaTime);
            if (_shouldUpdate)
            {
                UserService.UpdateMassiveEarnCoin();
                if (_updateCount == 1)
                {
                    RunAllUpdateJob();
                    _shouldUpdate = false;
                    UserService.UpdateCoinHoldBuffRemainTime();
                }
                else if (_updateCount == 2)
                {
                    _shouldUpdate = false;
                    UserService.UpdateGameProgress();
                }
                else if (_updateCount == 3)
                {
                    _shouldUpdate = false;
                    UserService.UpdateCoinHoldBuffRemainTime();
                }
                else if (_updateCount >= 4)
                {
                    _shouldUpdate = false;
                    // Resetting here lets the next tick start a new cycle at 1. Below, at most one
                    // of database commit, unit-of-work commit or topological sort runs per cycle,
                    // in that priority.
                    _updateCount = 0;

                    // Logic
                    if (UserService.ShouldCommitDatabase)
                    {
                        UserService.CommitDatabase();
                    }
                    else if (UserService.ShouldCommitUnitOfWork)
                    {
                        UserService.CommitUnitOfWork();
                    }
                    else if (UserService.ShouldTopoSort)
                    {
                        IsoSortingManager.TopoSort();
                    }

                    // Checked independently of the chain above; the flag is cleared before logging
                    // so one request logs once.
                    if (UserService.ShouldSendStats)
                    {
                        UserService.UpdateShouldSendStats(false);
                        StatisticsService.LogProgression();
                    }
                }
            }
        }

        /// <summary>
        /// Ignored until Init has run, because the resume path reads UserService.UserData.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (!_inited)
                return;
            if (pause)
            {
                Debug.Log("pause game");
                PauseGame();
            }
            else
            {
                Debug.Log("resume game");
                ResumeGame(true);
            }
        }

        /// <summary>
        /// Restarts the timer. Except on the first call after a first launch, it then lets
        /// UserService account for the time since SignOutTime before GameTime is recalculated from
        /// the stored game time.
        /// </summary>
        public void ResumeGame(bool fromPause = true)
        {
            InitTimer();

            if (_firstLaunch)
                _firstLaunch = false;
            else
                UserService.ResumeUpdateGameTime(UserService.UserData.SignOutTime, System.DateTime.Now, fromPause);

            Melsatra.GameTime.Calculate(UserService.UserData.GameTime, UserService.UserData.SignOutTime, System.DateTime.Now);
        }

        Services.ZALNOLORFacebookService _facebookService;
        Services.ZALNOLORFacebookService FacebookService
        {
            get
            {
                if (_facebookService == null)
                {
                    // TryResolve leaves the field null when the service is not registered, so
                    // resolution is retried on every access and callers must check for null.
                    Melsatra.SC.TryResolve<Services.ZALNOLORFacebookService>(out _facebookService);
                }
                return _facebookService;
            }
        }

        /// <summary>
        /// The timer is stopped first so no tick runs during the save; sign-out time is recorded
        /// before both commits so it is persisted with them.
        /// </summary>
        public void PauseGame()
        {
            KillTimer();

            UserService.UpdateSignOutTime();
            UserService.CommitUnitOfWork();
            UserService.CommitDatabase();
            if (FacebookService != null)
            {
                FacebookService.SaveData((success) =>
                {
                    Debug.Log("save facebook in pause game success:" + success);
                });
            }
        }

        public void QuitGame()
        {
            KillTimer();

            UserService.UpdateSignOutTime();
            UserService.CommitUnitOfWork();
            UserService.CommitDatabase();
        }

        /// <summary>
        /// Adding again for the same GameObject replaces its previous job.
        /// </summary>
        public void AddUpdateJob(GameObject gameObject, Job job)
        {
            lock (_updateJobLock)
            {
                if (!_updateJobDict.ContainsKey(gameObject.GetInstanceID()))
                {
                    _updateJobDict.Add(gameObject.GetInstanceID(), job);
                }
                else
                {
                    _updateJobDict[gameObject.GetInstanceID()] = job;
                }
            }
        }

        /// <summary>
        /// Sets the entry to null rather than removing it; RunAllUpdateJob skips nulls, and a later
        /// AddUpdateJob for the object fills the slot again.
        /// </summary>
        public void ClearUpdateJob(GameObject gameObject)
        {
            lock (_updateJobLock)
            {
                if (_updateJobDict.ContainsKey(gameObject.GetInstanceID()))
                {
                    _updateJobDict[gameObject.GetInstanceID()] = null;
                }
            }
        }

        /// <summary>
        /// Jobs run while the lock is held, on the main thread, from FixedUpdate step 1.
        /// </summary>
        public void RunAllUpdateJob()
        {
            lock (_updateJobLock)
            {
                foreach (var job in _updateJobDict.Values)
                {
                    if (job != null)
                        job();
                }
            }
        }
    }
}
