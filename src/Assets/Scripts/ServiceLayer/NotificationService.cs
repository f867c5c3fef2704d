/*
 * Holds a UserService reference; Init ignores appId and googleProjectId, OnNotificationReceived
 * only logs, and ScheduleLocalNotification does nothing.
 */
using UnityEngine;
using Melsatra.SocialPlatformService;
using ZALNOLOR.Models.DB;
using ZALNOLOR.Business.Managers;
using Melsatra.iCloudService;
using System.Collections.Generic;

namespace ZALNOLOR.Services
{
	public class NotificationService
    {
        UserService _userService;

        public NotificationService()
		{
		}

        public void Init(UserService userService, string appId, string googleProjectId = null)
        {
            _userService = userService;
        }

        /// <summary>
        /// Only the message is logged; additionalData and isActive are not read.
        /// </summary>
        static void OnNotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive)
        {
            Debug.Log("recevie notification: " + message);
        }

        public void ScheduleLocalNotification()
        {

        }
    }
}
