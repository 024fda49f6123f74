// Stand-in for namespaces the scripts import without using them: UnityEngine.Events, UnityEngine.EventSystems (Unity 4.6) and AOT.
namespace UnityEngine.Events
{
	internal static class Placeholder { }
}

namespace UnityEngine.EventSystems
{
	internal static class Placeholder { }
}

namespace AOT
{
	internal static class Placeholder { }
}
