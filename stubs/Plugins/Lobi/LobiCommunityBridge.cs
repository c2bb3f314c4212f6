// Stand-in for the Lobi community SDK's bridge (LobiCommunityBridge): there is no Lobi app to open, so it does nothing.
public class LobiCommunityBridge
{
    public void officialCommunityHandler() { }
}

// The SDK's namespace, named by a using line in the game; a namespace crosses to another assembly only with a type in it.
namespace LobiCore
{
    internal static class NamespaceMarker { }
}
