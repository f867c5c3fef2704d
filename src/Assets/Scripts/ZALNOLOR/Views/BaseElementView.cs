/*
 * Base behaviour for UI elements. It lazily resolves shared services and managers, rewrites
 * localized labels, and hides an element's content while the element sits outside an enclosing
 * ScrollRect. It also owns a list of disposables that are released on destroy. Culling runs as a
 * coroutine that starts in OnEnable and stops in OnDisable, but it does nothing until
 * UpdateScrollRect has found the ScrollRect. Dispose(bool) and ClearDisposables both clear this
 * GameObject's update job and dispose every registered item.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using ZALNOLOR.Managers;
using ZALNOLOR.Services;
using Melsatra;
using Melsatra.FreeIapService;
using UnityEngine;
using UnityEngine.UI;

#endregion

namespace ZALNOLOR.Views
{
    public abstract class BaseElementView : MonoBehaviour, IDisposable
    {
        /// <summary>
        /// Each Text's GameObject name is the lookup key that RefreshLanguage passes to GetUIText.
        /// </summary>
        public List<Text> UITextList = new List<Text>();
        
        private UserService _UserService;

        /// <summary>
        /// Resolved through SC.Resolve on first read and then cached; every service property below
        /// follows the same lazy pattern.
        /// </summary>
        public UserService UserService
        {
            get
            {
                if (_UserService == null)
                {
                    _UserService = SC.Resolve<UserService>();
                }
                return _UserService;
            }
        }

        private TapjoyService _TapjoyService;

        public TapjoyService TapjoyService
        {
            get
            {
                if (_TapjoyService == null)
                {
                    _TapjoyService = SC.Resolve<TapjoyService>();
                }
                return _TapjoyService;
            }
        }

        private ViewManager _ViewManager;

        public ViewManager ViewManager
        {
            get
            {
                if (_ViewManager == null)
                {
                    _ViewManager = SC.Resolve<ViewManager>();
                }
                return _ViewManager;
            }
        }

        private EffectManager _EffectManager;
        
        public EffectManager EffectManager
        {
            get
            {
                if (_EffectManager == null)
                {
                    _EffectManager = SC.Resolve<EffectManager>();
                }
                return _EffectManager;
            }
        }
        
        private SoundManager _SoundManager;

        public SoundManager SoundManager
        {
            get
            {
                if (_SoundManager == null)
                {
                    _SoundManager = SC.Resolve<SoundManager>();
                }
                return _SoundManager;
            }
        }

        private UpdateManager _UpdateManager;

        public UpdateManager UpdateManager
        {
            get
            {
                if (_UpdateManager == null)
                {
                    _UpdateManager = SC.Resolve<UpdateManager>();
                }
                return _UpdateManager;
            }
        }
        
        private IFreeIapService _freeIapService;
        
        protected IFreeIapService FreeIapService
        {
            get
            {
                if (_freeIapService == null)
                {
                    _freeIapService = SC.Resolve<IFreeIapService>();
                }
                return _freeIapService;
            }
        }

        /// <summary>
        /// Items registered by subclasses; they are disposed and dropped whenever ClearDisposables
        /// or Dispose(true) runs, including from OnDestroy.
        /// </summary>
        private List<IDisposable> _disposables = new List<IDisposable>();

        ScrollRect _scrollRect;
        RectTransform _selfRectTransform;
        RectTransform _scrollRectTransform;
        GameObject _firstChild;
        bool _shouldShow;

        public virtual void RefreshLanguage()
        {
            foreach (var uiText in UITextList)
            {
                uiText.text = UserService.GetUIText(uiText.name);
            }
        }

        /// <summary>
        /// Caches the ScrollRect lookups. If no parent has a ScrollRect, the cache stays null and
        /// the next call searches again. The element needs at least one child, because culling
        /// toggles that first child.
        /// </summary>
        public void UpdateScrollRect()
        {
            if (_scrollRect == null)
            {
                _selfRectTransform = GetComponent<RectTransform>();
                _scrollRect = gameObject.GetComponentInParent<ScrollRect>();
                if (_scrollRect != null)
                {
                    _scrollRectTransform = _scrollRect.GetComponent<RectTransform>();
                    _firstChild = transform.GetChild(0).gameObject;
                }
            }
        }

        public void OnEnable()
        {
            StartCoroutine(UpdateShowElement());
        }

        public void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Polls every 0.1 seconds. The element counts as visible when its position, converted into
        /// the ScrollRect's local space, lies vertically less than one viewport height from that
        /// space's origin. With a height of 800, local y -900 hides the content and y 300 shows it.
        /// Only the first child is toggled, so this object stays active and the coroutine keeps
        /// running.
        /// </summary>
        IEnumerator UpdateShowElement()
        {
            while (true)
            {
                if (_scrollRect != null && _firstChild != null)
                {
                    _shouldShow = Mathf.Abs(_scrollRect.transform.InverseTransformPoint(_selfRectTransform.position).y) < _scrollRectTransform.rect.height;
                    // Skips the SetActive call on polls where the state has not changed.
                    if (_shouldShow != _firstChild.activeSelf)
                    {
                        _firstChild.SetActive(_shouldShow);
                    }
                }
                yield return new WaitForSeconds(0.1f);
            }
        }

        void OnDestroy()
        {
            Dispose();
        }

        protected void AddDisposable(IDisposable disposable)
        {
            _disposables.Add(disposable);
        }

        /// <summary>
        /// Disposes the item even if it was never registered; in that case List.Remove simply
        /// returns false.
        /// </summary>
        protected void RemoveDisposable(IDisposable disposable)
        {
            disposable.Dispose();
            _disposables.Remove(disposable);
        }

        /// <summary>
        /// Does the same clean-up as Dispose(true), so a view can drop its subscriptions and update
        /// job without calling Dispose.
        /// </summary>
        public void ClearDisposables()
        {
            UpdateManager.ClearUpdateJob(gameObject);
            foreach (var disposable in _disposables)
            {
                disposable.Dispose();
            }
            _disposables.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clears the update job for this GameObject first, then disposes every registered item and
        /// empties the list, so a repeated call finds nothing left to dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UpdateManager.ClearUpdateJob(gameObject);
                foreach (var disposable in _disposables)
                {
                    disposable.Dispose();
                }

                _disposables.Clear();
            }
        }
    }
}
