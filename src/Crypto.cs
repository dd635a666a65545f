/*
 * Turns strings into Base64 text and back with Triple DES in ECB mode and PKCS7 padding, as string
 * extension methods. The key is the MD5 hash of the UTF-8 bytes of the key field, giving the 16
 * bytes Triple DES accepts. Both directions build a fresh provider through the same helper, so
 * they agree only while that helper's settings stay the same.
 */
using System.Security.Cryptography;
using System.Text;

public static class Crypto
{
    private static string key = "<ENCRYPTION_KEY>";

    public static string Encrypt(this string value)
    {        
        // Padding rounds up to the 8-byte block: a 5-byte input becomes 8 bytes of ciphertext, or
        // 12 Base64 characters, and an 8-byte input gains a whole extra block, giving 16 bytes.
        using (TripleDESCryptoServiceProvider crypto = GetTripleDESCryptoServiceProvider())
        {
            using (var encryptor = crypto.CreateEncryptor())
            {
                var dataBytes = Encoding.UTF8.GetBytes(value);
                var transformedBytes = encryptor.TransformFinalBlock(dataBytes, 0, dataBytes.Length);
                return System.Convert.ToBase64String(transformedBytes, 0, transformedBytes.Length);
            }
        }
    }

    public static string Decrypt(this string value)
    {
        using (TripleDESCryptoServiceProvider crypto = GetTripleDESCryptoServiceProvider())
        {
            using (var decryptor = crypto.CreateDecryptor())
            {
                // Throws FormatException when the text isn't valid Base64.
                var dataBytes = System.Convert.FromBase64String(value);
                var transformedBytes = decryptor.TransformFinalBlock(dataBytes, 0, dataBytes.Length);
                return Encoding.UTF8.GetString(transformedBytes, 0, transformedBytes.Length);
            }
        }
    }

    private static TripleDESCryptoServiceProvider GetTripleDESCryptoServiceProvider()
    {
        byte[] hashedKey = null;

        using (MD5CryptoServiceProvider hashMD5Provider = new MD5CryptoServiceProvider())
        {
            hashedKey = hashMD5Provider.ComputeHash(Encoding.UTF8.GetBytes(key));
        }

        TripleDESCryptoServiceProvider crypto = new TripleDESCryptoServiceProvider();

        crypto.Key = hashedKey;
        // ECB takes no IV, so equal plaintexts give equal ciphertexts and decryption needs only
        // the key.
        crypto.Mode = CipherMode.ECB;
        crypto.Padding = PaddingMode.PKCS7;

        return crypto;
    }
}
