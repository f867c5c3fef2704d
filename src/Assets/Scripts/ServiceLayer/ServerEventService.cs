/*
 * Thin wrapper over the shared EventService singleton for server-run events and server time, with
 * UserService resolved lazily from the service container.
 */
using System.Collections.Generic;
using UnityEngine;
using Melsatra;
using Melsatra.EventService;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Services
{
	public class ServerEventService
	{
		UserService _UserService;

		public UserService UserService
		{
			get
			{
				if (_UserService == null)
				{
					_UserService = Melsatra.SC.Resolve<UserService>();
				}
				return _UserService;
			}
		}

		public ServerEventService()
		{
		}

		public void Init()
		{
			// Registers under the identifier "zalnolor" with null as the second argument; the
			// other methods use the same EventService.Instance.
			EventService.Instance.Init("zalnolor", null);
		}

		/// <summary>
		/// Get Current Event which is running
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void GetActiveEventInfo(System.Action<List<ServerEventInfo>> callback, bool forceUpdate)
		{
			EventService.Instance.GetActiveEventInfo(callback, forceUpdate);
		}

		public long GetCurrentServerTime()
		{
			return EventService.Instance.GetNowServerTime();
		}
	}
}
