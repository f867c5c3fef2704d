/*
 * Drives the main game HUD. Init reads user state from UserService, subscribes a handler to each
 * watched property through PropertyWeakSubscription, and calls most handlers once so the widgets
 * match current values. The handlers toggle buttons and swap henchman sprites. They also run
 * DOTween animations for the evil-leader bar, its result banner and the scrolling news headline,
 * killing any earlier tween first. UpdateInfo, scheduled through UpdateManager, refreshes the
 * quest notice and buff text, while FixedUpdate redraws the coin count, handles Escape and spins
 * the bundle background. Tutorial progress gates the currency display, the quest button, the
 * blocking panel and the bundle button, and InitIAP attaches purchase callbacks that grant rewards
 * and reset the store's purchasing flag.
 */
using DG.Tweening;
using ZALNOLOR.Business;
using ZALNOLOR.Managers;
using ZALNOLOR.Services;
using Melsatra;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Views
{
	/// <summary>
	/// Derives from BaseView, whose AddDisposable receives every subscription handle created here
	/// and whose RefreshLanguage is extended at the end of the class.
	/// </summary>
	public class HUDView : BaseView
	{
		// 헤드라인 시작 X 오프셋
		float HEADLINE_OFFSET_X = 200;
		// 통화 텍스트 잠금
		bool _currencyTextLocked;
		// 퀘스트 존재 여부
		bool _hasCanStartQuest;
		// 배율 텍스트 Rect Transform
		RectTransform _buffTextRectTransform;
		// 묶음 상품 회전 배경 여부
		bool _bundleRotateBg = true;
		// 플레이어 비활성화
		bool _playerDisabled;
		// 액티브리더 트위너
		Tweener _evilLeaderTweener;
		// 뉴스 트위너
		Tweener _tweener;

		// HUD 텍스트
		public Text CoinText;
		/// <summary>
		/// The gem and intel labels are written only by their change handlers and
		/// UnlockCurrencyText, whereas CoinText is rewritten on every FixedUpdate step.
		/// </summary>
		public Text GemText;
		public Text IntelText;

		// 업적 보상 알림
		public GameObject AchievementNotice;

		// Headline
		public Text HeadlineText;

		// 튜토리얼 차단 패널
		public GameObject TopLeftBlock;

 		// Top-Left Container
		public GameObject TopLeftContainer;

 		// Top-Right Container
		public GameObject TopRightContainer;

		// 고용 버튼
		public Button HenchmanBuyButton;
		/// <summary>
		/// Filled by OnStartMissionChanged with the henchman at the start mission's spot; both
		/// images are shifted by -11.
		/// </summary>
		public Image HenchmanBuyHead;
		public Image HenchmanBuyBody;

 		// 전직 버튼
		public Button HenchmanSellButton;
		/// <summary>
		/// Filled by OnFinishMissionChanged from the finish mission's spot, with the same -11
		/// adjustment as the buy button.
		/// </summary>
		public Image HenchmanSellHead;
		public Image HenchmanSellBody;

 		// 장식품 추천 버튼
		public Button DecorationOfferButton;

 		// 직원 추천 버튼
		public Button RecommendHenchmanButton;
		/// <summary>
		/// Refreshed only while the recommendation's ActionType is "Active".
		/// </summary>
		public Image RecommendHenchmanHead;
		public Image RecommendHenchmanBody;

		// 우편 버튼
		public Button MailButton;
		public RectTransform MailIcon;

 		// 오프라인 코인 버튼
		public Button OfflineVaultButton;
		public RectTransform OfflineVaultIcon;

 		// 매입 제안 창 버튼
		public Button BundleButton;
		/// <summary>
		/// Set once in Init from the first bundle entry with a henchman id above zero, and shifted
		/// by -8 rather than the -11 the other portraits use.
		/// </summary>
		public Image BundleHenchmanHead;
		public Image BundleHenchmanBody;
		/// <summary>
		/// Spun in FixedUpdate while the bundle button is visible; after the first bundle click
		/// _bundleRotateBg stops the spin.
		/// </summary>
		public GameObject BundleRotateBg;
		public Text BundleRemainTimeText;

		// 퀘스트 제안 창 버튼
		public Button QuestButton;
		/// <summary>
		/// UpdateQuestNotice sets its enabled flag, which switches the shaking on or off together
		/// with the notice.
		/// </summary>
		public ShakeObject QuestIcon;
		public GameObject QuestNotice;

		// 배수
		public Text BuffText;

		// 성장 페어런트
		public GameObject EvilLeaderActiveContainer;
		/// <summary>
		/// Its fillAmount is the collected amount divided by the required amount. While the leader
		/// is active, its color loops between white and green.
		/// </summary>
		public Image EvilLeaderProgress;
		public Text EvilLeaderText;
		public Text EvilLeaderCoinText;

		// 완료 처리 페어런트
		public GameObject EvilLeaderCompleteContainer;
		/// <summary>
		/// Only one of these two texts is shown when the evil leader leaves, chosen by comparing
		/// Amount with RequireAmount.
		/// </summary>
		public Text SuccessText;
		public Text FailText;

		/// <summary>
		/// Assigned at the start of Init. FixedUpdate checks it for null, so the coin label is left
		/// alone until it is set.
		/// </summary>
		public UserData UserData { get; set; }
		/// <summary>
		/// The Amount of its current upgrade scales the AutoEarnCoin buff shown in UpdateInfo.
		/// </summary>
		public UserPlayerSkill BossTap { get; set; }
		public UserEvilLeader UserEvilLeader { get; set; }
		public UserMail UserMail { get; set; }
		public UserSalesman UserSalesman { get; set; }
		public UserRecommendHenchman UserRecommendHenchman { get; set; }
		public UserStoreProductBundle UserStoreProductBundle { get; set; }

		/// <summary>
		/// SubscribeTutorial looks these up by key. Their ActionType strings, "None" and
		/// "Finished", gate the currency text, the quest button and the blocking panel.
		/// </summary>
		public UserTutorial TutorialNewBaseDialog1 { get; set; }
		public UserTutorial TutorialQuestButton { get; set; }
		public UserTutorial TutorialFinishDialog { get; set; }

		// Init
		public void Init()
		{
			// Assigned before the Inited check, so the property is set even when Init returns
			// early. In that case nothing is subscribed and UpdateInfo is never scheduled.
			UserData = UserService.UserData;

			// 유저 데이터가 초기화되지 않았다면 그냥 반환한다.
			if (!UserData.Inited)
				return;

			// 튜토리얼
			SubscribeTutorial();

			// Utility
			BossTap = UserService.GetUserPlayerSkill(PlayerSkillId.BossTap);

			// 통화
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.UserGem, OnUserGemChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.UserIntel, OnUserIntelChanged));
			// Called right after subscribing so the labels show the current values without waiting
			// for a change.
			OnUserGemChanged();
			OnUserIntelChanged();
			// No initial call follows, so the greyed or enabled state of the top corners changes
			// only when the player's ActionType changes.
			AddDisposable(PropertyWeakSubscription.Subscribe<UserPlayer, string>(UserService.UserPlayer, () => UserService.UserPlayer.ActionType, OnUserPlayerActionTypeChanged));

			// 임무 구독
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, UserMission>(UserData, () => UserData.StartMission, OnStartMissionChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, UserMission>(UserData, () => UserData.FinishMission, OnFinishMissionChanged));
			// Both mission buttons are synced once here, so a mission that already exists shows
			// its button right away.
			OnStartMissionChanged();
			OnFinishMissionChanged();

			// 우편
			UserMail = UserService.UserMail;
			AddDisposable(PropertyWeakSubscription.Subscribe<UserMail, string>(UserMail, () => UserMail.ActionType, OnMailActionTypeChanged));
			OnMailActionTypeChanged();

			// 장식품 추천 관련
			UserSalesman = UserService.UserSalesman;
			AddDisposable(PropertyWeakSubscription.Subscribe<UserSalesman, string>(UserSalesman, () => UserSalesman.ActionType, OnSalesmanActionTypeChanged));
			OnSalesmanActionTypeChanged();

			// 직원 추천 관련
			UserRecommendHenchman = UserService.UserRecommendHenchman;
			AddDisposable(PropertyWeakSubscription.Subscribe<UserRecommendHenchman, string>(UserRecommendHenchman, () => UserRecommendHenchman.ActionType, OnRecommendHenchmanActionTypeChanged));
			OnRecommendHenchmanActionTypeChanged();

			// 오프라인 코인
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, long>(UserData, () => UserData.OfflineVaultCoin, OnOfflineVaultCoinChanged));
			OnOfflineVaultCoinChanged();

			// 액티브 리더
			UserEvilLeader = UserService.UserEvilLeader;
			// The three evil-leader handlers get no initial call here.
			// OnEvilLeaderActionTypeChanged calls the other two itself after it switches
			// containers.
			AddDisposable(PropertyWeakSubscription.Subscribe<UserEvilLeader, string>(UserEvilLeader, () => UserEvilLeader.ActionType, OnEvilLeaderActionTypeChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserEvilLeader, int>(UserEvilLeader, () => UserEvilLeader.ActionRemainTime, OnEvilLeaderActionRemainTimeChanged));
			AddDisposable(PropertyWeakSubscription.Subscribe<UserEvilLeader, long>(UserEvilLeader, () => UserEvilLeader.Amount, OnEvilLeaderAmountChanged));

			// 업적
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, bool>(UserData, () => UserData.HasAchievementReward, OnHasAchievementRewardChanged));
			OnHasAchievementRewardChanged();

			// 뉴스 
			AddDisposable(PropertyWeakSubscription.Subscribe<UserData, UserNewsRecord>(UserData, () => UserData.CurrentNewsRecord, OnCurrentNewsRecordChanged));
			// Game-start news is assigned here only when the first base tutorial has left "None".
			// Otherwise UnlockCurrencyText assigns it when the currency text is unlocked.
			if (TutorialNewBaseDialog1.ActionType != "None")
				UserService.AssignGameStartNews();

			// Rect Transform
			_buffTextRectTransform = BuffText.GetComponent<RectTransform> ();

			// 빌링
			UserStoreProductBundle = UserService.GetAvailableUserStoreProductBundle();
			// A null bundle leaves the bundle button hidden, because UpdateTutorialBlock requires
			// a non-null bundle with time left.
			if (UserStoreProductBundle != null)
			{
				// Only the first entry with a positive HenchmanId supplies the portrait. A bundle
				// without such an entry keeps the button's existing sprites.
				StoreProductBundle storeProductBundle = UserService.GetStoreProductBundleList(UserStoreProductBundle.StoreProductId).FirstOrDefault(x => x.HenchmanId > 0);
				if (storeProductBundle != null)
				{
					UserHenchman uh = UserService.GetUserHenchman(storeProductBundle.HenchmanId);
					BundleHenchmanHead.sprite = ViewManager.GetHeadSprite(uh.Henchman);
					BundleHenchmanBody.sprite = ViewManager.GetBodySprite(uh.Henchman);
					CommonUIFunction.AdjustCharacterHead(BundleHenchmanHead, -8);
					CommonUIFunction.AdjustCharacterBody(BundleHenchmanBody, -8);
				}
				// Subscribed only inside this branch, so OnStoreProductBundleRemainTimeChanged is
				// only ever wired to a non-null bundle.
				AddDisposable(PropertyWeakSubscription.Subscribe<UserStoreProductBundle, int>(UserStoreProductBundle, () => UserStoreProductBundle.RemainTime, OnStoreProductBundleRemainTimeChanged));
				OnStoreProductBundleRemainTimeChanged();
			}

			// 튜토리얼 오버레이 패널
			UpdateTutorialBlock();

			// 외부 툴 초기화
			InitSDK();

			// 구매 처리 초기화
			InitIAP();

			// 확인용 코드
			Debug.Log("unique identifier: " + SystemInfo.deviceUniqueIdentifier);

			// 다시 갱신 처리
			UpdateManager.AddUpdateJob(
				gameObject,
				new UpdateManager.Job(
					UpdateInfo
				)
			);
			// Run once directly so the quest notice and buff text are filled without waiting for
			// the first scheduled job.
			UpdateInfo();
		}

		// 다시 갱신
		public void UpdateInfo()
		{
			// 퀘스트 존재 여부를 구한다.
			_hasCanStartQuest = UserService.HasCanStartQuest ();

			// 퀘스트 알림 갱신
			UpdateQuestNotice ();

			// 기능 텍스트
			string buffText = string.Empty;
			// 시간이 남아있지 않은 기능은 생략
			foreach (UserBuff userBuff in
				from x in UserService.UserBuffList
				where x.RemainTime > 0
				select x)
			{
				// Only two buff types produce text. A buff of any other type with time left adds
				// nothing.
				switch (userBuff.BuffType)
				{
					case "MajorTrade":
						// Amount is a fraction shown as a percent: for example, 0.5 × 100 gives
						// "50", which is passed to the format string along with the remaining
						// seconds.
						buffText += string.Format (UserService.GetUIText ("MajorTradeText"), (userBuff.Amount * 100f).ToString(), userBuff.RemainTime.ToString());
						break;
					case "AutoEarnCoin":
						// The displayed coins equal the buff Amount times the BossTap upgrade
						// Amount, truncated to long. For example, 3 × 120 = 360, which is then
						// shortened for display.
						buffText += string.Format (UserService.GetUIText ("AutoEarnCoinText"), Converters.ShortenNumberText((long)(userBuff.Amount * BossTap.CurrentPlayerSkillUpgrade.Amount)), userBuff.RemainTime.ToString());
						break;
				}
			}
			// Entries are concatenated with nothing between them. With no buff that has time left,
			// the label is cleared.
			BuffText.text = buffText;
		}

		// 기능 텍스트 위치를 갱신한다.
		public void UpdateBuffTextPosition(bool togglePanelUp)
		{
			// This stays null until Init caches it, so a call made earlier changes nothing.
			if (_buffTextRectTransform != null)
			{
				// Only the lower anchor moves: 0.43 of the parent's height with the toggle panel
				// up, 0.18 with it down. Zeroing offsetMin.y then pins the bottom edge to that
				// anchor.
				_buffTextRectTransform.anchorMin = new Vector2(.5f, togglePanelUp ? .43f : .18f);
				_buffTextRectTransform.offsetMin = new Vector2(_buffTextRectTransform.offsetMin.x, 0f);
			}
		}

		// 튜토리얼
		public void SubscribeTutorial()
		{
			// 튜토리얼 팝업 갱신시 통화 잠금 처리
			TutorialNewBaseDialog1 = UserService.GetUserTutorial("NewBaseDialog1");
			// The currency stays locked while this tutorial is still "None". FixedUpdate then
			// shows a fixed "1T" and the gem and intel labels stay blank until UnlockCurrencyText
			// runs.
			_currencyTextLocked = TutorialNewBaseDialog1.ActionType == "None";

			// 퀘스트 관련
			TutorialQuestButton = UserService.GetUserTutorial("QuestButton");
			// A subscription is made only while the quest tutorial is "None". Once it has left
			// that state, the single call below is the only update the button gets.
			if (TutorialQuestButton.ActionType == "None")
				AddDisposable(PropertyWeakSubscription.Subscribe<UserTutorial, string>(TutorialQuestButton, () => TutorialQuestButton.ActionType, UpdateQuestButton));
			UpdateQuestButton();

			// 튜토리얼 차단 패널
			TutorialFinishDialog = UserService.GetUserTutorial("FinishDialog");
			// Same pattern: if the tutorial is already "Finished", no subscription is made and
			// only Init's call to UpdateTutorialBlock applies.
			if (TutorialFinishDialog.ActionType != "Finished")
				AddDisposable(PropertyWeakSubscription.Subscribe<UserTutorial, string>(TutorialFinishDialog, () => TutorialFinishDialog.ActionType, UpdateTutorialBlock));
		}

		// 퀘스트 버튼 갱신
		public void UpdateQuestButton()
		{
			QuestButton.gameObject.SetActive(TutorialQuestButton.ActionType != "None");
		}

		/// <summary>
		/// Shows the blocking panel until the finish tutorial is "Finished". It shows the bundle
		/// button only after that, and only while a bundle exists with RemainTime above zero. The
		/// spinning background follows the button.
		/// </summary>
		public void UpdateTutorialBlock()
		{
			TopLeftBlock.SetActive(TutorialFinishDialog.ActionType != "Finished");

			// 묶음 상품 구매 버튼 활성화 여부 처리
			BundleButton.gameObject.SetActive(UserStoreProductBundle != null &&
					UserStoreProductBundle.RemainTime > 0 &&
					TutorialFinishDialog.ActionType == "Finished");
			// 묶음 상품 회전 배경 활성화 여부 처리
			BundleRotateBg.gameObject.SetActive(BundleButton.gameObject.activeSelf);
		}

		// 갱신
		public void FixedUpdate()
		{
			// 통화 텍스트 갱신
			if (_currencyTextLocked)
				CoinText.text = "1T";
			else if (UserData != null)
				CoinText.text = Converters.FloorNumberText(UserData.UserCoin);

			// 나가는 처리
			if (Input.GetKeyDown(KeyCode.Escape))
            {
				// Show runs before Init here, and every panel opened from the HUD keeps that same
				// order.
				ViewManager.QuitGamePanelView.Show();
				ViewManager.QuitGamePanelView.Init();
			}

			// 매입 제안 창 회전 처리
			if (BundleButton.gameObject.activeSelf && _bundleRotateBg)
				BundleRotateBg.transform.localEulerAngles = new Vector3(0, 0, BundleRotateBg.transform.localEulerAngles.z - 0.5f);
		}

		// 보석 텍스트 갱신
		public void OnUserGemChanged()
		{
			// While locked, the gem label is blanked instead of showing the number.
			if (_currencyTextLocked)
				GemText.text = string.Empty;
			else
				GemText.text = Converters.FloorNumberText(UserData.UserGem);
		}

		// 인텔 텍스트 갱신
		public void OnUserIntelChanged()
		{
			if (_currencyTextLocked)
				IntelText.text = string.Empty;
			else
				IntelText.text = Converters.FloorNumberText(UserData.UserIntel);
		}

		// 통화 텍스트 잠금 해제 처리
		public void UnlockCurrencyText()
		{
			// Clearing the flag lets the handlers show real values. FixedUpdate will still
			// overwrite the coin label with FloorNumberText on its next step.
			_currencyTextLocked = false;
			CoinText.text = Converters.ShortenNumberText(UserService.UserData.UserCoin);
			GemText.text = Converters.ShortenNumberText(UserService.UserData.UserGem);
			IntelText.text = Converters.ShortenNumberText(UserService.UserData.UserIntel);
			// Pairs with the branch in Init that skips game-start news while the first base
			// tutorial is "None".
			UserService.AssignGameStartNews();
		}

		// UserPlayer.ActionType이 Changed
		public void OnUserPlayerActionTypeChanged()
		{
			UpdatePlayerDisabled();
		}

		// 플레이어 활성화/비활성화 갱신
		public void UpdatePlayerDisabled()
		{
			// 플레이어 비활성화 처리
			if (!_playerDisabled && UserService.UserPlayer.ActionType != "Idle")
			{
				// _playerDisabled makes each transition run only once, so repeated non-Idle
				// changes do not walk the hierarchy again.
				_playerDisabled = true;

				// 현황판 버튼 비활성화
				foreach (Button btn in TopLeftContainer.GetComponentsInChildren<Button>(true))
					btn.enabled = false;
				// GetComponentsInChildren(true) also returns inactive children, so buttons inside
				// hidden sub-panels are disabled and greyed as well.
				foreach (Image img in TopLeftContainer.GetComponentsInChildren<Image>(true))
					img.canvasRenderer.SetColor(Color.grey);

				// 우측 상단 버튼 비활성화
				foreach (Button btn in TopRightContainer.GetComponentsInChildren<Button>(true))
					btn.enabled = false;
				foreach (Image img in TopRightContainer.GetComponentsInChildren<Image>(true))
					img.canvasRenderer.SetColor(Color.grey);

				// Close Notice Button Panel
				ViewManager.CloseNoticeButtonPanel();
			}
			// 플레이어 활성화 처리
			if (_playerDisabled && UserService.UserPlayer.ActionType == "Idle")
			{
				// Every button is re-enabled and every image is tinted white, whatever state each
				// one had before it was greyed.
				_playerDisabled = false;

				// 현황판 버튼 활성화
				foreach (Button btn in TopLeftContainer.GetComponentsInChildren<Button>(true))
					btn.enabled = true;
				foreach (Image img in TopLeftContainer.GetComponentsInChildren<Image>(true))
					img.canvasRenderer.SetColor(Color.white);

				// 우측 상단 버튼 활성화
				foreach (Button btn in TopRightContainer.GetComponentsInChildren<Button>(true))
					btn.enabled = true;
				foreach (Image img in TopRightContainer.GetComponentsInChildren<Image>(true))
					img.canvasRenderer.SetColor(Color.white);
			}
		}

		// UserData.StartMission이 Changed
		public void OnStartMissionChanged()
		{
			// A non-null start mission shows the buy button with that mission's henchman; a null
			// mission hides it.
			if (UserData.StartMission != null)
			{
				HenchmanBuyButton.gameObject.SetActive(true);
				// The result is dereferenced without a check, so the mission's spot is expected to
				// hold a henchman.
				UserHenchman uh = UserService.GetUserHenchmanBySpot(UserData.StartMission.Spot);
				HenchmanBuyHead.sprite = ViewManager.GetHeadSprite(uh.Henchman);
				HenchmanBuyBody.sprite = ViewManager.GetBodySprite(uh.Henchman);
				CommonUIFunction.AdjustCharacterHead(HenchmanBuyHead, -11);
				CommonUIFunction.AdjustCharacterBody(HenchmanBuyBody, -11);
			}
			else HenchmanBuyButton.gameObject.SetActive(false);
		}

		// UserData.FinishMission이 Changed
		public void OnFinishMissionChanged()
		{
			if (UserData.FinishMission != null)
			{
				HenchmanSellButton.gameObject.SetActive(true);
				UserHenchman uh = UserService.GetUserHenchmanBySpot(UserData.FinishMission.Spot);
				HenchmanSellHead.sprite = ViewManager.GetHeadSprite(uh.Henchman);
				HenchmanSellBody.sprite = ViewManager.GetBodySprite(uh.Henchman);
				CommonUIFunction.AdjustCharacterHead(HenchmanSellHead, -11);
				CommonUIFunction.AdjustCharacterBody(HenchmanSellBody, -11);
			}
			else HenchmanSellButton.gameObject.SetActive(false);
		}

		// UserSalesman.ActionType이 Changed
		public void OnSalesmanActionTypeChanged()
		{
            DecorationOfferButton.gameObject.SetActive(UserSalesman.ActionType == "Active");
		}

		// UserRecommendHenchman.ActionType이 Changed
		public void OnRecommendHenchmanActionTypeChanged()
		{
			// When the recommendation is not "Active", the button is only hidden and its sprites
			// are kept.
			RecommendHenchmanButton.gameObject.SetActive(UserRecommendHenchman.ActionType == "Active");
			if (UserRecommendHenchman.ActionType == "Active")
			{
				RecommendHenchmanHead.sprite = ViewManager.GetHeadSprite(UserRecommendHenchman.Henchman);
				RecommendHenchmanBody.sprite = ViewManager.GetBodySprite(UserRecommendHenchman.Henchman);
				CommonUIFunction.AdjustCharacterHead(RecommendHenchmanHead, -11);
				CommonUIFunction.AdjustCharacterBody(RecommendHenchmanBody, -11);
			}
		}

		// UserMail.ActionType이 Changed
		public void OnMailActionTypeChanged()
		{
			// 새 메일이 왔다면 파티클 효과 표시
			if (UserMail.ActionType == "Present")
			{
				// 효과
				EffectManager.PopMailEffect(ViewManager.CharacterListView.PlayerSpot.transform.position, null);

				// 편집 기록
				TapjoyService.TrackEvent("mail_show");
				// Each new mail logs a general show event and then one specific event: coin, video
				// gem when WatchAds is set, or plain gem. Any other mail type logs only the
				// general event.
				switch (UserMail.Mail.MailType)
				{
					case "CoinDrop":
						TapjoyService.TrackEvent("mail_coin_show");
						break;
					case "GemDrop":
						if (UserMail.Mail.WatchAds)
							TapjoyService.TrackEvent("mail_videogem_show");
						else
							TapjoyService.TrackEvent("mail_gem_show");
						break;
				}
			}
			// 메일 버튼 활성 상태 일치 처리
			MailButton.gameObject.SetActive(UserMail.ActionType == "Present");
		}

		// UserData.OfflineVaultCoin이 Changed
		public void OnOfflineVaultCoinChanged()
		{
			// The button appears only while a positive offline coin balance is waiting; zero hides
			// it.
			OfflineVaultButton.gameObject.SetActive(UserData.OfflineVaultCoin > 0);
		}

		// UserEvilLeader.ActionType 액션 유형이 변경됨
		public void OnEvilLeaderActionTypeChanged()
		{
			// 기존 애니메이션 해제 처리
			if (_evilLeaderTweener != null)
			{
				// Kill(false) stops the looping color tween without jumping to its end value, so
				// each ActionType change starts with no tween running.
				_evilLeaderTweener.Kill (false);
				_evilLeaderTweener = null;
			}

			// ActionType chooses the layout. "Active" shows the progress container, "Leave" shows
			// the result banner and "LeaveTransition" fades that banner out. Any other value hides
			// both and empties the bar.
			switch (UserEvilLeader.ActionType)
			{
				// 활성화
				case "Active":
					EvilLeaderActiveContainer.SetActive (true);
					// Resetting the alpha undoes the 0.01 fade that an earlier "Leave" left on the
					// container.
					EvilLeaderActiveContainer.GetComponent<CanvasGroup> ().alpha = 1f;
					EvilLeaderProgress.color = Color.white;
					// Loops a linear half-second fade from white to green and back, forever, until
					// the next ActionType change kills it.
					_evilLeaderTweener = EvilLeaderProgress.DOColor(Color.green, 1 / 2f).SetLoops(-1, LoopType.Yoyo).SetEase (Ease.Linear);
					EvilLeaderCoinText.text = UserService.GetUIText ("HUDText1") + " " + Converters.ShortenNumberText (UserEvilLeader.RequireAmount) + "!";
				break;
				// 성장 처리 이탈 처리
				case "Leave":
					// 성장 작업 진행 중 성장하기 버튼 튜토리얼 완료
					UserService.CheckFinishTutorial("EvilLeaderHint");
					// 팝업을 닫는 즉시 완료 처리 팝업을 표시한다.
					EvilLeaderActiveContainer.GetComponent<CanvasGroup> ().DOFade (0.01f, 0.2f).OnComplete (() =>
					{
                        // Deactivation waits for the 0.2 s fade to 0.01 alpha. The result
                        // container, by contrast, is turned on at once below.
                        EvilLeaderActiveContainer.SetActive(false);
                    });
					EvilLeaderCompleteContainer.SetActive (true);
					EvilLeaderCompleteContainer.GetComponent<CanvasGroup> ().alpha = 1f;

					// 배경음악 정지
					SoundManager.StopMusic();

					// 수락하지 못함
					if (UserEvilLeader.Amount < UserEvilLeader.RequireAmount)
					{
						// 실패 효과음
						SoundManager.Play("sfx_evil_leader_fail");

						// 실패 표시
						SuccessText.gameObject.SetActive (false);
						FailText.gameObject.SetActive (true);
						// The fail text starts 40 units above its anchor. After a 0.1 s wait it
						// drops to zero over 0.6 s with an elastic ease.
						RectTransform rt = FailText.GetComponent<RectTransform> ();
						rt.anchoredPosition = new Vector2 (0, 40);

						// 실패
						Sequence sequence = DOTween.Sequence ();
						sequence.AppendInterval (0.1f);
						sequence.Append (rt.DOAnchorPos(Vector2.zero, 0.6f, false).SetEase (Ease.OutElastic, 5f));
						sequence.Play ();

						// 편집 기록
						TapjoyService.TrackEvent("evilleader_fail");
					}
					// 수락됨
					else
					{
						// 성공 효과음
						SoundManager.Play("sfx_evil_leader_success");

						// 성공 표시
						SuccessText.gameObject.SetActive (true);
						FailText.gameObject.SetActive (false);
						// The success text starts at a tenth of its size. After 0.1 s it grows to
						// 0.8 and then to 1, each step taking 0.3 s with an OutBack ease.
						SuccessText.transform.localScale = Vector3.one * 0.1f;

						// 성공
						Sequence sequence = DOTween.Sequence ();
						sequence.AppendInterval (0.1f);
						sequence.Append (SuccessText.transform.DOScale (0.8f, 0.3f).SetEase (Ease.OutBack, 10f));
						sequence.Append (SuccessText.transform.DOScale (1f, 0.3f).SetEase (Ease.OutBack, 5f));
						sequence.Play ();

						// 편집 기록
						TapjoyService.TrackEvent("evilleader_success");
					}
				break;
				case "LeaveTransition":
					// Only the result container is faded and hidden here; the active container was
					// already hidden by the "Leave" fade.
					EvilLeaderCompleteContainer.GetComponent<CanvasGroup> ().DOFade (0.01f, 0.2f).OnComplete (() =>
					{
                        EvilLeaderCompleteContainer.SetActive(false);
                    });
				break;
				default:
					EvilLeaderActiveContainer.SetActive (false);
					EvilLeaderCompleteContainer.SetActive (false);
					EvilLeaderProgress.fillAmount = 0f;
				break;
			}

			// Called after every branch so the timer text and bar match the new state. The timer
			// text is skipped when the active container is hidden.
			OnEvilLeaderActionRemainTimeChanged ();
			OnEvilLeaderAmountChanged ();
		}

		// UserEvilLeader.ActionRemainTime 액션 잔여 시간이 변경됨
		public void OnEvilLeaderActionRemainTimeChanged()
		{
			// Writes only while the active container is active. During the 0.2 s "Leave" fade it
			// is still active, so the text can update then.
			if (EvilLeaderActiveContainer.activeSelf)
				EvilLeaderText.text = "<color=white>" + UserService.GetUIText("HUDText2") + "</color> " + UserEvilLeader.ActionRemainTime + "s";
		}

		// UserEvilLeader.Amount 수치 량이 변경됨
		public void OnEvilLeaderAmountChanged()
		{
			// The cast to float avoids integer division: for example, 250 of 1000 gives 0.25
			// instead of 0. Unity clamps Image.fillAmount to the 0..1 range.
			EvilLeaderProgress.fillAmount = (float)UserEvilLeader.Amount / UserEvilLeader.RequireAmount;
		}

		// UserStoreProductBundle.RemainTime 남은 시간이 변경됨
		public void OnStoreProductBundleRemainTimeChanged()
		{
			// The remaining seconds are formatted by UnitTimerText with the arguments true and 2.
			// At exactly zero, the button and its spinning background are hidden.
			BundleRemainTimeText.text = Converters.UnitTimerText(UserStoreProductBundle.RemainTime, true, 2);
			// 시간 만료
			if (UserStoreProductBundle.RemainTime == 0)
			{
				BundleButton.gameObject.SetActive(false);
				BundleRotateBg.gameObject.SetActive(false);
			}
		}

		// 퀘스트 알림 갱신
		void UpdateQuestNotice()
		{
			// 표시 내용 체크
			bool show = UserService.UserPlayer.QuestReturnHenchmanId > 0 || _hasCanStartQuest;

			// 퀘스트 아이콘 진동 여부
			QuestIcon.enabled = show;

			// 퀘스트 알림 갱신
			if (QuestNotice.activeSelf != show)
				QuestNotice.SetActive (show);
		}

		// UserData.HasAchievementReward이 Changed
		public void OnHasAchievementRewardChanged()
		{
			// The notice mirrors the reward flag directly, so it is shown exactly while a reward
			// is waiting.
			AchievementNotice.SetActive(UserData.HasAchievementReward);
		}

		// UserData.CurrentNewsRecord이 Changed
		public void OnCurrentNewsRecordChanged()
		{
			// A null record leaves the current headline and its tween untouched.
			if (UserData.CurrentNewsRecord != null)
			{
				// 기존 트윈 해제 처리
				if (_tweener != null)
				{
					// Killing the running scroll without completing it keeps its OnComplete from
					// firing, so it cannot clear the record that just arrived.
					_tweener.Kill(false);
					_tweener = null;
				}

				// 뉴스 텍스트 획득
				string newsText = UserService.GetNewsText(UserData.CurrentNewsRecord.News); 
				// 현재 뉴스 기록 초기화
				if (newsText == string.Empty)
				{
					// An empty text is never shown. The record is cleared at once, and
					// AssignCurrentNewsRecord is not called here, unlike in the tween's
					// completion.
					UserService.ClearCurrentNewsRecord();
					return;
				}
				// Each placeholder is replaced only when its entity is found, so a missing
				// henchman, decoration or investment leaves its tag in the text.
				newsText = newsText.Replace("[PLAYER_NAME]", UserService.UserPlayer.PlayerName);
				Henchman henchman = UserService.GetHenchman(UserData.CurrentNewsRecord.HenchmanId);
				if (henchman != null)
					newsText = newsText.Replace("[TRADER_NAME]", henchman.Name);
				Decoration decoration = UserService.GetDecoration(UserData.CurrentNewsRecord.DecorationId);
				if (decoration != null)
					newsText = newsText.Replace("[DECORATION_NAME]", decoration.Name);
				PlayerInvestment playerInvestmentIntel = UserService.GetPlayerInvestment(UserData.CurrentNewsRecord.InvestmentId);
				if (playerInvestmentIntel != null)
					newsText = newsText.Replace("[INVESTMENT_NAME]", playerInvestmentIntel.InvestmentName);
				// The amount tag is always replaced, even when no investment was found.
				newsText = newsText.Replace("[INVESTMENT_AMOUNT]", UserData.CurrentNewsRecord.InvestmentAmount.ToString());

				// 투자 종목 색상 분류
				if (playerInvestmentIntel == null || UserData.CurrentNewsRecord.News.PriceChangeFactor == 0)
					newsText = "<color=#35ddff>" + newsText + "</color>";
				else if (UserData.CurrentNewsRecord.News.PriceChangeFactor < 0)
					newsText = "<color=#f63f2b>" + newsText + "</color>";
				
				// Neutral news (no investment, or a zero price factor) and falling prices each get
				// their own color tag. Rising prices keep the label's default color.
				HeadlineText.text = newsText;

				// 강제 갱신
				Canvas.ForceUpdateCanvases();
				// ForceUpdateCanvases above makes the width reflect the new text before the
				// headline is placed 200 units right. The tween then moves it left to minus its
				// width at 20 units per second: a 600-wide line takes (600 + 200) / 20 = 40 s,
				// then clears the record and requests the next one.
				HeadlineText.rectTransform.anchoredPosition = new Vector2(HEADLINE_OFFSET_X, -1);

				// 트윈 생성
				_tweener = DOTween.To(() => HeadlineText.rectTransform.anchoredPosition, x => HeadlineText.rectTransform.anchoredPosition = x, new Vector2(-HeadlineText.rectTransform.GetWidth(), -1), (HeadlineText.rectTransform.GetWidth() + HEADLINE_OFFSET_X) / 20f).SetEase(Ease.Linear).OnComplete(
					() => {
						// 현재 뉴스 기록 초기화
						UserService.ClearCurrentNewsRecord();

						// 뉴스 기록 체크
						UserService.AssignCurrentNewsRecord();
					}
				);
			}
		}

		// 버튼 클릭: 우편
		public void OnServerMailButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			ViewManager.ServerMailMenuPanelView.Show ();
			ViewManager.ServerMailMenuPanelView.Init ();
		}

		// 버튼 클릭: 설정
		public void OnSettingButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			ViewManager.SettingPanelView.Show ();
			ViewManager.SettingPanelView.Init ();
		}

		// 버튼 클릭: 업적
		public void OnAchievementButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			ViewManager.AchievementMenuPanelView.Show();
			ViewManager.AchievementMenuPanelView.Init ();
		}

		// 버튼 클릭: 뉴스
		public void OnNewsButtonClick()
		{
			// 영어일 때만 뉴스 표시
			if(UserService.CurrentLanguage == "EN")
			{
				// Any tap in English plays the sound, but the panel opens only after the finish
				// tutorial. In other languages a tap does nothing.
				SoundManager.PlayButtonGeneral();

				// 완료 처리시 뉴스 팝업 가능
				if (UserService.IsTutorialFinished("FinishDialog"))
				{
					ViewManager.NewsMenuPanelView.Show();
					ViewManager.NewsMenuPanelView.Init();
				}
			}
		}

		// 버튼 클릭: 포기
		public void OnGiveUpButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			UserService.GiveUpEvilLeader ();
		}

		// 버튼 클릭: 직원 초빙
		public void OnHenchmanBuyRecommendButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			ViewManager.MissionPanelView.Show ();
			// Passes the current start mission; the button is only visible while that mission is
			// non-null.
			ViewManager.MissionPanelView.Init (UserData.StartMission);
		}

		// 버튼 클릭: 직원 해고
		public void OnHenchmanSellRecommendButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			ViewManager.MissionPanelView.Show ();
			ViewManager.MissionPanelView.Init (UserData.FinishMission);
		}

		// 버튼 클릭: 장식품 판촉
		public void OnDecorationOfferButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			ViewManager.SalesmanPanelView.Show ();
			ViewManager.SalesmanPanelView.Init (UserSalesman.Decoration);
		}

		// 버튼 클릭: 직원 추천
		public void OnRecommendHenchmanButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			ViewManager.RecommendHenchmanPanelView.Show ();
			ViewManager.RecommendHenchmanPanelView.Init (UserRecommendHenchman.Henchman);
		}

		// 버튼 클릭: 메일
		public void OnMailButtonClick()
		{
			SoundManager.PlayButtonGeneral();

			// 배달 중이다
			if (UserMail.ActionType == "Present")
			{
				// A tap counts only while the mail is "Present"; otherwise only the button sound
				// plays. The tracking mirrors OnMailActionTypeChanged but logs tap events instead
				// of show events.
				ViewManager.MailRewardPanelView.Show ();
				ViewManager.MailRewardPanelView.Init ();

				// 편집 기록
				switch (UserMail.Mail.MailType)
				{
					case "CoinDrop":
						TapjoyService.TrackEvent("mail_coin_tapicon");
					break;
					case "GemDrop":
						if (UserMail.Mail.WatchAds)
							TapjoyService.TrackEvent("mail_videogem_tapicon");
						else
							TapjoyService.TrackEvent("mail_gem_tapicon");
					break;
				}
			}
		}

		// 버튼 클릭: 아이템 코인
		public void OnOfflineVaultButtonClick()
		{
			// 오프라인 코인이 무엇인지 확인 UI
			ViewManager.EarnCurrencyPanelView.Show ();
			// The panel receives the balance before CollectOfflineVaultCoin runs, so it shows the
			// amount being collected.
			ViewManager.EarnCurrencyPanelView.Init ("Coin", UserData.OfflineVaultCoin, EarnType.OfflineVault, null);

			// 오프라인 보관 코인 수령 처리
			UserService.CollectOfflineVaultCoin();

			// 화폐 레이어 코루틴 동작을 위한 배출 효과 표시
			EffectManager.MassiveCoinEffect(null);
		}

		// 버튼 클릭: 월급 날이다! (시작 상품) 사면 이펙트!
		public void OnBundleButtonClick()
		{
			// This view never sets _bundleRotateBg back to true, so the first click stops the spin
			// for the rest of its life.
			ViewManager.StoreProductBundlePanelView.Show ();
			ViewManager.StoreProductBundlePanelView.Init (UserStoreProductBundle);
			// 문 열기 표시하면 표시 그만해
			BundleRotateBg.gameObject.SetActive (false);
			_bundleRotateBg = false;
		}

		// 버튼 클릭: 퀘스트
		public void OnQuestButtonClick()
		{
			ViewManager.QuestPanelView.Show ();
			ViewManager.QuestPanelView.Init ();
		}
		// 외부 레퍼 초기화
		public void InitSDK()
		{
		}

		// IAP
		public void InitIAP()
		{
			// 구매 서비스 확인
			IAPService iapService = null;
			// If no IAPService is registered, no purchase callbacks are attached.
			SC.TryResolve<IAPService>(out iapService);
			if (iapService != null)
			{
				// 구매 행동 추가
				iapService.AddPurchaseSuccessAction((string productId, string transactionId, string receipt) => {
					// The callback receives the store's product id and maps it to game product
					// data. Every branch below reads this result without a null check.
					StoreProduct storeProduct = UserService.GetStoreProductByProductId(productId);

					// 애널리틱스 구매 표기
					if (!ZALNOLORApplicationDetails.CurrentDetails.EnableCheat)
					{
						// The purchase is logged with its sku and price only when cheats are
						// disabled in the application details.
						var par = new Dictionary<string, object>();
						par["sku"] = storeProduct.Sku;
						par["price"] = storeProduct.PurchaseCost;
						FacebookService.LogPurchase(storeProduct.PurchaseCost, par);
					}
					// 시작 상품
					if (storeProduct.ProductType == "Bundle")
					{
						// Bundle branch: close the bundle panel, grant and animate the contents,
						// clear IsPurchasing, then count one starter pack.
						ViewManager.StoreProductBundlePanelView.Close(true);
						EarnStoreProductBundleAnimation(storeProduct.StoreProductId);
						ViewManager.StorePanelView.IsPurchasing = false;

						// 직원 초빙권 구매 수량 처리
						UserService.UpdateStatsAction("StarterPackBought", 1);
					}
					// 광고 제거
					else if (storeProduct.ProductType == "RemoveAds")
					{
						ViewManager.StorePanelView.IsPurchasing = false;
						UserService.EarnRemoveAds(storeProduct.StoreProductId);
						ViewManager.EarnRemoveAdsPanelView.Show();
						ViewManager.EarnRemoveAdsPanelView.Init();
					}
					// 화폐 구매
					else
					{
						// 구매 골드, 다이아 처리
						UserService.EarnCurrency(storeProduct.ProductType, (long)storeProduct.Amount);
						if (storeProduct.ProductType == "Gem")
							EffectManager.MassiveGemEffect(null);
						else if (storeProduct.ProductType == "PhaseToken")
							EffectManager.MassivePhaseTokenEffect(null);
						ViewManager.EarnCurrencyPanelView.Show ();
						ViewManager.EarnCurrencyPanelView.Init (storeProduct.ProductType, storeProduct.Amount, EarnType.IAP, null);
						ViewManager.StorePanelView.IsPurchasing = false;

						// 구매량 갱신
						if (storeProduct.ProductType == "Gem")
							UserService.UpdateStatsAction("GemsBought", (long)storeProduct.Amount);
						else if (storeProduct.ProductType == "PhaseToken")
							UserService.UpdateStatsAction("PhaseTokenBought", (long)storeProduct.Amount);

						ViewManager.CurrencyStorePanelView.Close(true);
					}
				});

				// 구매 에러 처리
				iapService.AddPurchaseFailAction((string productId, string reason) => {
					// A failure logs the reason, shows a generic alert and clears IsPurchasing, as
					// each success branch also does.
					Debug.Log("purchase fail reason: " + reason);

					ViewManager.AlertPanelView.Show ();
					ViewManager.AlertPanelView.Init (UserService.GetUIText ("AlertPanelText1"));
					ViewManager.StorePanelView.IsPurchasing = false;
				});
			}
		}

		// 언어 업데이트
		public override void RefreshLanguage()
		{
			// 성장중 텍스트 업데이트
			if (EvilLeaderActiveContainer.activeSelf)
			{
				// Rebuilds the two evil-leader texts that come from UI text keys, then defers to
				// the base implementation.
				EvilLeaderCoinText.text = UserService.GetUIText("HUDText1") + " " + Converters.ShortenNumberText(UserEvilLeader.RequireAmount) + "!";
				OnEvilLeaderActionRemainTimeChanged();
			}

			base.RefreshLanguage();
		}

		// 기본 애니메이션
		public void EarnStoreProductBundleAnimation(int storeProductId)
		{
			// These start empty and zero. GachaHenchman fills them through ref only when the
			// bundle contains a henchman, and RewardAnimation receives them either way.
			string rewardCurrencyType = string.Empty;
			int rewardCurrencyAmount = 0;

			// 번들 상품 획득 처리 후 정보 사용
			List<StoreProductBundle> storeProductBundleList = UserService.GetStoreProductBundleList(storeProductId);
			// The list and the henchman entry are read before EarnUserStoreProductBundle grants
			// the bundle. The same list then decides which currency effects play.
			StoreProductBundle storeProductBundle = storeProductBundleList.FirstOrDefault(x => x.HenchmanId > 0);
			UserService.EarnUserStoreProductBundle(storeProductId);

			// 신규 용병 추가 처리
			if (storeProductBundle != null)
				UserService.GachaHenchman(string.Empty, 0, ref rewardCurrencyType, ref rewardCurrencyAmount, storeProductBundle.HenchmanId);

			// IAP 보물 획득 효과
			EffectManager.RewardAnimation(storeProductBundleList.Any(x => x.CurrencyType == "Gem"),
				storeProductBundleList.Any(x => x.CurrencyType == "Coin"),
				storeProductBundleList.Any(x => x.CurrencyType == "Intel"),
				storeProductBundleList.Any(x => x.CurrencyType == "PhaseToken"),
				storeProductBundle != null ? storeProductBundle.HenchmanId : 0,
				rewardCurrencyType,
				rewardCurrencyAmount);
		}
	}
}
