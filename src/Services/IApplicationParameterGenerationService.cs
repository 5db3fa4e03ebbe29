/*
 * Contract that combines the deploy settings and the security settings into one sequence of
 * package parameters.
 */
using Scada.Common.Deployment.Contracts.Models;
using Scada.WebEngine.DeploymentTool.Deployment.Models;
using System.Collections.Generic;

namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    internal interface IApplicationParameterGenerationService
    {
        IEnumerable<IPackageParameter> GenerateParameters(IDeploySettings deploySettings,
            ISecuritySettings securitySettings);
    }
}
