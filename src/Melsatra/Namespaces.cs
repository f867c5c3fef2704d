// Namespaces of the framework that the game's files import and use nothing from.
namespace Melsatra.Unity
{
}

namespace Melsatra.Rendering
{
}

namespace Melsatra.Data.Logic
{
}

namespace Melsatra.AdsService.Logic
{
}
