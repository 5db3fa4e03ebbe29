using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Deployment.Views
{
    /// <summary>
    /// The view of the security settings.
    /// </summary>
    public interface ISecuritySettingsView : IView
    {
    }
}
