// Stands in for the ArabicSupport text-shaping library, which src/ only imports (`using ArabicSupport;`).
// A namespace with no types can't be imported from another assembly, so it holds one internal placeholder type.
namespace ArabicSupport
{
    internal static class Placeholder
    {
    }
}
