/*
 * Holds a UserService that is resolved from the Melsatra service container on first access and
 * cached, along with Init and logging entry points.
 */
using ZALNOLOR.Business.Services;
using Melsatra;
using ZALNOLOR.Business.Managers;
using Facebook.Unity;

namespace ZALNOLOR.Services
{
	public class StatisticsService
	{
		UserService _UserService;
		long _stockValue;
		long _resourceValue;

		public UserService UserService
		{
			get
			{
				// The first access calls Resolve, and later accesses reuse the cached instance.
				if (_UserService == null)
				{
					_UserService = Melsatra.SC.Resolve<UserService>();
				}
				return _UserService;
			}
		}


		public StatisticsService()
		{
		}

        public void Init()
        {
			
		}

        public void LogInitGame()
        {

		}

        public void LogProgression()
        {
		}       
	}
}
