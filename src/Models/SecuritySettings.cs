/*
 * Holds the security choices of the deployment: certificate generation, reuse of an existing
 * configuration, the authentication mode, and the autologin credentials. Each property stores its
 * value in a backing field through SetProperty, which raises a change notification when the value
 * changes.
 */
using System.Waf.Foundation;

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
    /// <summary>
    /// Base class of security settings.
    /// </summary>
    public class SecuritySettings : ValidatableModel, ISecuritySettings
    {
        /// <summary>
        /// Every field starts as false or null until a setter assigns it; nothing here reads the
        /// registry or stored settings.
        /// </summary>
        private bool _isGenCertificateEnabled;
        private bool _isExistingConfigUsable;
        private bool _isUseExistingConfigEnabled;
        private bool _isAuthenticationByUsernameAndPassword;
        private bool _isAuthenticationByAutologin;
        private string _usernameForAutologin;
        private string _cleartextPasswordForAutologin;
        private string _confirmCleartextPasswordForAutologin;

        /// <summary>
        /// SetProperty, unlike SetPropertyAndValidate, runs no data-annotation validation, and this
        /// class declares no validation attributes.
        /// </summary>
        public bool IsGenCertificateEnabled
        {
            get { return _isGenCertificateEnabled; }
            set { SetProperty(ref _isGenCertificateEnabled, value); }
        }

        public bool IsExistingConfigUsable
        {
            get { return _isExistingConfigUsable; }
            set { SetProperty(ref _isExistingConfigUsable, value); }
        }

        public bool IsUseExistingConfigEnabled
        {
            get { return _isUseExistingConfigEnabled; }
            set { SetProperty(ref _isUseExistingConfigEnabled, value); }
        }

        /// <summary>
        /// The two authentication flags are independent fields, so any combination of true and
        /// false can be stored.
        /// </summary>
        public bool IsAuthenticationByUsernameAndPassword
        {
            get { return _isAuthenticationByUsernameAndPassword; }
            set { SetProperty(ref _isAuthenticationByUsernameAndPassword, value); }
        }

        public bool IsAuthenticationByAutologin
        {
            get { return _isAuthenticationByAutologin; }
            set { SetProperty(ref _isAuthenticationByAutologin, value); }
        }

        public string UsernameForAutologin
        {
            get { return _usernameForAutologin; }
            set { SetProperty(ref _usernameForAutologin, value); }
        }

        /// <summary>
        /// The password is kept as an ordinary string, and the confirmation value is stored
        /// separately.
        /// </summary>
        public string CleartextPasswordForAutologin
        {
            get { return _cleartextPasswordForAutologin; }
            set { SetProperty(ref _cleartextPasswordForAutologin, value); }
        }

        public string ConfirmCleartextPasswordForAutologin
        {
            get { return _confirmCleartextPasswordForAutologin; }
            set { SetProperty(ref _confirmCleartextPasswordForAutologin, value); }
        }
    }
}
