/*
 * Base for panels that are shown and hidden by activating their GameObject. Both Show and Close
 * route the activation change through the TransitionIn or TransitionOut callback. By default these
 * run the callback at once, so subclasses can override them to animate first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Melsatra;
using ZALNOLOR.Business;
using ZALNOLOR.Services;

namespace ZALNOLOR.Views
{
    public class BaseTogglePanelView : BaseView
    {

        public BaseTogglePanelView()
        {
            
        }

        public virtual void Show (bool transition = true)
		{
			if (transition) 
			{
				TransitionIn(delegate
				{
					gameObject.SetActive(true);
				});
			} 
			else
			{
				gameObject.SetActive(true);
			}
        }
        
        public virtual void Close (bool transition = true)
        {
			// Subscriptions are disposed before hiding, so no handler updates a panel that is
			// closing.
			Dispose (true);

			if (transition)
			{
           		TransitionOut (delegate
				{
				    gameObject.SetActive(false);
				});
			}
			else
			{
				gameObject.SetActive(false);
			}
            StopAllCoroutines();
        }
        
        public virtual void OnCloseButtonClick()
        {
            SoundManager.PlayButtonGeneral();
            // The close goes through ViewManager instead of Close directly, and then the menu
            // button highlight is updated to match.
            ViewManager.ToggleClose(this);
			ViewManager.MenuButtonView.ToggleHighlight();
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
