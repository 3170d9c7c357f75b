// Stand-in for the RVP (Randomation Vehicle Physics) and FIMSpace asset namespaces, which DriveController only imports.
namespace RVP
{
    // Placeholder so the namespace exists; nothing from RVP is used.
    internal static class RvpPlaceholder
    {
    }
}

namespace FIMSpace.Basics
{
    // Placeholder so the namespace exists; nothing from FIMSpace.Basics is used.
    internal static class BasicsPlaceholder
    {
    }
}
