using Scada.WebEngine.DeploymentTool.Deployment.Models;
using Scada.WebEngine.DeploymentTool.Deployment.Properties;
using Scada.Common.Deployment.Contracts.Models;
using Scada.Common.Deployment.Enums.Models;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    /// <summary>
    /// This service validates the preconditions for package deploying.
    /// </summary>
    internal class ValidatePreconditionService
    {
        /// <summary>
        /// Contains reference to the IIS engine.
        /// </summary>
        private readonly IIisEngine _iisEngine;

        /// <summary>
        /// Contains reference to the deployment engine.
        /// </summary>
        private readonly IDeploymentEngine _deploymentEngine;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidatePreconditionService"/> class.
        /// </summary>
        /// <param name="iisEngine">The IIS engine.</param>
        /// <param name="deploymentEngine">The deployment engine.</param>
        [ImportingConstructor]
        internal ValidatePreconditionService(IIisEngine iisEngine, IDeploymentEngine deploymentEngine)
        {
            _iisEngine = iisEngine;
            _deploymentEngine = deploymentEngine;
        }

        /// <summary>
        /// Gets the state of the IIS install.
        /// </summary>
        /// <value>The state of the IIS install.</value>
        public IisInstallCheckStates IisInstallState { get; private set; }

        /// <summary>
        /// Validates the package preconditions.
        /// </summary>
        /// <returns>Returns the collection of error messages; it is empty if validation was successful.</returns>
        public Collection<string> ValidatePreconditions()
        {
            var installCheckErrors = new Collection<string>();

            if (!_deploymentEngine.IsMsDeployInstalled())
            {
                installCheckErrors.Add(Resources.PackageDeployService_Prerequisite_WebDeployMissing);
            }

            IisInstallState = _iisEngine.CheckIsIIsInstalled();
            if (IisInstallState != IisInstallCheckStates.Ok)
            {
                if (IisInstallState == IisInstallCheckStates.IisNotInstalled)
                {
                    installCheckErrors.Add(Resources.PackageDeployService_Prerequisite_IISInstallationMissing);
                }

                if (IisInstallState == IisInstallCheckStates.IisVersionTooLow)
                {
                    installCheckErrors.Add(Resources.PackageDeployService_Prerequisite_IisWrongVersion);
                }
            }

            return installCheckErrors;
        }


    }
}
