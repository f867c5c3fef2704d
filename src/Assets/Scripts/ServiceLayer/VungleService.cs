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
			bool adPlayable = false;
			return adPlayable;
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
