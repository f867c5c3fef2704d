/*
 * Shows a panel with a message set by Init. Confirming plays the general button sound and then
 * closes the panel, passing true to Close.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using DG.Tweening;
using Melsatra;
using ZALNOLOR.Business;
using ZALNOLOR.Services;

namespace ZALNOLOR.Views
{
	public class AlertPanelView : BasePanelView
	{
		public Text AlertText;

        public AlertPanelView ()
		{
		}

		public void Init (string alertText)
		{
			AlertText.text = alertText;
		}

		public void OnConfirmButtonClick()
		{
			SoundManager.PlayButtonGeneral();
			
			Close (true);
		}
	}
}
