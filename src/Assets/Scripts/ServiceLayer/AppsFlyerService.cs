using UnityEngine;

namespace ZALNOLOR.Services
{
	// Install and purchase attribution; the analytics here only log.
	public class AppsFlyerService
	{
		/// <summary>
		/// Only logs; no SDK call is made.
		/// </summary>
		public void Init()
		{
			Debug.Log("AppsFlyer init");
		}
	}
}
