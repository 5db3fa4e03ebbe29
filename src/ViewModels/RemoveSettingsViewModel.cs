/*
 * Backs the wizard page that shows the removal settings, taking its RemoveSettings from the remove
 * service. It adds no checks of its own: LeavingViewByNextAction always returns false, and IsValid
 * stays true unless it is set from outside.
 */
using System.ComponentModel.Composition;
using System.Waf.Applications;
using Scada.Common;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;
using Scada.WebEngine.DeploymentTool.Contracts.Views;
using Scada.WebEngine.DeploymentTool.Deployment.Models;
using Scada.WebEngine.DeploymentTool.Deployment.Services;
using Scada.WebEngine.DeploymentTool.Deployment.Views;

namespace Scada.WebEngine.DeploymentTool.Deployment.ViewModels
{
    [Export]
    public class RemoveSettingsViewModel : ViewModel<IRemoveSettingsView>, IWizardViewModel
    {
        private RemoveSettings _removeSettings;
        private bool _isValid = true;

        [ImportingConstructor]
        public RemoveSettingsViewModel(IRemoveSettingsView view, ApplicationRemoveService applicationRemoveService)
            : base(view)
        {
            ArgumentValidation.Validate("applicationRemoveService", applicationRemoveService);
            // The service's RemoveSettings gets its application name and version from
            // SelectApplication.
            RemoveSettings = applicationRemoveService.RemoveSettings;
        }


        public RemoveSettings RemoveSettings
        {
            get { return _removeSettings; }
            set { SetProperty(ref _removeSettings, value); }
        }

        public bool IsValid
        {
            get { return _isValid; }
            set { SetProperty(ref _isValid, value); }
        }

        /// <summary>
        /// Always false, unlike the deploy and security pages, which return true when one of their
        /// checks fails.
        /// </summary>
        public bool LeavingViewByNextAction()
        {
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
