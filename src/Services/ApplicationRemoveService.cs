/*
 * Removes an installed WebEngine application from IIS. The constructor builds the list of
 * removable applications once, by matching IIS applications against the available packages and
 * keeping only those flagged as WebEngine. A caller then picks one with SelectApplication, which
 * fills RemoveSettings and resolves the settings view model. Remove must come after that: it stops
 * the application's pool, removes the deployment and then removes the pool, reporting progress and
 * errors through the progress object. ValidateApplicationPreconditions decides IsRemovePossible.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using NLog;
using Scada.Common;
using Scada.Common.Deployment.Contracts.Models;
using Scada.Common.Deployment.Models;
using Scada.WebEngine.DeploymentTool.Contracts;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Scada.WebEngine.DeploymentTool.Deployment.Models;
using Scada.WebEngine.DeploymentTool.Deployment.Properties;
using Scada.WebEngine.DeploymentTool.Deployment.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    [Export(typeof(IApplicationRemoveService))]
    [Export]
    public class ApplicationRemoveService : IApplicationRemoveService
    {
        private readonly ValidatePreconditionService _validatePreconditionService;
        private readonly CompositionContainer _compositionContainer;
        private readonly IIisEngine _iisEngine;
        private readonly IDeploymentEngine _deploymentEngine;
        /// <summary>
        /// Taken from the container on each SelectApplication call, and null until the first one.
        /// </summary>
        private RemoveSettingsViewModel _removeSettingsViewModel;
        private readonly List<IApplication> _removableApplications;
        private IApplication _selectedApplication;
        private static readonly Logger ProgressLogger = LogManager.GetLogger("ProgressLogger");
        private static readonly Logger ValidationLogger = LogManager.GetLogger("ValidationLogger");

        [ImportingConstructor]
        internal ApplicationRemoveService(CompositionContainer compositionContainer, IIisEngine iisEngine, IDeploymentEngine deploymentEngine)
        {
            _validatePreconditionService = new ValidatePreconditionService(iisEngine, deploymentEngine);
            _compositionContainer = compositionContainer;
            _iisEngine = iisEngine;
            _deploymentEngine = deploymentEngine;

            RemoveSettings = new RemoveSettings();
            _removableApplications = new List<IApplication>();

            // The list is filled only here, so applications installed later are not seen by this
            // instance.
            FindInstalledAppForRemove();
            RemoveSettings.Validate();
        }

        public IWizardViewModel RemoveSettingsViewModel
        {
            get { return _selectedApplication == null ? null : _removeSettingsViewModel; }
        }

        public string ServiceName
        {
            get { return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }

        public RemoveSettings RemoveSettings { get; }

        public bool IsRemovePossible { get; private set; }

        public IEnumerable<IApplication> RemovableApplications 
        {
            get { return _removableApplications; }
        }

        public void SelectApplication(IApplication application)
        {
            ArgumentValidation.Validate("application", application);

            // Accepts only an application found in RemovableApplications, matched by IndexOf
            // through Equals.
            if (_removableApplications.IndexOf(application) == -1)
            {
                throw new ApplicationRemoveException("Application not found!");
            }
            
            _selectedApplication = application;
            // Leading slashes are stripped, so "/Plant" becomes "Plant". This name then identifies
            // the app pool and the deployment in Remove.
            RemoveSettings.ApplicationName = _selectedApplication.Name.TrimStart('/');
            RemoveSettings.Version = _selectedApplication.WebEngineVersion;

            _removeSettingsViewModel = _compositionContainer.GetExportedValue<RemoveSettingsViewModel>();
        }

        public void Remove(IPackageProgress progress)
        {
            ArgumentValidation.Validate("progress", progress);
            
            if (_selectedApplication == null)
            {
                throw new ApplicationRemoveException("Remove: Package not selected!");
            }

            progress.ReportProgress(10, Resources.PackageDeployService_RemoveStarted);

            try
            {
                progress.ReportProgress(0, Resources.PackageDeployService_StoppingAppPool);

                _iisEngine.StopAppPoolFromApplicationName(RemoveSettings.ApplicationName);

                var result = _deploymentEngine.RemoveDeployment(_selectedApplication.Package.Path, RemoveSettings.ApplicationName, false);
                // Any reported error ends the run here, before the app pool is removed, and marks
                // the progress as failed.
                if (result.Errors > 0)
                {
                    progress.IsErrorOccurred = true;
                    progress.ReportProgress(100, Resources.PackageDeployService_RemoveFailed);
                    return;
                }

                progress.ReportProgress(80, Resources.PackageDeployService_RemovingAppPool);

                _iisEngine.RemoveAppPoolFromApplicationName(RemoveSettings.ApplicationName);

                progress.ReportProgress(100, Resources.PackageDeployService_RemoveCompleted);
                progress.IsErrorOccurred = false;
            }
            catch (Exception exception)
            {
                // Exceptions from IIS or the deployment engine are logged and turned into a failed
                // progress report, so they do not reach the caller.
                ProgressLogger.Error(exception.Message);
                progress.ReportProgress(100, Resources.PackageDeployService_RemoveFailed);
                progress.IsErrorOccurred = true;
            }
        }


        private void FindInstalledAppForRemove()
        {
            // Package locations come from the registry-based directory list, and IIS applications
            // are matched against them using the WEB_ENGINE_DLL constant.
            var pm = new PackageManager(new PackageFileInfo(), new ApplicationDirectoryList()); 

            foreach (var app in _iisEngine.GetApplications(pm.AvailablePackages(), ServiceConstants.WEB_ENGINE_DLL).Where(application => application.IsWebEngine))
            {
                _removableApplications.Add(app);
            }
        }


        public Collection<string> ValidateApplicationPreconditions()
        {
            Collection<string> validateResult = _validatePreconditionService.ValidatePreconditions();
            bool isReady = !validateResult.Any();
            // Removal needs an empty precondition result and a non-empty application name. Before
            // SelectApplication sets the name, this can stay false even when all preconditions
            // pass.
            IsRemovePossible = isReady && !string.IsNullOrEmpty(RemoveSettings.ApplicationName);
            return validateResult;
        }
    }
}
