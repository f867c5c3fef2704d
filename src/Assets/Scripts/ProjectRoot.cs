/*
 * Bootstraps the game when the scene starts. Awake caps the frame rate and fills
 * ApplicationDetails with one entry per skin. It then chains three asynchronous stages through
 * callbacks: the cloud check, the database open with its version upgrade, and the user service.
 * Each stage starts only after the previous one reports back. The last stage starts the
 * PreloadScene coroutine, which registers more services, initialises user data inside one database
 * transaction, and then initialises the scene managers. The _firstLaunch and _appUpdate flags are
 * set along this chain and read by later steps, while QuitGame and ResetGame shut the same
 * services down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;
using DG.Tweening;
using ZALNOLOR.Services;
using ZALNOLOR.Managers;
using Melsatra;
using ZALNOLOR;
using Melsatra.SocialPlatformService;
using Melsatra.AdsService;
using ZALNOLOR.Models;
using Melsatra.Data;

public class ProjectRoot : MonoBehaviour
{
    public EVLSQLiteDatabaseService Database;
    public UserService UserService;
    public VungleService VungleService;
    public TapjoyService TapjoyService;
    public IAPService IAPService;

    public ApplicationSkin ApplicationSkin;
    public ZALNOLORApplicationDetails[] ApplicationDetailsSettings;
    /// <summary>
    /// Indexes the serialized array by the enum value, so the array order must match
    /// ApplicationSkin, and a skin whose value is past the array end throws.
    /// </summary>
    public ApplicationDetails CurrentApplicationDetails { get { return ApplicationDetailsSettings[(int)ApplicationSkin]; } }

    /// <summary>
    /// Set in PreloadScene from UserService.CheckFirstLaunch and read afterwards by
    /// RegisterUpdateManager and RegisterViewManager.
    /// </summary>
    bool _firstLaunch;
    /// <summary>
    /// Set by the first Connected event when the stored version differs from the current one;
    /// passed to InitUserPlayerInvestment and used for the SuccessTrade adjustment.
    /// </summary>
    bool _appUpdate;

    void Awake()
    {
		Application.targetFrameRate = 30;
		
        // Adds a skin only when it is not already present, so running Awake again keeps the entry
        // registered first and adds no duplicate.
        foreach (ApplicationSkin skin in Enum.GetValues(typeof(ApplicationSkin)))
        {
            if (!ApplicationDetails.Has(skin))
            {
                ApplicationDetails.Add(skin, ApplicationDetailsSettings[(int)skin]);
            }
        }
        ApplicationDetails.CurrentSkin = ApplicationSkin;

        // Found by object name, so the scene needs an object called ViewManager that carries that
        // component.
        ViewManager ViewManager = GameObject.Find("ViewManager").GetComponent<ViewManager>();

        ViewManager.InitLoadingScreen();

        // These two run synchronously before the callback chain, so the version key is already
        // migrated when RegisterCloudService checks it.
        RegisterSoundManager();
        UpdateConflictAppVersionString();
        // The nesting fixes the order cloud, then database, then user service, because the preload
        // started by RegisterUserService uses Database.Connection.
        RegisterCloudService(delegate ()
            {
                RegisterDatabase(delegate ()
                    {
                        RegisterUserService();
                    });
            });
    }

    /// <summary>
    /// A stored zalnolor_app_version means the app has run here before, so the cloud check is
    /// skipped and the chain continues at once. Otherwise the cloud service is initialised, and if
    /// a cloud copy holding the cloud_db file key exists, the player is asked through
    /// CloudActionPanelView whether to restore it.
    /// </summary>
    void RegisterCloudService(Action callback = null)
    {
        CloudService cloudSaveService = new CloudService();

        SC.RegisterSingleton(cloudSaveService);

        if (PlayerPrefs.HasKey("zalnolor_app_version"))
        {
            if (callback != null)
            {
                callback();
            }

            return;
        }

        cloudSaveService.Init(delegate (bool inited)
            {
                if (inited)
                {
                    cloudSaveService.GetDatabaseFromCloud(delegate (Melsatra.iCloudService.iCloudStoreData data)
                    {
                        if (data != null && data.HasFileKey("cloud_db"))
                        {
                            ViewManager viewManager = GameObject.Find("ViewManager").GetComponent<ViewManager>();

                            viewManager.CloudActionPanelView.Show();
                            viewManager.CloudActionPanelView.Init(true, delegate (bool restore)
                                {
                                    viewManager.CloudActionPanelView.Close(false);

                                    if (restore)
                                    {
                                        // Restoring reloads MainScene instead of calling callback,
                                        // so the database and user service are not registered in
                                        // this pass.
                                        cloudSaveService.RestoreDatabaseFromCloud(data);

                                        SceneManager.LoadScene("MainScene");
                                    }
                            else
                                    {
                                        if (callback != null)
                                        {
                                            callback();
                                        }
                                    }
                                });
                        }
                        else
                        {
                            if (callback != null)
                            {
                                callback();
                            }
                        }
                    });
                }
                else
                {
                    // When Init reports false, an upload is still made if last_cloud_save_date is
                    // stored, and the chain continues either way.
                    if (PlayerPrefs.HasKey("last_cloud_save_date"))
                    {
                        cloudSaveService.UploadDatabaseToCloud();
                    }

                    if (callback != null)
                    {
                        callback();
                    }
                }
            });
    }

    /// <summary>
    /// The callback is not called here but from the first Connected event, so the chain waits until
    /// the database has actually connected after Init.
    /// </summary>
    void RegisterDatabase(Action callback = null)
    {
        UnitOfWork unitOfWork = null;

        unitOfWork = new UnitOfWork();

        SC.RegisterSingleton<IUnitOfWork>(unitOfWork);

        Database = new EVLSQLiteDatabaseService();

		// Separates the first connection, which runs the upgrade and resumes the startup chain,
		// from later connections, which only rebind the connection.
		bool dbInited = false;

        Database.Connected += delegate (SQLite4Unity3d.SQLiteConnection connection)
        {
			IUnitOfWork uow = null;
			SC.TryResolve(out uow);
			
			if (!dbInited)
			{
				// upgrade
				UpdateConflictAppVersionString();
				
				// With no stored version, the default is the current version, so a fresh install
				// does not count as an update; a stored "1.2" against a current "1.3" sets
				// _appUpdate.
				string previousVersion = PlayerPrefs.GetString("zalnolor_app_version", ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion);
				Debug.Log("previous version: " + previousVersion + ", current version: " + ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion);
				
				if (previousVersion != ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion)
				{
					_appUpdate = true;
				}
				
				IList<int> versions = ApplicationDetails.GetApplicationVersion(previousVersion);
				
				// The new version is written only after Upgrade returns, so if Upgrade throws, the
				// next launch still sees the old version.
				Database.Upgrade(versions);
				
				PlayerPrefs.SetString("zalnolor_app_version", ZALNOLORApplicationDetails.CurrentDetails.ApplicationVersion);

				// The connection is published to the unit of work and to the static fields before
				// callback, so the next startup stage finds them already set.
				IDataAccessObjectExtensionMethods.UnitOfWork = uow;

				uow.Connection = connection;

				IDataAccessObjectExtensionMethods.Connection = connection;

				if (callback != null)
				{
					callback();
				}

				// Marked only after the callback, and later Connected events go to the rebind
				// branch.
				dbInited = true;
			}
			else
			{
				IDataAccessObjectExtensionMethods.UnitOfWork = uow;
				
				uow.Connection = connection;
				
				IDataAccessObjectExtensionMethods.Connection = connection;
			}
        };

        // Clears the static references and the unit of work's connection, so nothing is left
        // holding a disconnected connection.
        Database.Disconnected += delegate ()
        {
            IDataAccessObjectExtensionMethods.UnitOfWork = null;

            unitOfWork.Connection = null;

            IDataAccessObjectExtensionMethods.Connection = null;
        };
		
		Database.Init("user.gamedata", "app.gamedata");

        SC.RegisterSingleton(Database);
    }

    /// <summary>
    /// Copies a value stored under app_version into zalnolor_app_version only when the new key is
    /// absent, so RegisterCloudService does not treat an existing install as a first run.
    /// </summary>
    public void UpdateConflictAppVersionString()
    {
        if (PlayerPrefs.HasKey("app_version") && !PlayerPrefs.HasKey("zalnolor_app_version"))
        {
            PlayerPrefs.SetString("zalnolor_app_version", PlayerPrefs.GetString("app_version"));
        }
    }

    /// <summary>
    /// The init result is only logged, so startup continues whether or not Facebook initialises.
    /// </summary>
    void RegisterFacebookService()
    {
        IFacebookService iFacebookService = GameObject.Find("FacebookService").GetComponent<FacebookService>();
        ZALNOLORFacebookService zalnolorFacebookService = new ZALNOLORFacebookService();

        SC.RegisterSingleton(zalnolorFacebookService);

        zalnolorFacebookService.Init(iFacebookService, delegate(bool inited)
        {
            if (!inited)
            {
                Debug.Log("facebook can't init");
            }
            else
            {
                Debug.Log("facebook init");
            }
        });
    }

    /// <summary>
    /// Last step of the Awake chain; PreloadScene runs as a coroutine on this component.
    /// </summary>
    void RegisterUserService()
    {
        UserService = new UserService();

        SC.RegisterSingleton(UserService);

        StartCoroutine(PreloadScene());
    }

    public void RegisterStatisticsService()
    {
        StatisticsService statisticsService = new StatisticsService();

        SC.RegisterSingleton(statisticsService);

        statisticsService.Init();
    }

    /// <summary>
    /// Builds the ad config from the device id, the app version and the current IronSource zones.
    /// Zones are keyed by name, so a repeated name keeps the last ZoneID.
    /// </summary>
    public void RegisterAdService()
    {
        IronSourceService adService = FindObjectOfType<IronSourceService>();
        IAdsService iAdsService = adService;

        ClientIronSourceConfig config = new ClientIronSourceConfig();

        config.UserId = SystemInfo.deviceUniqueIdentifier;
        config.AppVersion = CurrentApplicationDetails.ApplicationVersion;

        config.IronSourceAppKey = ZALNOLORApplicationDetails.CurrentDetails.IronSourceInfo.AppId;

        foreach(var v in ZALNOLORApplicationDetails.CurrentDetails.IronSourceInfo.ZoneInfo)
        {
            config.ZoneIdDictionary[v.Name] = v.ZoneID;
        }
        
        iAdsService.Init(config);

        SC.RegisterSingleton<IAdsService>(iAdsService);
    }

    /// <summary>
    /// When both platform ids are empty, nothing is created and VungleService stays null, which
    /// QuitGame checks for.
    /// </summary>
    public void RegisterVungleService()
    {
        string androidAppId = ZALNOLORApplicationDetails.CurrentDetails.VungleInfo.AndroidAppId;
        string iOSAppId = ZALNOLORApplicationDetails.CurrentDetails.VungleInfo.IOSAppId;

        if (string.IsNullOrEmpty(androidAppId) && string.IsNullOrEmpty(iOSAppId))
        {
            Debug.Log("Empty Vungle app id");

            return;
        }

        VungleService = new VungleService();

        VungleService.Init();

        SC.RegisterSingleton(VungleService);
    }

    public void RegisterTapjoyService()
    {
        TapjoyService = new TapjoyService();

        TapjoyService.Init();

        SC.RegisterSingleton(TapjoyService);
    }

    /// <summary>
    /// Reads Database.Connection, so it runs only in the second half of PreloadScene, after the
    /// database has connected.
    /// </summary>
    public void RegisterServerMailService()
    {
        ServerMailService serverMailService = new ServerMailService();

        SC.RegisterSingleton(serverMailService);

        serverMailService.Init(this.Database.Connection);
    }

    public void RegisterServerEventService()
    {
        ServerEventService serverEventService = new ServerEventService();

        SC.RegisterSingleton(serverEventService);

        serverEventService.Init();
    }

    public void RegisterServerFreeIapService()
    {
        Melsatra.FreeIapService.FreeIapService service = new Melsatra.FreeIapService.FreeIapService();
        Melsatra.FreeIapService.IFreeIapService iService = service;

        SC.RegisterSingleton(iService);

        service.Init();
    }

    /// <summary>
    /// Passes UserService, so it must run after RegisterUserService.
    /// </summary>
    public void RegisterIAPService()
    {
        IAPService = new IAPService();

        SC.RegisterSingleton(IAPService);

        IAPService.Init(UserService);
    }

    public void RegisterNotificationService()
    {
        NotificationService notificationService = new NotificationService();

        SC.RegisterSingleton(notificationService);

        notificationService.Init(UserService, "YOUR_NOTIFICATION_APP_ID");
    }

    public void RegisterAppsFlyerService()
    {
        AppsFlyerService appsFlyerService = new AppsFlyerService();

        SC.RegisterSingleton(appsFlyerService);

        appsFlyerService.Init();
    }

    /// <summary>
    /// Registers a first group of services, waits for UserService.PreloadAsync, and runs the user
    /// init calls between BeginTransaction and Commit. Only after that does it register the
    /// services and managers that follow.
    /// </summary>
    IEnumerator PreloadScene()
    {
        RegisterStatisticsService();   
        RegisterFacebookService();

		Debug.Log("fuck you!");

        RegisterAdService();
        RegisterVungleService();
        RegisterTapjoyService();
        RegisterAppsFlyerService();
		RegisterServerFreeIapService();

        Debug.Log("start loading!");
        yield return StartCoroutine(UserService.PreloadAsync());
		
		// Every Init call up to Commit shares this one transaction; an exception before Commit
		// leaves it uncommitted.
		Database.Connection.BeginTransaction();
		
		_firstLaunch = UserService.CheckFirstLaunch();

        UserService.InitUserPlayerSkill();
        UserService.InitUserData();
        UserService.InitUserPlayer();
        UserService.InitUserAchievement();
        UserService.InitUserDecoration();
        UserService.InitUserDecorationSpot();
        UserService.UpdateHenchmanSkillAmount();
        UserService.InitUserHenchman();
        UserService.InitUserHenchmanSpot();
        UserService.InitUserMission();
        UserService.InitUserPlayerInvestment(_appUpdate);
        UserService.InitUserEvilLeader();
        UserService.InitUserAgent();
        UserService.InitUserMail();
        UserService.InitUserNewsRecord();
        UserService.InitUserSalesman();
        UserService.InitUserRecommendHenchman();
        UserService.InitUserBuff();
        UserService.InitUserQuest();
        UserService.InitUserQuestSlot();
        UserService.InitUserStoreProductBundle();
        UserService.InitUserTutorial();
        UserService.InitUserEvent();
        UserService.InitLanguage();

        UserService.UpdateCurrentEarnCoin();
        // For an updated install that has finished FinishDialog and still has zero SuccessTrade,
        // the count is raised, so 0 becomes 2 and 1 is left alone.
        if (_appUpdate && UserService.IsTutorialFinished("FinishDialog") && UserService.UserStats != null && UserService.UserStats.SuccessTrade == 0)
        {
            UserService.UserStats.SuccessTrade = 2;
        }
        
        Database.Connection.Commit();
        
        UserService.UpdateGlobalFlags();
        
        Debug.Log("complete loading!");

        // Presizes DOTween's pools for 300 tweeners and 80 sequences before the managers start
        // creating tweens.
        DOTween.SetTweensCapacity(300, 80);
        RegisterServerMailService();
        RegisterServerEventService();
        RegisterIAPService();
        RegisterNotificationService();
        // Each manager is found by object name; ViewManager comes last, and its registration can
        // start the first-launch tutorial.
        RegisterIsoSortingManager();
        RegisterUpdateManager();
        RegisterEffectManager();
        RegisterViewManager();
    }

    void RegisterUpdateManager()
    {
        UpdateManager updateManager = GameObject.Find("UpdateManager").GetComponent<UpdateManager>();

        SC.RegisterSingleton(updateManager);

        updateManager.Init(_firstLaunch);
    }

    void RegisterEffectManager()
    {
        EffectManager effectManager = GameObject.Find("EffectManager").GetComponent<EffectManager>();

        SC.RegisterSingleton(effectManager);

        effectManager.Init();
    }

    void RegisterViewManager()
    {
        ViewManager viewManager = GameObject.Find("ViewManager").GetComponent<ViewManager>();

        SC.RegisterSingleton(viewManager);
		
		viewManager.Init();
		
		// On a first launch the AskForNameDialog tutorial starts only once the view manager has
		// been initialised.
		if (_firstLaunch)
		{
			UserService.CheckStartTutorial("AskForNameDialog");
		}
    }

    void RegisterIsoSortingManager()
    {
        IsoSortingManager isoSortingManager = GameObject.Find("IsoSortingManager").GetComponent<IsoSortingManager>();

        SC.RegisterSingleton(isoSortingManager);

        isoSortingManager.Init();
    }
    
    void RegisterSoundManager()
    {
        SoundManager soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        SC.RegisterSingleton(soundManager);

        soundManager.Init();
    }

    void OnApplicationQuit()
    {
		QuitGame();
    }

    /// <summary>
    /// Returns early when startup never reached RegisterUserService; the optional ad and IAP
    /// services are null-checked before their delegates are cleared.
    /// </summary>
    public void QuitGame()
    {
        if (UserService == null)
        {
            return;
        }

        if (VungleService != null)
        {
            VungleService.ClearAllDelegate();
        }

        if (TapjoyService != null)
        {
            TapjoyService.ClearAllDelegate();
        }

        if (IAPService != null)
        {
            IAPService.ClearAllDelegate();
        }

        // Notifications are scheduled before the update manager and the database are shut down.
        SC.Resolve<NotificationService>().ScheduleLocalNotification();
        
        SC.Resolve<UpdateManager>().QuitGame();

        this.Database.Disconnect();
        // Clears the tweens and resets both DOTween's and Unity's time scales to 1, so nothing
        // stays slowed or paused.
        DOTween.Clear(true);
		DOTween.timeScale = 1f;
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Pauses time and shuts down services and the database, then calls GetFilePath for
    /// user.gamedata with true. It stops coroutines on the first MonoBehaviour of every GameObject,
    /// destroys those objects and reloads MainScene.
    /// </summary>
    public void ResetGame()
    {
        // Time.timeScale is global and outlives a scene load, so the previous value is put back at
        // the end.
        float originalTimeScale = Time.timeScale;

        Time.timeScale = 0f;

        if (TapjoyService != null)
        {
            TapjoyService.ClearAllDelegate();
        }

        if (IAPService != null)
        {
            IAPService.ClearAllDelegate();
        }

        SC.Resolve<UpdateManager>().QuitGame();

        this.Database.Disconnect();

        this.Database.GetFilePath("user.gamedata", true);

        GameObject[] allGameObjects = FindObjectsOfType(typeof(GameObject)) as GameObject[];

        foreach (GameObject gameObject in allGameObjects)
        {
            MonoBehaviour mono = gameObject.GetComponent<MonoBehaviour>();

            if (mono != null)
            {
                mono.StopAllCoroutines();
            }

            Destroy(gameObject);
        }

        DOTween.Clear(true);

        SceneManager.LoadScene("MainScene");

        Time.timeScale = originalTimeScale;
    }
}
