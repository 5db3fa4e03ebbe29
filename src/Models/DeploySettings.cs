using System.ComponentModel.DataAnnotations;
using Microsoft.Win32;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Deployment.Properties;
using System;
using System.IO;
using System.Waf.Foundation;
using Environment = System.Environment;

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    /// <summary>
    /// Base class for settings.
    /// </summary>
    public class DeploySettings : ValidatableModel, IDeploySettings
    {
        private readonly IEnvironmentService _environmentService;
        private string _applicationName;
        private string _connectorHostName;
        private string _dataDirectoryPath;

        public DeploySettings(IEnvironmentService environmentService)
        {
            Scada.Common.ArgumentValidation.Validate("environmentService", environmentService);
            _environmentService = environmentService;
            ApplicationName = environmentService.GetSetting<string>("ApplicationName");
            ConnectorHostName = environmentService.GetSetting<string>("ConnectorHostName");
            DataDirectoryPath = environmentService.GetSetting<string>("DataDirectoryPath");
            if (string.IsNullOrEmpty(DataDirectoryPath))
            {
                // If no DataDirectoryPath is saved check for a installed zenon instance and use that data directory.
                RegistryKey zenonRegistryKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DRABEVAN\DataDir");
                if (zenonRegistryKey != null)
                {
                    var zenonDataPath = zenonRegistryKey.GetValue("UserData") as string;
                    zenonRegistryKey.Dispose();
                    if (!string.IsNullOrEmpty(zenonDataPath))
                    {
                        DataDirectoryPath = Path.Combine(zenonDataPath, "Web");
                    }
                }

                // If the zenon data path could not be retrieved use the common document folder.
                if (string.IsNullOrEmpty(DataDirectoryPath))
                {
                    DataDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                }
            }
        }

        /// <summary>
        /// Gets or sets the application name.
        /// </summary>
        /// <value>The application name.</value>
        /// <remarks>
        /// The save value can not contains invalid chars.
        /// The saved value is validated with the specified regulation expression. In addition it is required.
        /// </remarks>
        [Required(ErrorMessageResourceName = "Validation_ApplicationNameRequired", ErrorMessageResourceType = typeof(Resources))]
        [RegularExpression("^[^\":*/?#@%'<>|\\0\u0001\u0002\u0003\u0004\u0005\u0006\\a\\b\\t\\n\\v\\f\\r]+$", ErrorMessageResourceName = "Validation_ApplicationNameInvalid", ErrorMessageResourceType = typeof(Resources))]
        public string ApplicationName
        {
            get { return _applicationName; }
            set { SetPropertyAndValidate(ref _applicationName, value); }
        }

        /// <summary>
        /// Gets or sets the hostname of the connector.
        /// </summary>
        /// <value>The hostname of the connector.</value>
        /// <remarks>
        /// The saved value is validated with the specified regulation expression. In addition it is required.
        /// </remarks>
        [Required(ErrorMessageResourceName = "Validation_ConnectorHostNameRequired", ErrorMessageResourceType = typeof(Resources))]
        [RegularExpression(@"^((?=.{1,253}$)((?:[a-zA-Z0-9-]{1,63}\.)*[a-zA-Z0-9-]{1,63})|((?:[0-9]{1,3}\.){3}[0-9]{1,3}))$", ErrorMessageResourceName = "Validation_ConnectorHostNameInvalid", ErrorMessageResourceType = typeof(Resources))]
        public string ConnectorHostName
        {
            get { return _connectorHostName; }
            set { SetPropertyAndValidate(ref _connectorHostName, value); }
        }

        /// <summary>
        /// Gets and sets the path of the data directory of the Scada Web Engine.
        /// </summary>
        [Required(ErrorMessageResourceName = "Validation_DirectoryPathRequired", ErrorMessageResourceType = typeof(Resources))]
        [RegularExpression(@"^[^<>""|?*\x00-\x1f]+$", ErrorMessageResourceName = "Validation_DirectoryPathInvalid", ErrorMessageResourceType = typeof(Resources))]
        public string DataDirectoryPath
        {
            get { return _dataDirectoryPath; }
            set { SetPropertyAndValidate(ref _dataDirectoryPath, value); }
        }

        /// <summary>
        /// Raises the <see cref="E:System.ComponentModel.INotifyPropertyChanged.PropertyChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            Scada.Common.ArgumentValidation.Validate("e", e);
            base.OnPropertyChanged(e);
            if (e.PropertyName == "ApplicationName")
            {
                _environmentService.SaveSetting("ApplicationName", ApplicationName);
                return;
            }
            if (e.PropertyName == "ConnectorHostName")
            {
                _environmentService.SaveSetting("ConnectorHostName", ConnectorHostName);
                return;
            }
            if (e.PropertyName == "DataDirectoryPath")
            {
                _environmentService.SaveSetting("DataDirectoryPath", DataDirectoryPath);
            }
        }
    }
}
