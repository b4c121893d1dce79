// Namespaces that some scripts import (using) but take no type from.
namespace MadCommons { }
namespace MadCommons.MadString { }
namespace MadCommons.MadUnity { }
namespace MadCommons.MadDB { }
namespace AssemblyCSharp { }
