using Scada.WebEngine.DeploymentTool.Contracts.Views;

namespace Scada.WebEngine.DeploymentTool.Contracts.ViewModels
{
    /// <summary>
    /// The view-model of a page of the wizard.
    /// </summary>
    public interface IWizardViewModel
    {
        /// <summary>Gets the view of the page.</summary>
        object View { get; }

        /// <summary>Gets a value indicating whether the page is valid.</summary>
        bool IsValid { get; }

        /// <summary>Called when the user leaves the page with Next; returns true to stay on the page.</summary>
        bool LeavingViewByNextAction();

        /// <summary>Called when the user reaches the page with Next.</summary>
        void ReachViewByNextAction(IAutoNextView autoNextView, WizardType wizardType);
    }
}
