// Stand-in for the maker's prompting and utility libraries: namespaces the add-in imports but takes no type from
// (com.garretra.util.log, com.garretra.collections, GARRETRA.ParameterPrompting.*, GARRETRA.Simulation.ParameterPrompting.*).
namespace com.garretra.prompts.values { }
namespace com.garretra.util.log { }
namespace com.garretra.collections { }
namespace GARRETRA.ParameterPrompting { }
namespace GARRETRA.ParameterPrompting.Model { }
namespace GARRETRA.ParameterPrompting.Runtime { }
namespace GARRETRA.ParameterPrompting.Contract { }
namespace GARRETRA.ParameterPrompting.Service { }
namespace GARRETRA.Simulation.ParameterPrompting { }
namespace GARRETRA.Simulation.ParameterPrompting.RunTime { }
