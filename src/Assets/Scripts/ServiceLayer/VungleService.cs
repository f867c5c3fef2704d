/*
 * Video-ad service whose methods do nothing: IsVideoAvailable and PlayVideo always return false,
 * and Init and ClearAllDelegate are empty.
 */
using UnityEngine;

namespace ZALNOLOR.Services
{
	public class VungleService
	{
		VungleInfo _vungleInfo;

		public VungleService()
		{
		}

		public void Init()
		{
		}

		public bool IsVideoAvailable()
		{
			return false;
		}

		public bool PlayVideo()
		{
			return false;
		}

		public void ClearAllDelegate()
		{
		}
	}
}
