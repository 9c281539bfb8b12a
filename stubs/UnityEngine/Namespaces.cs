// Stands in for the engine namespaces UnityEngine.Networking and UnityEngine.SocialPlatforms, which src/ only imports.
// A namespace with no types can't be imported from another assembly, so each holds one internal placeholder type.
namespace UnityEngine.Networking
{
    internal static class Placeholder
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class Placeholder
    {
    }
}
