/*
 * Backs the wizard page for security settings, using the SecuritySettings taken from the package
 * deploy service. Its only logic is LeavingViewByNextAction, which checks the autologin fields
 * when autologin is on and shows one error for the first check that fails.
 */
using System.ComponentModel.Composition;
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
    public class SecuritySettingsViewModel : ViewModel<ISecuritySettingsView>, IWizardViewModel
    {
        private SecuritySettings _securitySettings;
        private bool _isValid = true;
        /// <summary>
        /// Used only to show the validation errors.
        /// </summary>
        private readonly IPresentationService _presentationService;


        [ImportingConstructor]
        public SecuritySettingsViewModel(ISecuritySettingsView view, PackageDeployService packageDeployService, IPresentationService presentationService)
            : base(view)
        {
            ArgumentValidation.Validate("packageDeployService", packageDeployService);

            _presentationService = presentationService;
            SecuritySettings = packageDeployService.SecuritySettings;
        }

        public SecuritySettings SecuritySettings
        {
            get { return _securitySettings; }
            set { SetProperty(ref _securitySettings, value); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value); }
        }

        /// <summary>
        /// Checks run in order: username, then password, then confirmation. The first failure shows
        /// its message and returns true, so later checks are not reported. With autologin off,
        /// everything passes and false is returned.
        /// </summary>
        public bool LeavingViewByNextAction()
        {
            if (SecuritySettings.IsAuthenticationByAutologin)
            {
                // Null and empty both count as missing, while text made only of spaces passes.
                if (string.IsNullOrEmpty(SecuritySettings.UsernameForAutologin))
                {
                    _presentationService.ShowError(Resources.SecuritySettingsView_Auth_Autologin_Username_Missing);
                    return true;
                }
                
                if (string.IsNullOrEmpty(SecuritySettings.CleartextPasswordForAutologin))
                {
                    _presentationService.ShowError(Resources.SecuritySettingsView_Auth_Autologin_Password_Missing);
                    return true;
                }

                // The comparison is ordinal, so the password "abc" with the confirmation "ABC"
                // shows the mismatch message.
                if (SecuritySettings.CleartextPasswordForAutologin != SecuritySettings.ConfirmCleartextPasswordForAutologin)
                {
                    _presentationService.ShowError(Resources.SecuritySettingsView_Auth_Autologin_Password_Mismatch);
                    return true;
                }
            }

            return false;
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
