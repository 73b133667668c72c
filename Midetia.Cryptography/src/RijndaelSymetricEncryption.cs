using System;
using System.Security.Cryptography;
using System.Text;

namespace Midetia.Cryptography
{
	/// <summary>
	/// Rijndael with a 128-bit block (AES-256), CBC, PKCS7 padding, over Base64 text holding UTF-8.
	/// Key (32 bytes) and IV (16 bytes) are this assembly's own: the first 48 bytes of PBKDF2
	/// (HMAC-SHA1, 1000 iterations) over a fixed passphrase and salt. Values encrypted with other
	/// key material do not decrypt (CryptographicException).
	/// </summary>
	public class RijndaelSymetricEncryption : ISymetricEncryption
	{
		const string Passphrase = "Midetia.Cryptography/RijndaelSymetricEncryption";
		static readonly byte[] Salt = Encoding.ASCII.GetBytes( "Midetia-salt-01" );
		static readonly byte[] KeyAndIv = new Rfc2898DeriveBytes( Passphrase, Salt, 1000 ).GetBytes( 48 );

		public string Decrypt( string cipherText )
		{
			var cipher = Convert.FromBase64String( cipherText );
			using( var rijndael = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.PKCS7, BlockSize = 128, KeySize = 256 } )
			{
				rijndael.Key = Sub( 0, 32 );
				rijndael.IV = Sub( 32, 16 );
				using( var decryptor = rijndael.CreateDecryptor() )
					return Encoding.UTF8.GetString( decryptor.TransformFinalBlock( cipher, 0, cipher.Length ) );
			}
		}

		static byte[] Sub( int offset, int count )
		{
			var part = new byte[count];
			Array.Copy( KeyAndIv, offset, part, 0, count );
			return part;
		}
	}
}
