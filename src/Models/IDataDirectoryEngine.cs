/*
 * Contract for checking whether a data directory path is valid.
 */
namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    internal interface IDataDirectoryEngine
    {
        bool IsDataDirectoryValid(string dataDirectoryPath);
    }
}
