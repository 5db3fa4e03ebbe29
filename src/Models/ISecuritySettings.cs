/*
 * Read-write security options: whether to generate a certificate, whether an existing
 * configuration can be and is to be reused, and whether login uses username and password or
 * autologin credentials.
 */
namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    public interface ISecuritySettings
    {
        bool IsGenCertificateEnabled { get; set; }
        bool IsExistingConfigUsable { get; set; }
        bool IsUseExistingConfigEnabled { get; set; }

        bool IsAuthenticationByUsernameAndPassword { get; set; }
        bool IsAuthenticationByAutologin { get; set; }
        string UsernameForAutologin { get; set; }
        string CleartextPasswordForAutologin { get; set; }
        string ConfirmCleartextPasswordForAutologin { get; set; }
    }
}
