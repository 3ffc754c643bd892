// Namespaces that scripts import with "using" although nothing they use is declared in them
// (the types they need are global). Each only has to exist.

namespace VeerYeast.Interface { }
namespace Valrivan { }
namespace VeerEnum { }
namespace VeerAssets { }
namespace RenlaVia { }
namespace VeerPlayer { }
namespace Veer.Proto { }
namespace Veer.Protobuf.Json { }
namespace Veer.Protobuf.Proto { }
namespace Veer.Sportsvision { }
namespace Veer.Sportsvision.Common { }
namespace Veer.Sportsvision.UI.Map { }
namespace Veer.VR.Contentplayer.Module { }
namespace Proto { }
namespace EntityProto { }
namespace ExpressFramework { }
namespace BelviLin { }
namespace BelnoRexNameSpace { }
