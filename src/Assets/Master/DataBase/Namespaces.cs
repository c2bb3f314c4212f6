// Namespaces that the game's files name in `using` lines and that hold none of the classes in this build.
namespace isddb { }
namespace MasterData { }
namespace Bfb.Proto { }
