/*
 * Backs the wizard page where deployment settings are edited, using the DeploySettings taken from
 * the package deploy service. A browse command lets the user pick the data directory.
 * LeavingViewByNextAction checks that directory before the wizard moves on and offers to create it
 * when it is missing.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Waf.Applications;
using Scada.Common;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts.Views;
using Scada.WebEngine.DeploymentTool.Contracts.Services;
using Scada.WebEngine.DeploymentTool.Deployment.Models;
using Scada.WebEngine.DeploymentTool.Deployment.Properties;
using Scada.WebEngine.DeploymentTool.Deployment.Services;
using Scada.WebEngine.DeploymentTool.Deployment.Views;

namespace Scada.WebEngine.DeploymentTool.Deployment.ViewModels
{
    [Export]
    public class DeploySettingsViewModel : ViewModel<IDeploySettingsView>, IWizardViewModel
    {
        private readonly IPresentationService _presentationService;
        private DeploySettings _deploySettings;
        private bool _isValid = true;


        [ImportingConstructor]
        public DeploySettingsViewModel(IDeploySettingsView view, IPresentationService presentationService, PackageDeployService packageDeployService) : base(view) 
        {
            ArgumentValidation.Validate("packageDeployService", packageDeployService);
            _presentationService = presentationService;
            BrowseDataDirectoryCommand = new DelegateCommand(OnBrowseDataDirectoryCommand);
            DeploySettings = packageDeployService.DeploySettings;
            // The starting validity comes from the service's IsDeployPossible at construction time
            // and is not read again later.
            _isValid = packageDeployService.IsDeployPossible;
        }


        

        private void OnBrowseDataDirectoryCommand(object obj)
        {
            // The folder dialog opens at the machine-wide application data folder, for example
            // C:\ProgramData on a default Windows install.
            string commonDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            BrowseFolderDialogResult result = _presentationService.ShowBrowseFolderDialog(commonDataPath);

            if (!result.IsValid)
            {
                return;
            }

            // A relative selection is turned into an absolute path before it is stored.
            DeploySettings.DataDirectoryPath = Path.GetFullPath(result.SelectedDirectoryPath);
        }
        public DelegateCommand BrowseDataDirectoryCommand { get; private set; }

        public DeploySettings DeploySettings
        {
            get { return _deploySettings; }
            set { SetProperty(ref _deploySettings, value); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value); }
        }

        /// <summary>
        /// Returns false when the data directory exists or was created. Returns true after an
        /// access error, when the user declines creation, or when creation fails.
        /// </summary>
        public bool LeavingViewByNextAction()
        {
            try
            {
                if (Directory.Exists(DeploySettings.DataDirectoryPath))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                // An exception while checking the path shows an access error and returns true
                // without offering to create the directory.
                _presentationService.ShowError(Resources.DeploySettingsViewModel_DirectoryAccessFailed);
                return true;
            }

            if (_presentationService.ShowCreateCancelQuestion(string.Format(Resources.DeploySettingsViewModel_CreateDirectoryMessage, DeploySettings.DataDirectoryPath)))
            {
                try
                {
                    Directory.CreateDirectory(DeploySettings.DataDirectoryPath);
                    return false;
                }
                catch (Exception ex)
                {
                    // The exception text is put into the message, and control then falls through
                    // to return true.
                    _presentationService.ShowError(string.Format(Resources.DeploySettingsViewModel_DirectoryCreationFailed, ex));
                }
            }

            return true;

        }

        public void ReachViewByNextAction(IAutoNextView autoNextView, WizardType wizardType)
        {
        }

        object IWizardViewModel.View 
        { 
            get { return View; } 
        }
    }
}
