using System.Collections.Generic;
using System.Collections.ObjectModel;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// Removes a deployed web application.
    /// </summary>
    public interface IApplicationRemoveService
    {
        /// <summary>Gets the view-model of the remove settings, once an application is selected.</summary>
        IWizardViewModel RemoveSettingsViewModel { get; }

        /// <summary>Gets the service name.</summary>
        string ServiceName { get; }

        /// <summary>Gets a value indicating whether a removal is possible.</summary>
        bool IsRemovePossible { get; }

        /// <summary>Gets the applications that can be removed.</summary>
        IEnumerable<IApplication> RemovableApplications { get; }

        /// <summary>Selects the application to remove.</summary>
        void SelectApplication(IApplication application);

        /// <summary>Removes the selected application.</summary>
        void Remove(IPackageProgress progress);

        /// <summary>Validates the preconditions of a removal; returns the error messages.</summary>
        Collection<string> ValidateApplicationPreconditions();
    }
}
