using System.Collections.Generic;
using System.Collections.ObjectModel;
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Contracts.ViewModels;

namespace Scada.WebEngine.DeploymentTool.Contracts.Services
{
    /// <summary>
    /// Deploys a package of the web application.
    /// </summary>
    public interface IPackageDeployService
    {
        /// <summary>Gets the view-model of the deploy settings, once a package is selected.</summary>
        IWizardViewModel DeploySettingsViewModel { get; }

        /// <summary>Gets the view-model of the security settings, once a package is selected.</summary>
        IWizardViewModel SecuritySettingsViewModel { get; }

        /// <summary>Gets the service name.</summary>
        string ServiceName { get; }

        /// <summary>Gets a value indicating whether a deployment is possible.</summary>
        bool IsDeployPossible { get; }

        /// <summary>Gets the packages that can be deployed.</summary>
        IEnumerable<IPackage> AvailablePackages { get; }

        /// <summary>Selects the package to deploy.</summary>
        void SelectPackage(IPackage package);

        /// <summary>Validates the deployment.</summary>
        void Validate(IPackageProgress progress);

        /// <summary>Deploys the selected package.</summary>
        void Deploy(IPackageProgress progress);

        /// <summary>Validates the preconditions of a deployment; returns the error messages.</summary>
        Collection<string> ValidatePackagePreconditions();
    }
}
