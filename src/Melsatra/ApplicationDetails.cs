/*
 * Keeps one ApplicationDetails per skin in a static table; CurrentSkin selects the entry that
 * CurrentDetails returns. GetApplicationVersion turns version strings into integer lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melsatra
{
    public enum ApplicationSkin
    {
        Default = 0
    }

    // The build's settings per skin, registered once and kept across scene loads.
    [Serializable]
    public class ApplicationDetails
    {
        /// <summary>
        /// Being static, this table is not one of the serialized fields, and it lasts for the whole
        /// run.
        /// </summary>
        private static readonly Dictionary<ApplicationSkin, ApplicationDetails> _details = new Dictionary<ApplicationSkin, ApplicationDetails>();

        public string ApplicationVersion;
        public bool EnableCheat;

        public static ApplicationSkin CurrentSkin { get; set; }

        public static ApplicationDetails CurrentDetails
        {
            // Throws KeyNotFoundException if no details were added for CurrentSkin.
            get { return _details[CurrentSkin]; }
        }

        public static bool Has(ApplicationSkin skin)
        {
            return _details.ContainsKey(skin);
        }

        public static void Add(ApplicationSkin skin, ApplicationDetails details)
        {
            // A second Add for the same skin throws; Has lets callers check first.
            _details.Add(skin, details);
        }

        // "1.2.3" gives [1, 2, 3]; missing or unreadable parts count as 0, and there are always at least three.
        public static IList<int> GetApplicationVersion(string version)
        {
            // A null version becomes "", which splits into one empty part and gives [0, 0, 0];
            // "2.x" gives [2, 0, 0].
            var numbers = (version ?? string.Empty).Split('.').Select(x =>
            {
                int number;
                return int.TryParse(x, out number) ? number : 0;
            }).ToList();
            while (numbers.Count < 3)
            {
                numbers.Add(0);
            }
            return numbers;
        }

        public IList<int> GetApplicationVersion()
        {
            return GetApplicationVersion(ApplicationVersion);
        }
    }
}
