/*
 * Declares the COM interop types through which managed code creates and calls certificate
 * enrollment objects: a few enumerations, interfaces with the callable methods, and for each
 * creatable object an interface paired with a class. A C-prefixed interface carries a CoClass
 * attribute naming its class, so C# accepts new CObjectId() and the runtime creates the COM object
 * and returns it as that interface. CObjectId, for example, repeats the Guid of its base
 * IObjectId. TypeIdentifier marks each type for type equivalence, so types with the same identity
 * declared in other assemblies are treated as one type.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CERTENROLLLib
{
	/// <summary>
	/// The TypeIdentifier arguments give the scope and full name that identify this enum; all four
	/// enums here share the same scope string.
	/// </summary>
	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X500NameFlags")]
	public enum X500NameFlags
	{
		/// <summary>
		/// Values run from 0 to 3, so 3 equals 1 OR 2 and these members cannot be told apart as
		/// independent bits.
		/// </summary>
		XCN_CERT_NAME_STR_NONE = 0,
		XCN_CERT_SIMPLE_NAME_STR = 1,
		XCN_CERT_OID_NAME_STR = 2,
		XCN_CERT_X500_NAME_STR = 3
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X509PrivateKeyExportFlags")]
	public enum X509PrivateKeyExportFlags
	{
		/// <summary>
		/// The nonzero members are the distinct bits 1, 2, 4 and 8, so any OR of them is unique; 1
		/// OR 4 gives 5 with both set.
		/// </summary>
		XCN_NCRYPT_ALLOW_EXPORT_NONE = 0,
		XCN_NCRYPT_ALLOW_EXPORT_FLAG = 1,
		XCN_NCRYPT_ALLOW_PLAINTEXT_EXPORT_FLAG = 2,
		XCN_NCRYPT_ALLOW_ARCHIVING_FLAG = 4,
		XCN_NCRYPT_ALLOW_PLAINTEXT_ARCHIVING_FLAG = 8
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.X509KeyUsageFlags")]
	public enum X509KeyUsageFlags
	{
		XCN_CERT_NO_KEY_USAGE = 0,
		/// <summary>
		/// The nonzero members are single bits: 1 to 128 fill the low byte and 32768 is bit 15;
		/// DIGITAL_SIGNATURE OR KEY_ENCIPHERMENT gives 128 + 32 = 160.
		/// </summary>
		XCN_CERT_DIGITAL_SIGNATURE_KEY_USAGE = 128,
		XCN_CERT_NON_REPUDIATION_KEY_USAGE = 64,
		XCN_CERT_KEY_ENCIPHERMENT_KEY_USAGE = 32,
		XCN_CERT_DATA_ENCIPHERMENT_KEY_USAGE = 16,
		XCN_CERT_KEY_AGREEMENT_KEY_USAGE = 8,
		XCN_CERT_KEY_CERT_SIGN_KEY_USAGE = 4,
		XCN_CERT_CRL_SIGN_KEY_USAGE = 2,
		XCN_CERT_ENCIPHER_ONLY_KEY_USAGE = 1,
		XCN_CERT_DECIPHER_ONLY_KEY_USAGE = 32768
	}

	[TypeIdentifier("728ab348-217d-11da-b2a4-000e7bbb2b09", "CERTENROLLLib.EncodingType")]
	public enum EncodingType
	{
		/// <summary>
		/// Only 0, 1 and 2 are named; any other number cast to this type has no member here.
		/// </summary>
		XCN_CRYPT_STRING_BASE64HEADER = 0,
		XCN_CRYPT_STRING_BASE64 = 1,
		XCN_CRYPT_STRING_BINARY = 2
	}

	/// <summary>
	/// Declared with no members, so managed code can only hold or pass such an object as this type,
	/// never call through it.
	/// </summary>
	[ComImport()]
	[Guid("728AB341-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX509CertificateRequest
	{
	}

	[ComImport()]
	[Guid("728AB343-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX509CertificateRequestCertificate
	{
	}

	/// <summary>
	/// A TypeIdentifier without arguments takes the type's identity from its Guid; the same holds
	/// for every interface marked this way below.
	/// </summary>
	[ComImport()]
	[Guid("728AB300-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IObjectId
	{
		/// <summary>
		/// DispId gives the member's dispatch identifier, and InternalCall with the Runtime code
		/// type leaves the body to the runtime's COM call path; strings go across as BSTR.
		/// </summary>
		[DispId(0x60020001), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InitializeFromValue([In, MarshalAs(UnmanagedType.BStr)] string strValue);
		[DispId(0x60020002), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InitializeFromAlgorithmName([In] ObjectIdGroupId GroupId, [In] ObjectIdPublicKeyFlags KeyFlags, [In] AlgorithmFlags AlgFlags, [In, MarshalAs(UnmanagedType.BStr)] string strAlgorithmName);
	}

	[ComImport()]
	[Guid("728AB301-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IObjectIds
	{
		/// <summary>
		/// Takes an object made with new CObjectId(), marshaled as an interface pointer.
		/// </summary>
		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Add([In, MarshalAs(UnmanagedType.Interface)] CObjectId pVal);
	}

	[ComImport()]
	[Guid("728AB30D-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX509Extension
	{
	}

	[ComImport()]
	[Guid("728AB30F-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX509ExtensionKeyUsage
	{
		/// <summary>
		/// Receives the key usage bits as one combined value, e.g. the 160 traced at the enum
		/// above.
		/// </summary>
		[DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InitializeEncode([In] X509KeyUsageFlags UsageFlags);
	}

	[ComImport()]
	[Guid("728AB310-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX509ExtensionEnhancedKeyUsage
	{
		/// <summary>
		/// Takes a CObjectIds collection, so each CObjectId is first added to it through
		/// IObjectIds.Add.
		/// </summary>
		[DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InitializeEncode([In, MarshalAs(UnmanagedType.Interface)] CObjectIds pValue);
	}

	[ComImport()]
	[Guid("728AB313-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IAlternativeName
	{
		/// <summary>
		/// Values reach the COM object as a type member plus a BSTR string.
		/// </summary>
		[DispId(0x60020000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InitializeFromString([In] AlternativeNameType Type, [In, MarshalAs(UnmanagedType.BStr)] string strValue);
	}

	[ComImport()]
	[Guid("728AB314-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IAlternativeNames
	{
		/// <summary>
		/// Alternative names follow the same route as object identifiers: each CAlternativeName is
		/// added here, then the collection goes to CX509ExtensionAlternativeNames.
		/// </summary>
		[DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Add([In, MarshalAs(UnmanagedType.Interface)] CAlternativeName pVal);
	}

	[ComImport()]
	[Guid("728AB315-217D-11DA-B2A4-000E7BBB2B09")]
	[TypeIdentifier()]
	public interface IX509ExtensionAlternativeNames
	{
		[DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void InitializeEncode([In, MarshalAs(UnmanagedType.Interface)] CAlternativeNames pValue);
	}

	/// <summary>
	/// Each C-prefixed interface in this pattern extends one I-prefixed interface and adds no
	/// members of its own.
	/// </summary>
	[ComImport()]
	[Guid("728AB303-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CX500DistinguishedNameClass))]
	public interface CX500DistinguishedName : IX500DistinguishedName
	{
	}

	/// <summary>
	/// ClassInterfaceType.None means the class exposes no generated class interface; callers reach
	/// it only through the interface that names it in CoClass.
	/// </summary>
	[ComImport()]
	[Guid("884E2003-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CX500DistinguishedNameClass
	{
	}

	[ComImport()]
	[Guid("728AB300-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CObjectIdClass))]
	public interface CObjectId : IObjectId
	{
	}

	[ComImport()]
	[Guid("884E2000-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CObjectIdClass
	{
	}

	[ComImport()]
	[Guid("728AB301-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CObjectIdsClass))]
	public interface CObjectIds : IObjectIds
	{
	}

	[ComImport()]
	[Guid("884E2001-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CObjectIdsClass
	{
	}

	[ComImport()]
	[Guid("728AB30D-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CX509ExtensionClass))]
	public interface CX509Extension : IX509Extension
	{
	}

	[ComImport()]
	[Guid("884E200D-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CX509ExtensionClass
	{
	}

	[ComImport()]
	[Guid("728AB30F-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CX509ExtensionKeyUsageClass))]
	public interface CX509ExtensionKeyUsage : IX509ExtensionKeyUsage
	{
	}

	[ComImport()]
	[Guid("884E200F-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CX509ExtensionKeyUsageClass
	{
	}

	[ComImport()]
	[Guid("728AB310-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CX509ExtensionEnhancedKeyUsageClass))]
	public interface CX509ExtensionEnhancedKeyUsage : IX509ExtensionEnhancedKeyUsage
	{
	}

	[ComImport()]
	[Guid("884E2010-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CX509ExtensionEnhancedKeyUsageClass
	{
	}

	[ComImport()]
	[Guid("728AB313-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CAlternativeNameClass))]
	public interface CAlternativeName : IAlternativeName
	{
	}

	[ComImport()]
	[Guid("884E2013-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CAlternativeNameClass
	{
	}

	[ComImport()]
	[Guid("728AB314-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CAlternativeNamesClass))]
	public interface CAlternativeNames : IAlternativeNames
	{
	}

	[ComImport()]
	[Guid("884E2014-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CAlternativeNamesClass
	{
	}

	[ComImport()]
	[Guid("728AB315-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CX509ExtensionAlternativeNamesClass))]
	public interface CX509ExtensionAlternativeNames : IX509ExtensionAlternativeNames
	{
	}

	[ComImport()]
	[Guid("884E2015-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CX509ExtensionAlternativeNamesClass
	{
	}

	/// <summary>
	/// Its base declares no members here, so after creation this object can only be passed along as
	/// this type.
	/// </summary>
	[ComImport()]
	[Guid("728AB343-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CX509CertificateRequestCertificateClass))]
	public interface CX509CertificateRequestCertificate : IX509CertificateRequestCertificate
	{
	}

	[ComImport()]
	[Guid("884E2043-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CX509CertificateRequestCertificateClass
	{
	}

	[ComImport()]
	[Guid("728AB346-217D-11DA-B2A4-000E7BBB2B09")]
	[CoClass(typeof(CX509EnrollmentClass))]
	public interface CX509Enrollment : IX509Enrollment
	{
	}

	/// <summary>
	/// Last of the creatable classes; like the others, its body is empty and every call goes to the
	/// COM object the runtime creates.
	/// </summary>
	[ComImport()]
	[Guid("884E2046-217D-11DA-B2A4-000E7BBB2B09")]
	[ClassInterface(ClassInterfaceType.None)]
	public class CX509EnrollmentClass
	{
	}
}
