/*
 * Contract for checking whether a connector host, given by name, is online.
 */
namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    internal interface IConnectorEngine
    {
        bool IsConnectorEngineOnline(string connectorHostName);
    }
}
