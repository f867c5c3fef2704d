// Stand-in for Melsatra.FreeIapService (the free-IAP server): nothing is free.
namespace Melsatra.FreeIapService
{
    public interface IFreeIapService
    {
    }

    public class FreeIapService : IFreeIapService
    {
        public void Init()
        {
        }
    }
}
