/*
 * Read-write settings naming which application and version to remove.
 */
namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    public interface IRemoveSettings
    {
        string ApplicationName { get; set; }
        string Version { get; set; }
    }
}
