/*
 * Keeps TLS certificates in the local machine's personal store. Listing wraps each certificate's
 * subject in a Certificate. Deletion removes every certificate whose subject matches, ignoring
 * case. Import and creation both add a certificate and return its subject. Creation first builds a
 * self-signed certificate with the CertEnroll COM classes, which also install it under the machine
 * context, and then adds the returned copy to the store. Each public method wraps any failure in a
 * CertificateEngineException that names the method, so callers only need to catch one exception
 * type.
 */
using CERTENROLLLib;
using Scada.Common.Deployment.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using X509KeyUsageFlags = CERTENROLLLib.X509KeyUsageFlags;

namespace Scada.WebEngine.DeploymentTool.Deployment.Models
{
	/// <summary>
	/// Certificate engine.
	/// </summary>
	[Export(typeof(ICertificateEngine))]
	class CertificateEngine : ICertificateEngine
	{
		/// <summary>
		/// The friendly name of a certificate.
		/// </summary>
		private const string FRIENDLY_NAME = "WebEngineCertificate";

		/// <summary>
		/// The number of years for the expiration of a certificate.
		/// </summary>
		private const int EXPIRY_PERIOD = 10;


		/// <summary>
		/// Get certificates in the certificate store.
		/// </summary>
		public IEnumerable<Certificate> GetCertificates()
		{
			try
			{
				List<Certificate> certificates = new List<Certificate>();

				X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
				store.Open(OpenFlags.ReadOnly);

				foreach (X509Certificate2 loopCert in store.Certificates)
				{
					// Certificates with an empty subject are skipped, so the list can be shorter
					// than the store, and it is empty when no certificate has a subject.
					if (!string.IsNullOrEmpty(loopCert.Subject))
					{
						Certificate cert = new Certificate(loopCert.Subject);
						certificates.Add(cert);
					}
				}

				store.Close();

				return certificates;
			}
			catch (Exception ex)
			{
				throw new CertificateEngineException("GetCertificates() failed", ex);
			}
		}

		/// <summary>
		/// Deletes a certificate.
		/// </summary>
		public void DeleteCertificate(Certificate myCert)
		{
			try
			{
				X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
				store.Open(OpenFlags.ReadWrite);

				foreach (X509Certificate2 cert in store.Certificates)
				{
					// Matching uses only the subject, so every certificate with that subject is
					// removed in one call, for example several self-signed certificates created
					// for the same host.
					if (string.Compare(cert.Subject, myCert.GetSubjectName(),
						StringComparison.OrdinalIgnoreCase) == 0)
					{
						store.Remove(cert);
					}
				}

				store.Close();
			}
			catch (Exception ex)
			{
				throw new CertificateEngineException("DeleteCertificate() failed", ex);
			}
		}

		/// <summary>
		/// Imports a certificate from the specified file path.
		/// </summary>
		public Certificate ImportCertificate(string filePath)
		{
			try
			{
				X509Certificate2 cert = new X509Certificate2(filePath, (string)null,
					X509KeyStorageFlags.MachineKeySet | X509KeyStorageFlags.PersistKeySet);
				// The imported certificate gets the same friendly name as the ones built by
				// CreateSelfSignedCertificate.
				cert.FriendlyName = FRIENDLY_NAME;

				X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
				store.Open(OpenFlags.ReadWrite);

				store.Add(cert);
				store.Close();

				return new Certificate(cert.Subject);
			}
			catch (Exception ex)
			{
				throw new CertificateEngineException("ImportCertificate() failed", ex);
			}
		}

		/// <summary>
		/// Creates a security certificate.
		/// </summary>
		public Certificate CreateCertificate()
		{
			try
			{
				// The host name resolved through DNS becomes both the common name and the first
				// DNS alternative name. A resolution failure ends up in the catch below.
				X509Certificate2 cert = CreateSelfSignedCertificate(Dns.GetHostEntry(Dns.GetHostName()).HostName);

				X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
				store.Open(OpenFlags.ReadWrite);

				store.Add(cert);
				store.Close();

				return new Certificate(cert.Subject);
			}
			catch (Exception ex)
			{
				throw new CertificateEngineException("CreateCertificate() failed", ex);
			}
		}


