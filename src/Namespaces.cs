// Namespaces that only a `using` names (EquipHandler, DebriefingPopup, MissionEvent, AdsUnity,
// SnsTwitter): none of their types is used, so each is declared here empty.
namespace Brilelia.ResourceCache { }
namespace Com.Fenlaria.Planetguy { }
namespace Tools.Sync { }
namespace Tools.TW { }
