/*
 * Shows short-lived reward, combat and text effects. Each effect takes a prefab instance from the
 * shared effect spawn pool, places it over the UI and animates it with DOTween. All of them except
 * the buff effect then return the instance to the pool when their animation ends. Init must run
 * before any effect method, because it looks up the tagged parents, the pool, the UI camera and
 * the currency icons that those methods read. Effects tied to a world position map it through the
 * main camera's viewport into the UI camera's space, and most pop effects then fly their icon to
 * the matching currency icon before despawning and invoking the optional Callback. RewardAnimation
 * stores its arguments in fields and starts a coroutine that fires the massive bursts one after
 * another and may then show the henchman overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using PathologicalGames;
using ZALNOLOR.Framework;
using ZALNOLOR.Business;
using System.Collections;

namespace ZALNOLOR.Managers
{
    /// <summary>
    /// A MonoBehaviour so that PlayRewardAnimation can run as a coroutine through StartCoroutine;
    /// every other effect is timed by DOTween rather than by Unity's update loop.
    /// </summary>
    public class EffectManager : MonoBehaviour
    {
        /// <summary>
        /// Icons whose world positions the coin, intel and gem pop effects fly toward.
        /// PopCoinEffect reads the coin icon position when the call is made, while the intel and
        /// gem effects read their icon position later, when the flight starts.
        /// </summary>
        private GameObject _coinIcon;
        private GameObject _gemIcon;
        private GameObject _intelIcon;
        /// <summary>
        /// Parents found by tag in Init. Each effect is reparented under one of them: the coin
        /// parent for EarnCoin, the coin and gem pop parents for their pops, the shared pop parent
        /// for intel, mail and combat, the bubble parent for the text and skill bubbles, and the
        /// buff parent for buffs.
        /// </summary>
        private GameObject _coinEffectParent;
        private GameObject _effectParent;
        private GameObject _coinPopEffectParent;
        private GameObject _gemPopEffectParent;
        private GameObject _popEffectParent;
        private GameObject _bubbleEffectParent;
        private GameObject _buffEffectParent;
        /// <summary>
        /// Pool that every spawn and despawn goes through; it is looked up once in Init, so calling
        /// any effect before Init fails on this null field.
        /// </summary>
        private SpawnPool _effectSpawnPool;
        /// <summary>
        /// Second camera of the two-step position mapping; Camera.main supplies the viewport point
        /// and this camera turns it back into a world point on the UI.
        /// </summary>
        private Camera _uiCamera;

        //----
        private ZALNOLOR.Services.UserService _UserService;
        /// <summary>
        /// Resolved through Melsatra.SC on first read and cached in the field. If the resolve
        /// yields null, the next read tries again.
        /// </summary>
        public ZALNOLOR.Services.UserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    _UserService = Melsatra.SC.Resolve<ZALNOLOR.Services.UserService>();
                }
                return _UserService;
            }
        }
        //-----
        private ViewManager _ViewManager;
        /// <summary>
        /// Same lazy resolve-and-cache pattern as UserService; only PlayRewardAnimation reads it,
        /// to reach the henchman overlay view.
        /// </summary>
        public ViewManager ViewManager
        {
            get
            {
                if (_ViewManager == null)
                {
                    _ViewManager = Melsatra.SC.Resolve<ViewManager>();
                }
                return _ViewManager;
            }
        }
        //-----
        private SoundManager _SoundManager;
        /// <summary>
        /// Lazily resolved like the other services; most effect methods play a sound through it as
        /// soon as the instance is placed.
        /// </summary>
        public SoundManager SoundManager
        {
            get
            {
                if (_SoundManager == null)
                {
                    _SoundManager = Melsatra.SC.Resolve<SoundManager>();
                }
                return _SoundManager;
            }
        }
        //-----
        public const string EarnCoinEffectPrefab = "EarnCoinEffect";
        public const string EarnIntelEffectPrefab = "EarnIntelEffect";
        public const string PopCoinEffectPrefab = "PopCoinEffect";
        public const string PopGemEffectPrefab = "PopGemEffect";
        public const string PopIntelEffectPrefab = "PopIntelEffect";
        public const string MassiveCoinEffectPrefab = "MassiveCoinEffect";
        public const string MassiveGemEffectPrefab = "MassiveGemEffect";
        public const string MassiveIntelEffectPrefab = "MassiveIntelEffect";
        public const string MassivePhaseTokenEffectPrefab = "MassivePhaseTokenEffect";
        public const string BubbleTextEffectPrefab = "BubbleTextEffect";
        public const string PopMailEffectPrefab = "PopMailEffect";
        public const string BuffEffectPrefab = "BuffEffect";
        public const string CombatEffectPrefab = "CombatEffect";
        /// <summary>
        /// The three skill bubble prefabs; SkillBubbleEffect picks one of them by PlayerSkillId.
        /// </summary>
        public const string SkillBubbleEffect201Prefab = "SkillBubbleEffect201";
        public const string SkillBubbleEffect202Prefab = "SkillBubbleEffect202";
        public const string SkillBubbleEffect203Prefab = "SkillBubbleEffect203";
        //-----
        private bool _showGem = false;
        private bool _showCoin = false;
        private bool _showIntel = false;
        private bool _showPhaseToken = false;
        private int _rewardHenchmanId = 0;
        private string _rewardCurrencyType = string.Empty;
        private int _rewardCurrencyAmount = 0;

        /// <summary>
        /// Optional completion hook; the effect methods invoke it once their animation has ended,
        /// after the instance has been despawned or skipped.
        /// </summary>
        public delegate void Callback();

        //----------------
        public void Init()
        {
            // FindGameObjectWithTag returns null when no active object has the tag, and that null
            // only surfaces later, when an effect reparents under it.
            _coinEffectParent = GameObject.FindGameObjectWithTag("CoinEffectParent");
            _effectParent = GameObject.FindGameObjectWithTag("EffectParent");
            _coinPopEffectParent = GameObject.FindGameObjectWithTag("CoinPopEffectParent");
            _gemPopEffectParent = GameObject.FindGameObjectWithTag("GemPopEffectParent");
            _popEffectParent = GameObject.FindGameObjectWithTag("PopEffectParent");
            _bubbleEffectParent = GameObject.FindGameObjectWithTag("BubbleEffectParent");
            _buffEffectParent = GameObject.FindGameObjectWithTag("BuffEffectParent");
            // Pools are keyed by name, so a pool with exactly this name must already be registered
            // with PoolManager when Init runs.
            _effectSpawnPool = PoolManager.Pools["SpawnPool (Effect)"];
            // The UI camera must carry a Camera component; GetComponent otherwise returns null,
            // and every world-position effect then fails at ViewportToWorldPoint.
            _uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
            //-----------
            _coinIcon = GameObject.FindGameObjectWithTag("CoinIcon");
            _gemIcon = GameObject.FindGameObjectWithTag("GemIcon");
            _intelIcon = GameObject.FindGameObjectWithTag("IntelIcon");
        }

        //------------
        private GameObject Spawn(string prefabName, Transform parent = null)
        {
            // Pooled instances keep whatever transform their previous use left them with, so local
            // position, rotation and scale are reset before the caller places the instance.
            var effectGameObject = _effectSpawnPool.Spawn(prefabName, parent).gameObject;
            effectGameObject.transform.localPosition = Vector3.zero;
            effectGameObject.transform.localRotation = Quaternion.identity;
            effectGameObject.transform.localScale = Vector3.one;
            return effectGameObject;
        }
        /// <summary>
        /// The instance is handed back under the pool's own transform, which takes it out of the
        /// effect parent it was moved into.
        /// </summary>
        public void Despawn(GameObject objectInstance)
        {
            _effectSpawnPool.Despawn(objectInstance.transform, _effectSpawnPool.transform);
        }

        //------------
        public void EarnCoinEffect(Vector3 worldPosition)
        {
            var effectGameObject = Spawn(EarnCoinEffectPrefab);
            // Maps the world point into the UI camera's space. The main camera gives a viewport
            // point, for example (0.5, 0.5, 10) for a point at screen centre 10 units away. The UI
            // camera turns that into the world point at its own screen centre, 10 units in front
            // of it.
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_coinEffectParent.transform);
            // The 12-unit lift starts the effect just above the target point; the localScale of
            // 0.5 is set after SetParent so that the new parent's scale does not change it.
            effectGameObject.transform.position = uiWorldPoint + new Vector3(0, 12, 0);
            effectGameObject.transform.localScale = Vector3.one * 0.5f;
            //------
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            // CrossFadeAlpha fades from the canvas renderer's current alpha, so the alpha is
            // forced near zero first to make the icon fade in over 0.3 s.
            currencyIcon.canvasRenderer.SetAlpha(0.01f);
            currencyIcon.CrossFadeAlpha(1, 0.3f, true);
            // Fade timeline: in over 0.3 s, hold until 0.6 s, then out over 0.4 s, ending at 1.0
            // s, together with the 1 s rise below.
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.6f);
            sequence.AppendCallback(() =>
            {
                currencyIcon.CrossFadeAlpha(0.01f, 0.4f, true);
            });
            sequence.Play();
            // The target Y is computed once from the placed position, so the icon rises 15 units
            // with an OutBack overshoot, and the instance is despawned when this 1 s tween
            // completes.
            effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 15, 1).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Despawn(effectGameObject);
            });
        }

        //------------
        public void MassiveCoinEffect(Callback callback = null)
        {
            // Massive bursts ignore any world position and sit at a fixed local offset 50 units
            // above the effect parent's origin.
            var effectGameObject = Spawn(MassiveCoinEffectPrefab);
            effectGameObject.transform.SetParent(_effectParent.transform);
            effectGameObject.transform.localPosition = new Vector3(0, 50, 0);
            effectGameObject.transform.localScale = Vector3.one;

            var particleSystem = effectGameObject.GetComponent<ParticleSystem>();
            particleSystem.DORestart();

            //---
            SoundManager.Play("sfx_coin_explosion");

            //---
            Sequence sequence = DOTween.Sequence();
            // After 2 s the particles are stopped and the instance despawned. Unity's overloaded
            // null check skips that step when the object was destroyed during the wait, but the
            // callback is still invoked either way.
            sequence.AppendInterval(2);
            sequence.AppendCallback(() =>
            {
                if (effectGameObject != null)
                {
                    particleSystem.Stop();
                    Despawn(effectGameObject);
                }

                if (callback != null)
                {
                    callback();
                }

            });
            sequence.Play();
        }

        //------------
        public void PopCoinEffect(Vector3 worldPosition, long amount, Callback callback = null)
        {
            // Same world-to-UI mapping as EarnCoinEffect, but the instance sits under the coin pop
            // parent at full scale, while its icon starts at half size.
            var effectGameObject = Spawn(PopCoinEffectPrefab);
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_coinPopEffectParent.transform);
            effectGameObject.transform.position = uiWorldPoint + new Vector3(0, 12, 0);
            effectGameObject.transform.localScale = Vector3.one;

            //------
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            var currencyText = effectGameObject.GetComponentInChildren<Text>();
            currencyIcon.transform.localScale = Vector3.one * 0.5f;
            // Setting Graphic.color alpha, rather than the canvas renderer alpha, is what lets the
            // DOFade tweens below animate the icon and the text.
            currencyIcon.color = new Color(1f, 1f, 1f, 0.01f);
            currencyText.color = new Color(1f, 1f, 1f, 0.01f);
            // The amount is shown in the shortened form that Converters.ShortenNumberText returns.
            currencyText.text = Converters.ShortenNumberText(amount);
            //---
            SoundManager.PlayTapCoin();

            // Timeline example: sequence1 runs from 0 to 0.6 s (fade in 0.3 s and a 25-unit rise
            // over 0.6 s), the text is blanked at 0.9 s, and sequence2 runs from 0.9 to 1.95 s.
            // Despawn and the callback therefore happen about 1.95 s after the call.
            Sequence sequence = DOTween.Sequence();
            Sequence sequence1 = DOTween.Sequence();
            sequence1.Insert(0, currencyIcon.DOFade(1, 0.3f));
            sequence1.Insert(0, currencyText.DOFade(1, 0.3f));
            sequence1.Insert(0, effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 25, 0.6f).SetEase(Ease.OutCubic));
            sequence.Append(sequence1);
            sequence.AppendInterval(0.3f);
            sequence.AppendCallback(() =>
            {
                currencyText.text = string.Empty;
            });
            Sequence sequence2 = DOTween.Sequence();
            sequence2.Insert(0, currencyIcon.DOFade(0.7f, 1));
            sequence2.Insert(0, currencyIcon.transform.DOScale(Vector3.one, 1));
            // The coin icon position is captured here, when the sequence is built, not when the
            // flight begins at 0.9 s; the X target is 4 units right of the icon.
            sequence2.Insert(0, effectGameObject.transform.DOMoveX(_coinIcon.transform.position.x + 4, 1).SetEase(Ease.OutCubic));
            // The Y flight is 0.05 s longer than the X flight and uses a different ease, so the
            // path curves instead of running straight; the longer tween decides when sequence2
            // ends.
            sequence2.Insert(0, effectGameObject.transform.DOMoveY(_coinIcon.transform.position.y, 1.05f).SetEase(Ease.OutQuad));
            sequence.Append(sequence2);
            sequence.OnComplete(() =>
            {
                Despawn(effectGameObject);

                if (callback != null)
                {
                    callback();
                }

            });
        }

        //------------
        public void EarnIntelEffect(Vector3 worldPosition)
        {
            // Same rise-and-fade animation as EarnCoinEffect, but under the shared effect parent
            // and at full scale instead of half.
            var effectGameObject = Spawn(EarnIntelEffectPrefab);
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_effectParent.transform);
            effectGameObject.transform.position = uiWorldPoint + new Vector3(0, 12, 0);
            effectGameObject.transform.localScale = Vector3.one;
            //------
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            currencyIcon.canvasRenderer.SetAlpha(0.01f);
            currencyIcon.CrossFadeAlpha(1, 0.3f, true);
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.6f);
            sequence.AppendCallback(() =>
            {
                currencyIcon.CrossFadeAlpha(0.01f, 0.4f, true);
            });
            sequence.Play();
            effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 15, 1).SetEase(Ease.OutBack).OnComplete(() =>
            {
                Despawn(effectGameObject);
            });
        }

        //------------
        public void PopIntelEffect(Vector3 worldPosition, long amount, Callback callback = null)
        {
            // Intel pops go under the shared pop parent, and the icon starts at 0.6 scale before
            // it grows to full size during the flight.
            var effectGameObject = Spawn(PopIntelEffectPrefab);
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_popEffectParent.transform);
            effectGameObject.transform.position = uiWorldPoint + new Vector3(0, 12, 0);
            effectGameObject.transform.localScale = Vector3.one;

            //------
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            var currencyText = effectGameObject.GetComponentInChildren<Text>();
            currencyIcon.transform.localScale = Vector3.one * 0.6f;
            // The text alpha is forced near zero first, so that CrossFadeAlpha fades the amount in
            // over 0.3 s.
            currencyText.canvasRenderer.SetAlpha(0.01f);
            currencyText.text = Converters.ShortenNumberText(amount);
            currencyText.CrossFadeAlpha(1, 0.3f, true);
            //---
            SoundManager.Play("sfx_character_learning_appear");

            // The sequence only covers the 0.6 s rise and a 0.4 s hold. At 1.0 s the callback
            // starts separate tweens that are not part of the sequence, so the sequence finishes
            // before the icon arrives.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 15, 0.6f).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.4f);
            sequence.AppendCallback(() =>
            {
                currencyText.text = string.Empty;
                currencyIcon.transform.DOScale(Vector3.one, 1.2f);
                // The intel icon position is read here, at 1.0 s. With X taking 1.2 s and Y taking
                // 1.3 s, the landing sound, despawn and callback happen at about 2.3 s.
                effectGameObject.transform.DOMoveX(_intelIcon.transform.position.x, 1.2f).SetEase(Ease.OutCubic);
                effectGameObject.transform.DOMoveY(_intelIcon.transform.position.y, 1.3f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    SoundManager.Play("sfx_player_earn_learning");
                    Despawn(effectGameObject);

                    if (callback != null)
                    {
                        callback();
                    }

                });
            });
            sequence.Play();
        }

        //------------
        public void MassiveIntelEffect(Callback callback = null)
        {
            var effectGameObject = Spawn(MassiveIntelEffectPrefab);
            effectGameObject.transform.SetParent(_effectParent.transform);
            effectGameObject.transform.localPosition = new Vector3(0, 50, 0);
            effectGameObject.transform.localScale = Vector3.one;

            var particleSystem = effectGameObject.GetComponent<ParticleSystem>();
            particleSystem.DORestart();

            //---
            SoundManager.Play("sfx_player_earn_learning");

            //---
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(2);
            sequence.AppendCallback(() =>
            {
                if (effectGameObject != null)
                {
                    particleSystem.Stop();
                    Despawn(effectGameObject);
                }

                if (callback != null)
                {
                    callback();
                }

            });
            sequence.Play();
        }

        //------------
        public void UIPopGemEffect(Vector3 uiPosition, long amount, Callback callback = null)
        {
            // Unlike PopGemEffect, the position is already in UI world space, so it is used
            // directly with only the 12-unit lift and no camera mapping.
            var effectGameObject = Spawn(PopGemEffectPrefab);
            effectGameObject.transform.SetParent(_gemPopEffectParent.transform);
            effectGameObject.transform.position = uiPosition + new Vector3(0, 12, 0);
            effectGameObject.transform.localScale = Vector3.one;

            //------
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            var currencyText = effectGameObject.GetComponentInChildren<Text>();
            currencyIcon.transform.localScale = Vector3.one * 0.8f;
            currencyText.canvasRenderer.SetAlpha(0.01f);
            currencyText.text = Converters.ShortenNumberText(amount);
            currencyText.CrossFadeAlpha(1, 0.3f, true);
            //---
            SoundManager.Play("sfx_character_gem_appear");

            // Same shape as PopIntelEffect but with a slower flight: a rise until 0.6 s, a hold
            // until 1.0 s, then 2 s on X and 2.1 s on Y, so the callback fires at about 3.1 s.
            Sequence sequence = DOTween.Sequence();
            sequence.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 15, 0.6f).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.4f);
            sequence.AppendCallback(() => 
            {
                currencyText.text = string.Empty;
                currencyIcon.transform.DOScale(Vector3.one, 2);
                // The gem icon position is read when the flight starts at 1.0 s, not when the
                // method is called.
                effectGameObject.transform.DOMoveX(_gemIcon.transform.position.x, 2).SetEase(Ease.OutCubic);
                effectGameObject.transform.DOMoveY(_gemIcon.transform.position.y, 2.1f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    SoundManager.Play("sfx_player_earn_gem");
                    Despawn(effectGameObject);

                    if (callback != null)
                    {
                        callback();
                    }
                });
            });
            sequence.Play();
        }

        //------------
        public void PopGemEffect(Vector3 worldPosition, long amount, Callback callback = null)
        {
            // Identical to UIPopGemEffect except that it first maps a world position through the
            // two cameras.
            var effectGameObject = Spawn(PopGemEffectPrefab);
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_gemPopEffectParent.transform);
            effectGameObject.transform.position = uiWorldPoint + new Vector3(0, 12, 0);
            effectGameObject.transform.localScale = Vector3.one;

            //------
            var currencyIcon = effectGameObject.GetComponentInChildren<Image>();
            var currencyText = effectGameObject.GetComponentInChildren<Text>();
            currencyIcon.transform.localScale = Vector3.one * 0.8f;
            currencyText.canvasRenderer.SetAlpha(0.01f);
            currencyText.text = Converters.ShortenNumberText(amount);
            currencyText.CrossFadeAlpha(1, 0.3f, true);
            //---
            SoundManager.Play("sfx_character_gem_appear");

            Sequence sequence = DOTween.Sequence();
            sequence.Append(effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 15, 0.6f).SetEase(Ease.OutCubic));
            sequence.AppendInterval(0.4f);
            sequence.AppendCallback(() =>
            {
                currencyText.text = string.Empty;
                currencyIcon.transform.DOScale(Vector3.one, 2);
                effectGameObject.transform.DOMoveX(_gemIcon.transform.position.x, 2).SetEase(Ease.OutCubic);
                effectGameObject.transform.DOMoveY(_gemIcon.transform.position.y, 2.1f).SetEase(Ease.OutQuad).OnComplete(() =>
                {
                    SoundManager.Play("sfx_player_earn_gem");
                    Despawn(effectGameObject);

                    if (callback != null)
                    {
                        callback();
                    }

                });
            });
            sequence.Play();
        }

        //------------
        public void MassiveGemEffect(Callback callback = null)
        {
            // Same fixed placement, 2 s lifetime and null-guarded despawn as MassiveCoinEffect,
            // with the gem explosion sound.
            var effectGameObject = Spawn(MassiveGemEffectPrefab);
            effectGameObject.transform.SetParent(_effectParent.transform);
            effectGameObject.transform.localPosition = new Vector3(0, 50, 0);
            effectGameObject.transform.localScale = Vector3.one;

            var particleSystem = effectGameObject.GetComponent<ParticleSystem>();
            particleSystem.DORestart();

            //---
            SoundManager.Play("sfx_gem_explosion");

            //---
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(2);
            sequence.AppendCallback(() =>
            {
                if (effectGameObject != null)
                {
                    particleSystem.Stop();
                    Despawn(effectGameObject);
                }

                if (callback != null)
                {
                    callback();
                }

            });
            sequence.Play();
        }

        //------------
        public void MassivePhaseTokenEffect(Callback callback = null)
        {
            // Reuses the gem explosion sound; it differs from MassiveGemEffect only in the prefab
            // it spawns.
            var effectGameObject = Spawn(MassivePhaseTokenEffectPrefab);
            effectGameObject.transform.SetParent(_effectParent.transform);
            effectGameObject.transform.localPosition = new Vector3(0, 50, 0);
            effectGameObject.transform.localScale = Vector3.one;

            var particleSystem = effectGameObject.GetComponent<ParticleSystem>();
            particleSystem.DORestart();

            //---
            SoundManager.Play("sfx_gem_explosion");

            //---
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(2);
            sequence.AppendCallback(() =>
            {
                if (effectGameObject != null)
                {
                    particleSystem.Stop();
                    Despawn(effectGameObject);
                }

                if (callback != null)
                {
                    callback();
                }

            });
            sequence.Play();
        }

        //------------
        public void BubbleTextEffect(Vector3 worldPosition, string text, Callback callback = null)
        {
            // Text bubbles are lifted 28 units instead of the usual 12, which places them higher
            // above the target point.
            var effectGameObject = Spawn(BubbleTextEffectPrefab);
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_bubbleEffectParent.transform);
            effectGameObject.transform.position = uiWorldPoint + new Vector3(0, 28, 0);
            effectGameObject.transform.localScale = Vector3.one;

            //------
            var textContent = effectGameObject.GetComponentInChildren<Text>();
            // The caller's string goes straight into the first Text found under the prefab; the
            // bubble does not animate and is despawned after a fixed 2 s.
            textContent.text = text;

            //------
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(2);
            sequence.AppendCallback(() =>
            {
                Despawn(effectGameObject);

                if (callback != null)
                {
                    callback();
                }
            });
            sequence.Play();
        }

        //------------
        public void BuffEffect(Vector3 worldPosition)
        {
            // Buff effects have no timer or despawn of their own, so they stay until
            // DespawnBuffEffect removes them. They are placed 15 units to the right of the target
            // at 0.8 scale.
            var effectGameObject = Spawn(BuffEffectPrefab);
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_buffEffectParent.transform);
            effectGameObject.transform.position = uiWorldPoint + new Vector3(15, 0, 0);
            effectGameObject.transform.localScale = Vector3.one * 0.8f;
        }

        //------------
        public void DespawnBuffEffect()
        {
            // The parent is looked up by tag again here instead of using the cached
            // _buffEffectParent field.
            var effectParentGameObject = GameObject.FindGameObjectWithTag("BuffEffectParent");
            // Only children that carry a SequenceObject are collected, so any buff instance
            // without one stays under the parent. GetComponentsInChildren with no argument also
            // skips inactive children.
            var sequenceObjects = effectParentGameObject.GetComponentsInChildren<SequenceObject>();
            foreach (var sequenceObject in sequenceObjects)
            {
                // ClearSequence is called on each object before that object is despawned.
                sequenceObject.ClearSequence();
                Despawn(sequenceObject.gameObject);
            }
        }

        //------------
        public void PopMailEffect(Vector3 worldPosition, Callback callback = null)
        {
            var effectGameObject = Spawn(PopMailEffectPrefab);
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_popEffectParent.transform);
            // The mail icon is shifted 17 units left as well as 12 up from the mapped point.
            effectGameObject.transform.position = uiWorldPoint + new Vector3(-17, 12, 0);
            effectGameObject.transform.localScale = Vector3.one;

            //------
            var icon = effectGameObject.GetComponentInChildren<Image>();
            icon.canvasRenderer.SetAlpha(0.01f);
            icon.CrossFadeAlpha(1, 0.3f, true);
            //---
            SoundManager.Play("sfx_player_earn_coin");

            // Fade in over 0.3 s, hold until 1.7 s, then fade out over 0.3 s, so the fade ends at
            // 2.0 s, together with the 2 s OutCirc rise whose completion despawns the instance and
            // runs the callback.
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(1.7f);
            sequence.AppendCallback(() =>
            {
                icon.CrossFadeAlpha(0.01f, 0.3f, true);
            });
            sequence.Play();
            effectGameObject.transform.DOMoveY(effectGameObject.transform.position.y + 15, 2).SetEase(Ease.OutCirc).OnComplete(() =>
            {
                Despawn(effectGameObject);

                if (callback != null)
                {
                    callback();
                }
            });
        }

        //------------
        public void SkillBubbleEffect(Vector3 worldPosition, int skillId, Callback callback = null)
        {
            GameObject effectGameObject = null;
            // Only these three skill ids have a bubble prefab, and the steps below rely on one of
            // them having matched.
            switch (skillId)
            {
                case PlayerSkillId.MassiveCoin:
                    effectGameObject = Spawn(SkillBubbleEffect201Prefab);
                    break;

                case PlayerSkillId.HenchmanBuff:
                    effectGameObject = Spawn(SkillBubbleEffect202Prefab);
                    break;

                case PlayerSkillId.HenchmanAccuracy:
                    effectGameObject = Spawn(SkillBubbleEffect203Prefab);
                    break;
            }

            var content = effectGameObject.GetComponentInChildren<Text>();
            // The bubble text is whatever UserService.GetOtherText returns for the
            // "PlayerSkillName" key and this skill id, followed by "!".
            content.text = UserService.GetOtherText("PlayerSkillName", skillId) + "!";


            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_bubbleEffectParent.transform);
            effectGameObject.transform.position = uiWorldPoint + new Vector3(0, 28, 0);
            // The bubble starts at 0.2 scale and pops to full size in 0.2 s. The overshoot of 5
            // makes it swell past full size before it settles.
            effectGameObject.transform.localScale = Vector3.one * 0.2f;
            //---
            effectGameObject.transform.DOScale(1, 0.2f).SetEase(Ease.OutBack, 5);

            Sequence sequence = DOTween.Sequence();
            // The bubble is held on screen for 3.4 s, then despawned, after which the callback
            // runs.
            sequence.AppendInterval(3.4f);
            sequence.AppendCallback(() =>
            {
                Despawn(effectGameObject);

                if (callback != null)
                {
                    callback();
                }
            });
            sequence.Play();
        }

        //------------
        public void CombatEffect(Vector3 worldPosition, int damage, bool isCriticalDamage, Callback callback = null)
        {
            // Damage numbers share the pop parent with the intel and mail effects and start from
            // the standard 12-unit lift.
            var effectGameObject = Spawn(CombatEffectPrefab);
            var viewportPoint = Camera.main.WorldToViewportPoint(worldPosition);
            var uiWorldPoint = _uiCamera.ViewportToWorldPoint(viewportPoint);
            effectGameObject.transform.SetParent(_popEffectParent.transform);
            effectGameObject.transform.position = uiWorldPoint + new Vector3(0, 12, 0);
            effectGameObject.transform.localScale = Vector3.one;

            //---
            if (isCriticalDamage) 
            { 
                SoundManager.Play("sfx_hit_critical"); 
            } 
            else 
            { 
                SoundManager.Play("sfx_hit_normal"); 
            }

            //------
            var pulseImage = effectGameObject.GetComponentInChildren<Image>();
            // The pulse image gets a random anchored offset: x is drawn from -4 to 4 and y from
            // the range 0 to -15, so repeated hits do not stack exactly.
            pulseImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(Random.Range(-4f, 4f), Random.Range(0f, -15f));
            var damageText = effectGameObject.GetComponentInChildren<Text>();
            damageText.text = damage.ToString();
            // The damage text is placed 34 units above the mapped point, which is 22 units above
            // the effect root.
            damageText.transform.position = uiWorldPoint + new Vector3(0, 34, 0);
            damageText.canvasRenderer.SetAlpha(0.01f);

            // Both branches set color and scale explicitly because a pooled instance keeps the
            // values from its previous use. For example, a normal hit after a critical one would
            // otherwise stay yellow.
            if (isCriticalDamage)
            {
                damageText.color = Color.yellow;
                damageText.CrossFadeAlpha(1, 0.3f, true);
                damageText.transform.localScale = Vector3.one * 0.5f;
                // A critical hit grows from 0.5 to 1.2 scale in 0.3 s with a strong overshoot,
                // rises 5 units over 0.5 s, and is despawned at 0.7 s.
                damageText.transform.DOScale(1.2f, 0.3f).SetEase(Ease.OutBack, 10);
                Sequence sequence = DOTween.Sequence();
                sequence.Append(damageText.transform.DOMoveY(damageText.transform.position.y + 5, 0.5f).SetEase(Ease.OutCubic));
                sequence.AppendInterval(0.2f);
                sequence.AppendCallback(() =>
                {
                    Despawn(effectGameObject);

                    if (callback != null)
                    {
                        callback();
                    }
                });
                sequence.Play();
            }
            else
            {
                // A normal hit stays at full scale in white, rises 4 units over 0.5 s, and is
                // despawned at 0.7 s, the same lifetime as a critical hit.
                damageText.color = Color.white;
                damageText.CrossFadeAlpha(1, 0.3f, true);
                damageText.transform.localScale = Vector3.one;
                Sequence sequence = DOTween.Sequence();
                sequence.Append(damageText.transform.DOMoveY(damageText.transform.position.y + 4, 0.5f).SetEase(Ease.OutCubic));
                sequence.AppendInterval(0.2f);
                sequence.AppendCallback(() =>
                {
                    Despawn(effectGameObject);

                    if (callback != null)
                    {
                        callback();
                    }
                });
                sequence.Play();
            }
        }

        //------------
        public void RewardAnimation(bool showGem, bool showCoin, bool showIntel, bool showPhaseToken, int rewardHenchmanId = 0, string rewardCurrencyType = "", int rewardCurrencyAmount = 0)
        {
            // The arguments are copied into fields because the coroutine started below reads them
            // across several frames rather than receiving them as parameters.
            _showGem = showGem;
            _showCoin = showCoin;
            _showIntel = showIntel;
            _showPhaseToken = showPhaseToken;
            _rewardHenchmanId = rewardHenchmanId;
            _rewardCurrencyType = rewardCurrencyType;
            _rewardCurrencyAmount = rewardCurrencyAmount;
            StartCoroutine(PlayRewardAnimation());
        }
        public IEnumerator PlayRewardAnimation()
        {
            // The loop body runs exactly once because of the break at its end. Each enabled step
            // yields 0.3 s, so, for example, gem, coin and intel together start their bursts at 0,
            // 0.3 and 0.6 s.
            while (true)
            {
                if (_showGem)
                {
                    MassiveGemEffect();
                    yield return new WaitForSeconds(0.3f);
                }

                if (_showCoin)
                {
                    MassiveCoinEffect();
                    yield return new WaitForSeconds(0.3f);
                }

                if (_showIntel)
                {
                    MassiveIntelEffect();
                    yield return new WaitForSeconds(0.3f);
                }

                if (_showPhaseToken)
                {
                    MassivePhaseTokenEffect();
                    yield return new WaitForSeconds(0.3f);
                }

                //---
                if (_rewardHenchmanId > 0)
                {
                    var userHenchman = UserService.GetUserHenchman(_rewardHenchmanId);
                    ViewManager.EarnHenchmanOverlayView.Show();
                    // Show is called before Init on the overlay, so the view is made visible first
                    // and then given the henchman and the currency reward to display.
                    ViewManager.EarnHenchmanOverlayView.Init(userHenchman, _rewardCurrencyType, _rewardCurrencyAmount, false);
                    yield return new WaitForSeconds(0.3f);
                }

                //--
                break;
            }
        }

    }
}
