using System.Waf.Foundation;

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    /// <summary>
    /// The base class for the remove settings
    /// </summary>
    public class RemoveSettings: ValidatableModel, IRemoveSettings
    {
        private string _applicationName;
        private string _version;

        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        public string ApplicationName
        {
            get { return _applicationName; }
            set { SetProperty(ref _applicationName, value); }
        }

        /// <summary>
        /// Gets or sets the version of the application.
        /// </summary>
        /// <value>The version.</value>
        public string Version
        {
            get { return _version; }
            set { SetProperty(ref _version, value); }
        }
    }
}
