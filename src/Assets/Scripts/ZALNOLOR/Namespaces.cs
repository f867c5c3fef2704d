// Namespaces of the game that its files import and use nothing from.
namespace ZALNOLOR.Config
{
}

namespace ZALNOLOR.Util
{
}

namespace ZALNOLOR.Logic
{
}

namespace ZALNOLOR.Controllers
{
}

namespace ZALNOLOR.Databases
{
}

namespace ZALNOLOR.Business.Services
{
}

namespace ZALNOLOR.Business.Managers
{
}
