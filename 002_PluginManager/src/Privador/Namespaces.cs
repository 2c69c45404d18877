// Namespaces the files import that hold none of the types they use.
namespace Privador.Ads { }
namespace Privador.Story { }
