/*
 * Declares local COM interop types for the Windows certificate enrollment API: enrollment and
 * private-key interfaces, a distinguished-name encoder, and the enums their members take. Each
 * interface pairs ComImport and Guid with TypeIdentifier, so the runtime can treat it as the same
 * type as any other declaration with that GUID. Members have no managed bodies; calls go through
 * the runtime's COM wrapper to the native object. A caller sets private-key properties before
 * Create, and initializes an enrollment from a request before creating the request, installing a
 * response or exporting a PFX.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CERTENROLLLib
{
	/// <summary>
	/// Each DispId must match the one the COM type library gives that member, so values must not be
	/// renumbered or swapped between members.
	/// </summary>
	[ComImport()]
	[Guid("728AB346-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX509Enrollment
	{
		/// <summary>
		/// InternalCall with the Runtime code type means the runtime supplies the call to the COM
		/// object; there is no managed implementation to step into.
		/// </summary>
		[DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InitializeFromRequest([In, MarshalAs(UnmanagedType.Interface)] IX509CertificateRequest pRequest);
		[DispId(0x60020003), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreateRequest([In] EncodingType Encoding = EncodingType.XCN_CRYPT_STRING_BASE64);
		[DispId(0x60020005), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InstallResponse([In] InstallResponseRestrictionFlags Restrictions, [In, MarshalAs(UnmanagedType.BStr)] string strResponse, [In] EncodingType Encoding, [In, MarshalAs(UnmanagedType.BStr)] string strPassword);
		[DispId(0x60020006), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string CreatePFX([In, MarshalAs(UnmanagedType.BStr)] string strPassword, [In] PFXExportOptions ExportOptions, [In] EncodingType Encoding = EncodingType.XCN_CRYPT_STRING_BASE64);
		/// <summary>
		/// Getter and setter share the property's DispId and both marshal the name as a BSTR.
		/// </summary>
		[DispId(0x60020011)]
		string CertificateFriendlyName
		{
			[DispId(0x60020011)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(0x60020011)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			set;
		}
	}

	[ComImport()]
	[Guid("728AB30C-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX509PrivateKey
	{
		/// <summary>
		/// Create works from the provider, key spec, length, export policy and context already set
		/// on this object, so those properties have to be assigned before it is called.
		/// </summary>
		[DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Create();
		[DispId(0x60020012)]
		string ProviderName
		{
			[DispId(0x60020012)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(0x60020012)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			set;
		}

		[DispId(0x6002001a)]
		X509KeySpec KeySpec
		{
			[DispId(0x6002001a)]
			[return: MarshalAs(UnmanagedType.I4)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(0x6002001a)]
			[param: In]
			[param: MarshalAs(UnmanagedType.I4)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			set;
		}

		[DispId(0x6002001c)]
		int Length
		{
			[DispId(0x6002001c)]
			[return: MarshalAs(UnmanagedType.I4)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(0x6002001c)]
			[param: In]
			[param: MarshalAs(UnmanagedType.I4)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			set;
		}

		[DispId(0x6002001e)]
		X509PrivateKeyExportFlags ExportPolicy
		{
			[DispId(0x6002001e)]
			[return: MarshalAs(UnmanagedType.I4)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(0x6002001e)]
			[param: In]
			[param: MarshalAs(UnmanagedType.I4)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			set;
		}

		/// <summary>
		/// VariantBool marshals as a 16-bit VARIANT_BOOL, where true is -1, not as a 4-byte Win32
		/// BOOL.
		/// </summary>
		[DispId(0x60020024)]
		bool MachineContext
		{
			[DispId(0x60020024)]
			[return: MarshalAs(UnmanagedType.VariantBool)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(0x60020024)]
			[param: In]
			[param: MarshalAs(UnmanagedType.VariantBool)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			set;
		}
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.ObjectIdPublicKeyFlags")]
	public enum ObjectIdPublicKeyFlags
	{
		XCN_CRYPT_OID_INFO_PUBKEY_ANY = 0,
		/// <summary>
		/// The enum's underlying type is int, so the top bit is written as a negative number; the
		/// two nonzero values are single bits and combine with OR.
		/// </summary>
		XCN_CRYPT_OID_INFO_PUBKEY_SIGN_KEY_FLAG = -2147483648,
		XCN_CRYPT_OID_INFO_PUBKEY_ENCRYPT_KEY_FLAG = 1073741824
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.ObjectIdGroupId")]
	public enum ObjectIdGroupId
	{
		XCN_CRYPT_ANY_GROUP_ID = 0,
		XCN_CRYPT_HASH_ALG_OID_GROUP_ID = 1,
		XCN_CRYPT_ENCRYPT_ALG_OID_GROUP_ID = 2,
		XCN_CRYPT_PUBKEY_ALG_OID_GROUP_ID = 3,
		XCN_CRYPT_SIGN_ALG_OID_GROUP_ID = 4,
		XCN_CRYPT_RDN_ATTR_OID_GROUP_ID = 5,
		XCN_CRYPT_EXT_OR_ATTR_OID_GROUP_ID = 6,
		XCN_CRYPT_ENHKEY_USAGE_OID_GROUP_ID = 7,
		XCN_CRYPT_POLICY_OID_GROUP_ID = 8,
		XCN_CRYPT_TEMPLATE_OID_GROUP_ID = 9,
		XCN_CRYPT_LAST_OID_GROUP_ID = 10,
		/// <summary>
		/// FIRST_ALG and LAST_ALG reuse the values of the hash and sign groups, marking 1 through 4
		/// as the algorithm group range; ToString on these values may yield either name.
		/// </summary>
		XCN_CRYPT_FIRST_ALG_OID_GROUP_ID = 1,
		XCN_CRYPT_LAST_ALG_OID_GROUP_ID = 4,
		/// <summary>
		/// The group id lives in the low 16 bits, and a key length is shifted left by 16 into the
		/// bit-length mask, so 2048 &lt;&lt; 16 = 134217728, and ORed with the public-key group 3
		/// gives 134217731.
		/// </summary>
		XCN_CRYPT_GROUP_ID_MASK = 65535,
		XCN_CRYPT_OID_PREFER_CNG_ALGID_FLAG = 1073741824,
		XCN_CRYPT_OID_DISABLE_SEARCH_DS_FLAG = -2147483648,
		XCN_CRYPT_OID_INFO_OID_GROUP_BIT_LEN_MASK = 268369920,
		XCN_CRYPT_OID_INFO_OID_GROUP_BIT_LEN_SHIFT = 16,
		XCN_CRYPT_KEY_LENGTH_MASK = 268369920
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X509KeySpec")]
	public enum X509KeySpec
	{
		XCN_AT_NONE = 0,
		XCN_AT_KEYEXCHANGE = 1,
		XCN_AT_SIGNATURE = 2
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X509CertificateEnrollmentContext")]
	public enum X509CertificateEnrollmentContext
	{
		/// <summary>
		/// Implicit values run 0 through 3 in declaration order.
		/// </summary>
		ContextNone,
		ContextUser,
		ContextMachine,
		ContextAdministratorForceMachine
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.InstallResponseRestrictionFlags")]
	public enum InstallResponseRestrictionFlags
	{
		AllowNone = 0,
		AllowNoOutstandingRequest = 1,
		AllowUntrustedCertificate = 2,
		AllowUntrustedRoot = 4
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.PFXExportOptions")]
	public enum PFXExportOptions
	{
		/// <summary>
		/// Implicit values 0, 1 and 2, with each step including more of the chain.
		/// </summary>
		PFXExportEEOnly,
		PFXExportChainNoRoot,
		PFXExportChainWithRoot
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.AlgorithmFlags")]
	public enum AlgorithmFlags
	{
		AlgorithmFlagsNone = 0,
		AlgorithmFlagsWrap = 1
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.AlternativeNameType")]
	public enum AlternativeNameType
	{
		XCN_CERT_ALT_NAME_UNKNOWN = 0,
		XCN_CERT_ALT_NAME_OTHER_NAME = 1,
		XCN_CERT_ALT_NAME_RFC822_NAME = 2,
		XCN_CERT_ALT_NAME_DNS_NAME = 3,
		/// <summary>
		/// Values 4 and 6 have no member here, so casting either yields an unnamed enum value.
		/// </summary>
		XCN_CERT_ALT_NAME_DIRECTORY_NAME = 5,
		XCN_CERT_ALT_NAME_URL = 7,
		XCN_CERT_ALT_NAME_IP_ADDRESS = 8,
		XCN_CERT_ALT_NAME_REGISTERED_ID = 9,
		XCN_CERT_ALT_NAME_GUID = 10,
		/// <summary>
		/// With no initializer this member takes the previous value plus one, that is 11.
		/// </summary>
		XCN_CERT_ALT_NAME_USER_PRINCIPLE_NAME
	}

	[ComImport()]
	[Guid("728AB303-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX500DistinguishedName
	{
		/// <summary>
		/// NameFlags defaults to XCN_CERT_NAME_STR_NONE when the caller gives only the name string.
		/// </summary>
		[DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Encode([In, MarshalAs(UnmanagedType.BStr)] string strName, [In] X500NameFlags NameFlags = X500NameFlags.XCN_CERT_NAME_STR_NONE);
	}
}
