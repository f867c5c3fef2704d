/*
 * Panel base that shows and hides its GameObject. Closing disposes registered resources by
 * default, and transitions invoke their callback immediately unless a subclass overrides them.
 */
#region

using System;
using UnityEngine;

#endregion

namespace ZALNOLOR.Views
{
    public class BasePanelView : BaseView
    {
        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        /// <summary>
        /// Close(false) hides the panel without disposing, which keeps its subscriptions alive for
        /// a later Show.
        /// </summary>
        public virtual void Close(bool dispose = true)
        {
            if (dispose)
            {
                Dispose(true);
            }

            gameObject.SetActive(false);
            StopAllCoroutines();
        }

        public virtual void OnCloseButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            Close();
        }

        public virtual void TransitionIn(Action callback)
        {
            callback();
        }

        public virtual void TransitionOut(Action callback)
        {
            callback();
        }
    }
}
