using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Deployment.Views
{
    /// <summary>
    /// The view of the deploy settings.
    /// </summary>
    public interface IDeploySettingsView : IView
    {
    }
}
