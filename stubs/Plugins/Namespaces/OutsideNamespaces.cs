// Stand-in for the namespaces of outside libraries that the game names only in using lines (no type of theirs is used).
// A namespace reaches another assembly only with a type in it, so each holds an internal marker.
namespace LitJson { internal static class NamespaceMarker { } }
namespace JsonFormatterPlus { internal static class NamespaceMarker { } }
namespace UMH { internal static class NamespaceMarker { } }
namespace Cassia { internal static class NamespaceMarker { } }
namespace I2.Loc { internal static class NamespaceMarker { } }
namespace Asyncoroutine { internal static class NamespaceMarker { } }
namespace UnchartedInput { internal static class NamespaceMarker { } }
namespace Purchase { internal static class NamespaceMarker { } }
namespace ACB { internal static class NamespaceMarker { } }
