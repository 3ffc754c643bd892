// Stand-in for the SimpleJSON, Google.ProtocolBuffers and UnityEngine.UI.Extensions plug-ins: imported-only namespaces, no member of them is used.
namespace SimpleJSON
{
}

namespace Google.ProtocolBuffers
{
}

namespace UnityEngine.UI.Extensions
{
}