		/// <summary>
		/// Creates a self-signed certificate.
		/// </summary>
		/// <remarks>
		/// https://docs.microsoft.com/en-us/windows/desktop/seccertenroll/creating-and-using-self-signed-certificates
		/// https://docs.microsoft.com/en-us/windows/desktop/seccertenroll/about-certificate-extensions
		/// https://docs.microsoft.com/en-us/windows/desktop/seccertenroll/about-x509certificaterequestcertificate
		/// https://docs.microsoft.com/en-us/windows/desktop/seccertenroll/about-x509certenrollmentclass
		/// https://stackoverflow.com/questions/39926125/x509enrollment-is-not-available-on-your-system-0x80040154-regdb-e-classnotreg
		/// http://bytes.com/topic/c-sharp/answers/516838-x509enrollment-object-does-not-have-hashalgorithm-property
		/// </remarks>
		internal static X509Certificate2 CreateSelfSignedCertificate(string subjectName)
		{
			// create DN for subject and issuer
			CX500DistinguishedName distinguishedName = new CX500DistinguishedName();
			distinguishedName.Encode("CN=" + subjectName,
				X500NameFlags.XCN_CERT_NAME_STR_NONE);

			// make a CSP from the CSP name
            string progId = "X509Enrollment.CX509PrivateKey";
            // The private-key class is looked up by ProgID first, so a missing COM registration is
            // reported with a readable CertificateEngineException.
            Type objType = Type.GetTypeFromProgID(progId);
            if (objType == null)
            {
                throw new CertificateEngineException(progId + " is not available on your system: 0x80040154 (REGDB_E_CLASSNOTREG)");
            }
            IX509PrivateKey privateKey = Activator.CreateInstance(objType) as IX509PrivateKey;
            if (privateKey == null)
            {
                throw new CertificateEngineException("Your certification library does not know an implementation of " + progId);
            }

            privateKey.ProviderName = "Microsoft RSA SChannel Cryptographic Provider";
			// The key belongs to the machine, which matches the machine enrollment context used
			// below and the LocalMachine store that the public methods write to.
			privateKey.MachineContext = true;
			privateKey.Length = 2048;
			privateKey.KeySpec = X509KeySpec.XCN_AT_KEYEXCHANGE;
			// Plaintext export must be allowed because CreatePFX at the end exports this private
			// key into the PFX.
			privateKey.ExportPolicy = X509PrivateKeyExportFlags.XCN_NCRYPT_ALLOW_PLAINTEXT_EXPORT_FLAG;
			privateKey.Create();

			// hash algorithm
			CObjectId hashobj = new CObjectId();
			// This hash object is assigned to the request's HashAlgorithm further down, so the
			// certificate is signed with SHA256.
			hashobj.InitializeFromAlgorithmName(
				ObjectIdGroupId.XCN_CRYPT_HASH_ALG_OID_GROUP_ID,
				ObjectIdPublicKeyFlags.XCN_CRYPT_OID_INFO_PUBKEY_ANY,
				AlgorithmFlags.AlgorithmFlagsNone, "SHA256");

			// create x509 extension key usage
			CX509ExtensionKeyUsage keyUsageExt = new CX509ExtensionKeyUsage();
			keyUsageExt.InitializeEncode(
				X509KeyUsageFlags.XCN_CERT_DIGITAL_SIGNATURE_KEY_USAGE |
				X509KeyUsageFlags.XCN_CERT_KEY_ENCIPHERMENT_KEY_USAGE |
				X509KeyUsageFlags.XCN_CERT_DATA_ENCIPHERMENT_KEY_USAGE);

			// create extended key usage extension
			CObjectIds ekuOids = new CObjectIds();

			// Server Authentication
			CObjectId ekuOid1 = new CObjectId();
			ekuOid1.InitializeFromValue("1.3.6.1.5.5.7.3.1");
			ekuOids.Add(ekuOid1);

			// Client Authentication
			CObjectId ekuOid2 = new CObjectId();
			ekuOid2.InitializeFromValue("1.3.6.1.5.5.7.3.2");
			ekuOids.Add(ekuOid2);

			CX509ExtensionEnhancedKeyUsage eku = new CX509ExtensionEnhancedKeyUsage();
			eku.InitializeEncode(ekuOids);

			// alternative names (DNS names)
			CAlternativeNames altNames = new CAlternativeNames();
			CAlternativeName dnsName = new CAlternativeName();
			dnsName.InitializeFromString(
				AlternativeNameType.XCN_CERT_ALT_NAME_DNS_NAME,
				subjectName); // for example, "server.example.com"
			altNames.Add(dnsName);

			// add "localhost" so we can connect to the web interface
			dnsName = new CAlternativeName();
			dnsName.InitializeFromString(
				AlternativeNameType.XCN_CERT_ALT_NAME_DNS_NAME, 
				"localhost");
			altNames.Add(dnsName);

			CX509ExtensionAlternativeNames altNamesExt = new CX509ExtensionAlternativeNames();
			altNamesExt.InitializeEncode(altNames);

			// create the certificate itself
            dynamic certRequest = new CX509CertificateRequestCertificate();
			// The empty string means no enrollment template is used. The request is built only
			// from the key and the fields set next.
			certRequest.InitializeFromPrivateKey(
				X509CertificateEnrollmentContext.ContextMachine,
				privateKey, "");
			certRequest.Subject = distinguishedName;
			certRequest.Issuer = distinguishedName;
			certRequest.NotBefore = DateTime.Now;
			// NotAfter is NotBefore plus EXPIRY_PERIOD years, so with 10 the certificate expires
			// on the same calendar day ten years after it was created, counted from local time.
			certRequest.NotAfter = certRequest.NotBefore.AddYears(EXPIRY_PERIOD);
			certRequest.X509Extensions.Add((CX509Extension)keyUsageExt);
			certRequest.X509Extensions.Add((CX509Extension)eku);
			certRequest.X509Extensions.Add((CX509Extension)altNamesExt);
			certRequest.HashAlgorithm = hashobj;
			// Encode must come after all fields and extensions are set, because the enrollment
			// object below is initialized from the encoded request.
			certRequest.Encode();

			// create the self signed certificate
			CX509Enrollment enrollment = new CX509Enrollment();
			enrollment.InitializeFromRequest(certRequest);
			enrollment.CertificateFriendlyName = FRIENDLY_NAME;
			string certData = enrollment.CreateRequest(EncodingType.XCN_CRYPT_STRING_BASE64);
			// AllowUntrustedCertificate lets the response be installed even though the certificate
			// is its own issuer. This places the certificate and its key under the machine
			// context.
			enrollment.InstallResponse(
				InstallResponseRestrictionFlags.AllowUntrustedCertificate,
				certData, EncodingType.XCN_CRYPT_STRING_BASE64, "");

			// perform X509Certificate2 conversion
			byte[] rawcert = Convert.FromBase64String(enrollment.CreatePFX("",
				PFXExportOptions.PFXExportChainWithRoot, EncodingType.XCN_CRYPT_STRING_BASE64));

			// MachineKeySet and PersistKeySet keep the private key in the machine's key set after
			// this object is released, so the copy that CreateCertificate adds to the LocalMachine
			// store still has its key. Exportable allows the key to be exported again.
			return new X509Certificate2(rawcert, "", X509KeyStorageFlags.MachineKeySet |
				X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);
		}
	}
}
