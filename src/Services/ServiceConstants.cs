/*
 * Holds a DLL path under the bin folder, written with a leading backslash.
 */
namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    internal static class ServiceConstants
    {
        public const string WEB_ENGINE_DLL = @"\bin\Scada.WebEngine.Data.dll";
    }
}
