// Replacement for the DOTween plug-in: namespaces the scripts import but take nothing from.
namespace DG.Tweening.Core.Enums
{
}

namespace DG.Tweening.Plugins
{
}

namespace DG.Tweening.Plugins.Options
{
}
