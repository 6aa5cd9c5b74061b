/*
 * Wraps the platform RSA type in two static helpers: CreateKeys makes a fresh key pair as XML, and
 * Decoding loads a private key from XML and reverses PKCS#1 v1.5 encryption.
 */
using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// RSA暗号
/// 
/// 鍵は XML 形式(RSAKeyValue)の文字列で扱う。公開鍵をサーバーに送り、
/// サーバーがその公開鍵で暗号化した値(Base64)を秘密鍵で復号する。
/// </summary>
public class RSA
{
	/// <summary>
	/// At 2048 bits one PKCS#1 v1.5 block holds at most 245 bytes (256 minus 11), which caps the
	/// text that can be encrypted.
	/// </summary>
	private const int KEY_SIZE = 2048;

	/// <summary>
	/// 鍵の組を作る
	/// </summary>
	/// <param name="o_publicKey">公開鍵(XML)</param>
	/// <param name="o_privateKey">秘密鍵(XML)</param>
	public static void CreateKeys(out string o_publicKey, out string o_privateKey)
	{
		using (System.Security.Cryptography.RSA rsa = System.Security.Cryptography.RSA.Create(KEY_SIZE))
		{
			o_publicKey = rsa.ToXmlString(false);
			// True adds the private parameters; the false string above holds only modulus and
			// exponent.
			o_privateKey = rsa.ToXmlString(true);
		}
	}

	/// <summary>
	/// 復号する
	/// </summary>
	/// <param name="i_encryptedText">公開鍵で暗号化されたデータ(Base64)</param>
	/// <param name="i_privateKey">秘密鍵(XML)</param>
	/// <returns>復号した文字列(UTF-8)</returns>
	public static string Decoding(string i_encryptedText, string i_privateKey)
	{
		// No size is given because FromXmlString replaces the key with the one in the XML.
		using (System.Security.Cryptography.RSA rsa = System.Security.Cryptography.RSA.Create())
		{
			rsa.FromXmlString(i_privateKey);
			byte[] decrypted = rsa.Decrypt(Convert.FromBase64String(i_encryptedText), RSAEncryptionPadding.Pkcs1);
			return Encoding.UTF8.GetString(decrypted);
		}
	}
}
