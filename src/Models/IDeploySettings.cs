/*
 * Read-write settings naming the application, connector host and data directory for a deployment.
 */
namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    public interface IDeploySettings
    {
        string ApplicationName { get; set; }
        string ConnectorHostName { get; set; }
        string DataDirectoryPath { get; set; }
    }
}
