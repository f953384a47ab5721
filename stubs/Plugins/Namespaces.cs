// Stand-in for three SDK namespaces that src names only in a `using` (Anti-Cheat Toolkit,
// Chartboost, Adfurikun). A namespace reaches another assembly only through a type in it, so each
// holds one empty internal anchor.
namespace CodeStage.AntiCheat.ObscuredTypes { internal static class NamespaceAnchor { } }

namespace ChartboostSDK { internal static class NamespaceAnchor { } }

namespace Furikun { internal static class NamespaceAnchor { } }
