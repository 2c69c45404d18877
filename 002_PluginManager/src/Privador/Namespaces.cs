// The game's namespaces that the live challenges hub and the multiplayer manager import and whose
// members they don't use.
namespace Privador.Utility
{
}

namespace Privador.DataManagement
{
}

namespace Privador.StatsCalculations
{
}

namespace Privador.Plugins
{
}

// Namespaces the files import that hold none of the types they use.
namespace Privador.Ads { }
namespace Privador.Story { }
