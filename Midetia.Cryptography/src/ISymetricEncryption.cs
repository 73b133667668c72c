namespace Midetia.Cryptography
{
	/// <summary>
	/// Turns a stored cipher text (e.g. a password in a settings file) back into plain text.
	/// </summary>
	public interface ISymetricEncryption
	{
		string Decrypt( string cipherText );
	}
}
