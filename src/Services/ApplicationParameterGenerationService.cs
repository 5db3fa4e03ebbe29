/*
 * Turns the deploy and security settings into the named parameters passed to a package deployment.
 * The connector host and the data directory are always emitted. When autologin is chosen, the
 * username and an encrypted password are added, which gives four parameters instead of two.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Scada.Common;
using Scada.Common.Deployment.Contracts.Models;
using Scada.Common.Deployment.Models;
using Scada.WebEngine.CryptShared;
using Scada.WebEngine.DeploymentTool.Deployment.Models;



namespace Scada.WebEngine.DeploymentTool.Deployment.Services
{
    [Export(typeof(IApplicationParameterGenerationService))]
    class ApplicationParameterGenerationService : IApplicationParameterGenerationService
    {
        public IEnumerable<IPackageParameter> GenerateParameters(IDeploySettings deploySettings, ISecuritySettings securitySettings)
        {
            ArgumentValidation.Validate("deploySettings", deploySettings);
            ArgumentValidation.Validate("securitySettings", securitySettings);

            var parameterCollection = new List<IPackageParameter>();
            parameterCollection.Add(new PackageParameter("ConnectorServerAddress", deploySettings.ConnectorHostName));
            parameterCollection.Add(new PackageParameter("DataDirectoryPath", deploySettings.DataDirectoryPath));

            if (securitySettings.IsAuthenticationByAutologin)
            {
                parameterCollection.Add(new PackageParameter("AutoLogin_Username", securitySettings.UsernameForAutologin));
                // The cleartext password is encrypted with the fixed autologin key pair, and only
                // the encrypted result is put into the parameter list.
                string passHashForAutoLogin = PasswordCrypt.EncryptPasswort(securitySettings.CleartextPasswordForAutologin, KeysForAutologin.ServerHash, KeysForAutologin.ClientHash);
                parameterCollection.Add(new PackageParameter("AutoLogin_Password", passHashForAutoLogin));
            }

            return parameterCollection;
        }
    }
}
