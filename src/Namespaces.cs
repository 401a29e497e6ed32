// Namespaces that the first commit's files import but use no type of.
namespace Dalnoro.App.Audio { }
namespace Dalnoro.App.EasyCamera { }
namespace Dalnoro.App.EasyDropDown { }
namespace Dalnoro.App.HeroLimited { }
namespace Dalnoro.App.HotswapClasses { }
namespace Dalnoro.Ugi { }
namespace Qingame.Utils.ui { }
namespace Dalnoro.App.AssetHandle { }
namespace Dalnoro.App.Invasion { }
namespace Dalnoro.App.Quest { }
namespace Dalnoro.App.Utils { }
namespace Dalnoro.MountEx { }
namespace Dalnoro.Concursus.App.Audio { }
