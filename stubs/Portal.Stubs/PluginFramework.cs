// Stand-in for Weikio.PluginFramework.Abstractions (not served by NuGet): only the type the module's constructors take.
namespace Weikio.PluginFramework.Abstractions
{
    public interface IPluginCatalog
    {
    }
}
