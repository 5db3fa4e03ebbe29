// Replacement for Scada.WebEngine.CryptShared (that library can't be had here): encrypts the
// autologin password with AES-256, its key the SHA-256 hash of the server and client values.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Scada.WebEngine.CryptShared
{
    /// <summary>
    /// The values the web engine and the deployment share for the autologin password.
    /// </summary>
    public static class KeysForAutologin
    {
        /// <summary>The server's value.</summary>
        public const string ServerHash = "WebEngine.Autologin.Server";

        /// <summary>The client's value.</summary>
        public const string ClientHash = "WebEngine.Autologin.Client";
    }

    /// <summary>
    /// Encrypts passwords.
    /// </summary>
    public static class PasswordCrypt
    {
        /// <summary>
        /// Encrypts the password.
        /// </summary>
        /// <returns>The random IV followed by the cipher text, as Base64.</returns>
        public static string EncryptPasswort(string password, string serverHash, string clientHash)
        {
            using (Aes aes = Aes.Create())
            using (SHA256 sha256 = SHA256.Create())
            {
                aes.Key = sha256.ComputeHash(Encoding.UTF8.GetBytes(serverHash + clientHash));
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    byte[] plainText = Encoding.UTF8.GetBytes(password);
                    byte[] cipherText = encryptor.TransformFinalBlock(plainText, 0, plainText.Length);
                    return Convert.ToBase64String(aes.IV.Concat(cipherText).ToArray());
                }
            }
        }
    }
}
