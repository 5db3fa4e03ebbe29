#define CODE_ANALYSIS

using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Scada.WebEngine.DeploymentTool.Deployment.Models;
using Scada.WebEngine.DeploymentTool.Deployment.Properties;
using Scada.WebEngine.DeploymentTool.Deployment.ViewModels;
using Scada.Common.Deployment.Contracts.Models;
using Scada.Common.Deployment.Enums.Models;
using Scada.Common.Deployment.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using NLog;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    [Export(typeof(IPackageDeployService))]
    [Export]
    public class PackageDeployService : IPackageDeployService
    {
        /// <summary>
        /// Gets the progress logger
        /// </summary>
        private static readonly Logger ProgressLogger = LogManager.GetLogger("ProgressLogger");

        /// <summary>
        /// Gets the validation logger
        /// </summary>
        private static readonly Logger ValidationLogger = LogManager.GetLogger("ValidationLogger");

        /// <summary>
        /// Contains reference to the service for validating package preconditions.
        /// </summary>
        private readonly ValidatePreconditionService _validatePreconditionService;
        
        /// <summary>
        /// Contains reference to the composition container.
        /// </summary>
        private readonly CompositionContainer _compositionContainer;

        /// <summary>
        /// Contains reference to the certificate engine.
        /// </summary>
        private readonly ICertificateEngine _certificateEngine;

        /// <summary>
        /// Contains reference to the IIS engine.
        /// </summary>
        private readonly IIisEngine _iisEngine;

        /// <summary>
        /// Contains reference to the data directory engine.
        /// </summary>
        private readonly IDataDirectoryEngine _dataDirectoryEngine;

        /// <summary>
        /// Contains reference to the deployment engine.
        /// </summary>
        private readonly IDeploymentEngine _deploymentEngine;

        /// <summary>
        /// Contains reference to the connector engine.
        /// </summary>
        private readonly IConnectorEngine _connectorEngine;

        /// <summary>
        /// Contains the collection of application packages, containing the deployment elements of the web-application.
        /// </summary>
        private readonly List<IPackage> _availablePackages;

        /// <summary>
        /// Contains reference to the selected application package, containing the deployment elements of the web-application.
        /// </summary>
        private IPackage _selectedPackage;

        private DeploySettingsViewModel _deploySettingsViewModel;

        private SecuritySettingsViewModel _securitySettingsViewModel;

        private IApplicationParameterGenerationService parameterGenerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="PackageDeployService"/> class.
        /// </summary>
        /// <param name="compositionContainer">The MEF composition container.</param>
        /// <param name="environmentService">The environment service.</param>
        /// <param name="certificateEngine">The certificate engine.</param>
        /// <param name="iisEngine">The IIS engine.</param>
        /// <param name="dataDirectoryEngine">The data directory engine.</param>
        /// <param name="deploymentEngine">The package deployment.</param>
        /// <param name="connectorEngine">The connector client.</param>
        /// <param name="paramGenerator">The application parameter generator.</param>
        [ImportingConstructor]
        internal PackageDeployService(CompositionContainer compositionContainer, IEnvironmentService environmentService, ICertificateEngine certificateEngine, IIisEngine iisEngine,
                                      IDataDirectoryEngine dataDirectoryEngine, IDeploymentEngine deploymentEngine, IConnectorEngine connectorEngine, IApplicationParameterGenerationService paramGenerator)
        {
            _validatePreconditionService = new ValidatePreconditionService(iisEngine, deploymentEngine);
            _compositionContainer = compositionContainer;
            _certificateEngine = certificateEngine;
            _iisEngine = iisEngine;
            _dataDirectoryEngine = dataDirectoryEngine;
            _deploymentEngine = deploymentEngine;
            _connectorEngine = connectorEngine;
            parameterGenerator = paramGenerator;

            var pm = new PackageManager(new PackageFileInfo(), new ApplicationDirectoryList());
            _availablePackages = pm.AvailablePackages();

            DeploySettings = new DeploySettings(environmentService);
            DeploySettings.Validate();
            SecuritySettings = new SecuritySettings();
            SecuritySettings.Validate();
        }

        /// <summary>
        /// Gets the view-model associated with the Application properties user-interface.
        /// </summary>
        /// <value>The reference to the Application properties view-model.</value>
        public IWizardViewModel DeploySettingsViewModel
        {
            get { return _selectedPackage != null ? _deploySettingsViewModel : null; }
        }

        /// <summary>
        /// Gets the view-model associated with the security settings user-interface.
        /// </summary>
        /// <value>The reference to the security settings view-model.</value>
        public IWizardViewModel SecuritySettingsViewModel
        {
            get { return _selectedPackage != null ? _securitySettingsViewModel : null; }
        }

        /// <summary>
        /// Gets the service name, which is the assembly version.
        /// </summary>
        /// <value>The service name.</value>
        public string ServiceName
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        /// <summary>
        /// Gets the Settings for the deployment.
        /// </summary>
        /// <value>The settings.</value>
        public DeploySettings DeploySettings { get; }

        /// <summary>
        /// Gets the security settings for the deployment.
        /// </summary>
        /// <value>The settings.</value>
        public SecuritySettings SecuritySettings { get; }

        /// <summary>
        /// Is deploying of an Package possible
        /// </summary>
        public bool IsDeployPossible { get; private set; }

        /// <summary>
        /// Gets the collection of web-applications.
        /// </summary>
        /// <value>The web-applications collection.</value>
        public IEnumerable<IPackage> AvailablePackages
        {
            get { return _availablePackages; }
        }
        
        /// <summary>
        /// Selects the package.
        /// </summary>
        /// <param name="package">The package.</param>
        /// <exception cref="System.ArgumentNullException">package is null or empty</exception>
        /// <exception cref="PackageDeployException">Package not found!</exception>
        public void SelectPackage(IPackage package)
        {
            Common.ArgumentValidation.Validate(nameof(package), package);

            if (_availablePackages.IndexOf(package) == -1)
            {
                throw new PackageDeployException("Package not found!");
            }

            _selectedPackage = package;
            _deploySettingsViewModel = _compositionContainer.GetExportedValue<DeploySettingsViewModel>();
            _securitySettingsViewModel = _compositionContainer.GetExportedValue<SecuritySettingsViewModel>();
        }

        /// <summary>
        /// Validates the progress by checking the application name and the application pool name etc.
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <exception cref="System.ArgumentNullException">progress is null or empty</exception>
        /// <exception cref="PackageDeployException">Package not selected!</exception>
        public void Validate(IPackageProgress progress)
        {
            Common.ArgumentValidation.Validate(nameof(progress), progress);

            if (_selectedPackage == null)
            {
                throw new PackageDeployException("Validate: Package not selected!");
            }
            try
            {
                bool operationSucceeded = true;
                bool errorOccured = false;
                progress.ReportProgress(0, Resources.PackageDeployService_ValidationStarted);

                progress.ReportProgress(10, Resources.PackageDeployService_ValidatingApplicationName);
                bool applicationNameValidationSucceeded =
                    _iisEngine.GetApplications(_availablePackages, ServiceConstants.WEB_ENGINE_DLL)
                        .All(x => string.Compare(x.Name, "/" + DeploySettings.ApplicationName, StringComparison.OrdinalIgnoreCase) != 0);

                if (!applicationNameValidationSucceeded)
                {
                    ValidationLogger.Error(Resources.PackageDeployService_AppNameUsed, DeploySettings.ApplicationName);
                    errorOccured = true;
                }
                operationSucceeded = operationSucceeded && applicationNameValidationSucceeded;

                progress.ReportProgress(20, Resources.PackageDeployService_ValidatingAppPool);
                bool existingAppPool = _iisEngine.IsAppPoolExistingFromApplicationName(DeploySettings.ApplicationName);

                if (existingAppPool)
                {
                    ValidationLogger.Error(Resources.PackageDeployService_AppPoolNameUsed, _iisEngine.GetAppPoolNameFromApplicationName(DeploySettings.ApplicationName));
                    errorOccured = true;
                }

                operationSucceeded = operationSucceeded && !existingAppPool;

                progress.ReportProgress(30, Resources.PackageDeployService_ValidatingDataDir);
                operationSucceeded &= 
                _dataDirectoryEngine.IsDataDirectoryValid(DeploySettings.DataDirectoryPath);

                progress.ReportProgress(40, Resources.PackageDeployService_ValidatingConnector);
                operationSucceeded &= 
                _connectorEngine.IsConnectorEngineOnline(DeploySettings.ConnectorHostName);
                progress.ReportProgress(100, Resources.PackageDeployService_ValidationCompleted);
                progress.IsSuccessfull = operationSucceeded;
                progress.IsErrorOccurred = errorOccured;
            }
            catch (Exception ex)
            {
                ValidationLogger.Error(ex.Message);
                progress.ReportProgress(100, Resources.PackageDeployService_ValidationFailed);
                progress.IsSuccessfull = false;
                progress.IsErrorOccurred = true;
            }
        }

        /// <summary>
        /// Deploys the specified web-application.
        /// </summary>
        /// <param name="progress">The progress.</param>
        /// <exception cref="System.ArgumentNullException">progress is null or empty</exception>
        /// <exception cref="PackageDeployException">Package not selected!</exception>
        public void Deploy(IPackageProgress progress)
        {
            Common.ArgumentValidation.Validate(nameof(progress), progress);
            if (_selectedPackage == null)
            {
                throw new PackageDeployException("Deploy: Package not selected!");
            }
            try
            {
                progress.ReportProgress(10, Resources.PackageDeployService_DeployStarted);
                progress.ReportProgress(20, Resources.PackageDeployService_ConfiguratingIIS);
                
                if (SecuritySettings.IsGenCertificateEnabled)
                {
                    progress.ReportProgress(25, Resources.PackageDeployService_CreatingCertAndEnableHttps);
                    var newCertificate = _certificateEngine.CreateCertificate();
                    _iisEngine.EnableHttpsBinding(DeploySettings.ApplicationName, newCertificate);
                }
                _iisEngine.SetRequireSsl(DeploySettings.ApplicationName, true);

                progress.ReportProgress(50, Resources.PackageDeployService_Deploying);

                var deployResult = _deploymentEngine.Deploy(_selectedPackage.Path, DeploySettings.ApplicationName, parameterGenerator.GenerateParameters(DeploySettings, SecuritySettings), false);
                
                progress.ReportProgress(90, Resources.PackageDeployService_CreatingAppPool);
                _iisEngine.CreateOrReuseAppPoolFromApplicationName(DeploySettings.ApplicationName, ApplicationPoolRuntimeVersion.VERSION_4, true);
                if (deployResult.Errors > 0)
                {
                    progress.IsErrorOccurred = true;
                    progress.ReportProgress(100, Resources.PackageDeployService_DeployFailed);
                }
                else
                {
                    progress.ReportProgress(100, Resources.PackageDeployService_DeployCompleted);
                    progress.IsErrorOccurred = false;
                }
            }
            catch (Exception e)
            {
                ProgressLogger.Error(e.Message);
                progress.ReportProgress(100, Resources.PackageDeployService_DeployFailed);
                progress.IsErrorOccurred = true;
            }
        }

        /// <summary>
        /// Validates the package preconditions.
        /// </summary>
        /// <returns>Returns the collection of error messages; it is empty if validation was successful.</returns>
        public Collection<string> ValidatePackagePreconditions()
        {
            Collection<string> installCheckErrors = _validatePreconditionService.ValidatePreconditions();
            IsDeployPossible = !installCheckErrors.Any();

            if (_validatePreconditionService.IisInstallState == IisInstallCheckStates.Ok)
            {
                SecuritySettings.IsExistingConfigUsable = _iisEngine.IsHttpsBindingValid();
            }

            if (SecuritySettings.IsExistingConfigUsable)
            {
                SecuritySettings.IsUseExistingConfigEnabled = true;
            }
            else
            {
                SecuritySettings.IsGenCertificateEnabled = true;
            }

            SecuritySettings.IsAuthenticationByUsernameAndPassword = true;
            SecuritySettings.IsAuthenticationByAutologin = false;

            return installCheckErrors;
        }

    }
}
