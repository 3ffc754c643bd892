// Stand-in for Unity namespaces the scripts only import (the engine is not rebuilt): they hold nothing the scripts call.
namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}

namespace UnityEngine.SocialPlatforms
{
    internal static class NamespaceMarker { }
}

namespace UnityEditor
{
    internal static class NamespaceMarker { }
}
