using System.Waf.Applications;

namespace Scada.WebEngine.DeploymentTool.Deployment.Views
{
    /// <summary>
    /// The view of the remove settings.
    /// </summary>
    public interface IRemoveSettingsView : IView
    {
    }
}
