// Stand-in for Melsatra.AdsService (IronSource ads): no ad is ever available, nothing is shown.
using System.Collections.Generic;
using UnityEngine;

namespace Melsatra.AdsService
{
    public interface IAdsService
    {
        void Init(ClientIronSourceConfig config);

        bool HasAds(string zoneKey);
    }

    public class ClientIronSourceConfig
    {
        public string UserId;
        public string AppVersion;
        public string IronSourceAppKey;
        public IDictionary<string, string> ZoneIdDictionary = new Dictionary<string, string>();
    }

    public class IronSourceService : MonoBehaviour, IAdsService
    {
        public void Init(ClientIronSourceConfig config)
        {
            Debug.Log("ads stand-in: init for " + config.UserId);
        }

        public bool HasAds(string zoneKey)
        {
            return false;
        }
    }
}
