/*
 * Declares uint-backed enumerations for CryptoAPI flag bits, algorithm identifiers, key specs,
 * provider types and hash query types. The enums follow the names of the calls that acquire a
 * context, create a hash, derive or generate a key, and hash data. Each of the five *_FLAG enums
 * has a Zero member for passing no flags. The file holds no methods and no state.
 */
using System.Security.Cryptography;

namespace com.pelnotia.Service
{
	internal enum CRYPTACQUIRECONTEXT_FLAG:uint 
	{ 
		/// <summary>
		/// 0xF0000000 exceeds int.MaxValue, which is why these enums use uint as their base.
		/// </summary>
		CRYPT_VERIFYCONTEXT = 0xF0000000,
		CRYPT_NEWKEYSET = 0x00000008,  
		CRYPT_DELETEKEYSET = 0X00000010,  
		CRYPT_MACHINE_KEYSET = 0x00000020,
		CRYPT_SILENT = 0x00000040,
		CRYPT_DEFAULT_CONTAINER_OPTIONAL = 0x00000080,
		Zero = 0,
	} 

	internal enum CRYPTCREATEHASH_FLAG:uint 
	{ 
		CRYPT_SECRETDIGEST = 0x00000001, 
		Zero = 0,
	} 

	internal enum CRYPTDERIVEKEY_FLAG:uint 
	{ 
		CRYPT_EXPORTABLE = 0x00000001,
		CRYPT_USER_PROTECTED = 0x00000002,
		CRYPT_CREATE_SALT = 0x00000004,
		CRYPT_UPDATE_KEY = 0x00000008,
		CRYPT_NO_SALT = 0x00000010,
		CRYPT_SERVER = 0x00000400, 
		Zero = 0, 
		/// <summary>
		/// The upper 16 bits carry a key length: 128 &lt;&lt; 16 gives 0x00800000, which this mask
		/// keeps while it clears the low flag bits.
		/// </summary>
		KEY_LENGTH_MASK = 0xFFFF0000,
	} 

	internal enum CRYPTGENKEY_FLAG:uint 
	{ 
		CRYPT_EXPORTABLE     = 0x00000001,  
		CRYPT_USER_PROTECTED = 0x00000002,  
		CRYPT_CREATE_SALT    = 0x00000004,
		CRYPT_UPDATE_KEY     = 0x00000008,
		CRYPT_NO_SALT        = 0x00000010, 
		CRYPT_PREGEN		 = 0x00000040,
		/// <summary>
		/// This shares 0x10 with CRYPT_NO_SALT, and CRYPT_INITIATOR shares 0x40 with CRYPT_PREGEN,
		/// so ToString on those values may print either name.
		/// </summary>
		CRYPT_RECIPIENT      = 0x00000010,  
		CRYPT_INITIATOR      = 0x00000040,  
		CRYPT_ONLINE         = 0x00000080,   
		CRYPT_SF             = 0x00000100,    
		CRYPT_CREATE_IV      = 0x00000200,
		CRYPT_KEK            = 0x00000400,  
		CRYPT_DATA_KEY       = 0x00000800,
		CRYPT_VOLATILE		 = 0x00001000,
		CRYPT_SGCKEY		 = 0x00002000, 
		CRYPT_ARCHIVABLE     = 0x00004000,
		CRYPT_FORCE_KEY_PROTECTION_HIGH = 0x00008000,
		/// <summary>
		/// This equals 1024 &lt;&lt; 16 (0x400 shifted into the upper 16 bits), the same length
		/// field KEY_LENGTH_MASK selects.
		/// </summary>
		RSA1024BIT_KEY       = 0x04000000, 
		Zero = 0, 
	} 
        
	internal enum CRYPTHASHDATA_FLAG:uint 
	{ 
		CRYPT_OWF_REPL_LM_HASH       = 0x00000001, 
		Zero = 0, 
	} 

	internal enum CRYPT_ALGORITHM:uint 
	{ 
		CALG_RC4 = 26625, 
		/// <summary>
		/// 1024 * 32 + 3 = 32771, that is 0x8003.
		/// </summary>
		CALG_MD5 = (1024 * 32) + 3, 
		AT_KEYEXCHANGE = 0x1, 
		AT_SIGNATURE   = 0x2,
		CALG_SHA_256 = 32780,
	} 

	internal enum CRYPT_KEYSPEC:uint 
	{ 
		AT_KEYEXCHANGE = 1, 
		AT_SIGNATURE   = 2, 
	} 

	internal enum CRYPT_PROVIDER:uint 
	{ 
		PROV_RSA_FULL =  1,  
		PROV_RSA_SIG =  2,  
		PROV_SOLLATRA =  3,  
		PROV_FORTEZZA =  4, 
		PROV_MS_EXCHANGE = 5,  
		PROV_SSL =  6, 
		PROV_STT_MER = 7, 
		PROV_STT_ACQ = 8, 
		PROV_STT_BRND = 9, 
		PROV_STT_ROOT = 10, 
		PROV_STT_ISS = 11, 
		PROV_RSA_SCHANNEL = 12, 
		PROV_SOLLATRA_DH =  13, 
		PROV_EC_ECDSA_SIG = 14, 
		PROV_EC_ECNRA_SIG = 15, 
		PROV_EC_ECDSA_FULL = 16, 
		PROV_EC_ECNRA_FULL = 17, 
		PROV_DH_SCHANNEL = 18, 
		PROV_SPYRUS_LYNKS = 20, 
		PROV_RNG = 21, 
		PROV_INTEL_SEC = 22, 
		PROV_REPLACE_OWF = 23, 
		PROV_RSA_AES = 24,
	} 

	internal enum CRYPT_QUERYTYPE:uint       
	{ 
		HP_ALGID       = 0x00000001, 
		HP_HASHVAL     = 0x00000002, 
		HP_HASHSIZE    = 0x00000004, 
		HP_HMAC_INFO   = 0x00000005,
		HP_TLS1PRF_LABEL = 0x00000006,    
		HP_TLS1PRF_SEED  = 0x00000007,   
	}  

}
