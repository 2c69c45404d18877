// Namespaces the plug-in files import (NormetixPluginManager, IDManager); no class of theirs is used.
namespace PluginManager.Common { }
namespace PluginManager.Settings { }
namespace Security { }
