// Stand-in for the Unity engine and outside libraries: namespaces that the scripts only name in `using` lines.
namespace UnityEngine.EventSystems { internal static class EventSystemsNamespace { } }
namespace UnityEngine.Rendering { internal static class RenderingNamespace { } }
namespace Rewired { internal static class RewiredNamespace { } }
namespace MovementEffects { internal static class MovementEffectsNamespace { } }
