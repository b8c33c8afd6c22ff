// Stand-ins for the SDK and profiler namespaces that the scripts import; no type of them is used.
namespace STGSDK { }
namespace CodeStage.PerformanceMonitor.ProfilerTools { }
