// Namespaces the game's files import with using; none of their types is used, so each only has to
// exist (an empty declaration is enough for using).
namespace Game.UI { }

namespace Logic { }

namespace Tool { }

namespace ZENBETOR { }

namespace SeldaLor.Common.Extensions.UI { }

namespace GameEventData { }

namespace GameAttackData { }
