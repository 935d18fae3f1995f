/*
 * Encrypts and decrypts strings with AES in ECB mode with PKCS7 padding, producing and accepting
 * Base64 text. The key string is hashed with SHA-256 into the AES key. A null or empty key falls
 * back to aesDefaultKey, so text encrypted with one key string decrypts only with the same string.
 * CreateHashKey also provides MD5 and SHA1 digests of a string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GarmeRo.Utils
{
    class AES
    {
        internal static string aesDefaultKey = "<aes-default-key>";

        /// <summary>
        /// Hashes the ASCII bytes of key with the digest named by type, which must equal "MD5",
        /// "SHA256" or "SHA1" exactly, case included. Any other name returns null, and a null type
        /// throws NullReferenceException. The digests are 16, 32 and 20 bytes long.
        /// </summary>
        public static byte[] CreateHashKey(string key, string type)
        {
            if (type.Equals("MD5"))
            {
                using (var hasher = MD5.Create())
                {
                    Byte[] inputBytes = Encoding.ASCII.GetBytes(key);
                    Byte[] hashedBytes = hasher.ComputeHash(inputBytes);
                
                    return hashedBytes;
                }   
            }
            else if (type.Equals("SHA256"))
            {
                using (var hasher = SHA256.Create())
                {
                    Byte[] inputBytes = Encoding.ASCII.GetBytes(key);
                    Byte[] hashedBytes = hasher.ComputeHash(inputBytes);

                    return hashedBytes;
                }
                
            }
            else if (type.Equals("SHA1"))
            {
                using (var hasher = SHA1.Create())
                {
                    Byte[] inputBytes = Encoding.ASCII.GetBytes(key);
                    Byte[] hashedBytes = hasher.ComputeHash(inputBytes);

                    return hashedBytes;
                }
                
            }
            return null;

        }

        /// <summary>
        /// A null or empty plainText throws ArgumentNullException. The UTF-8 bytes are padded up to
        /// the next multiple of 16: "abc" (3 bytes) becomes one 16-byte block, which is 24 Base64
        /// characters. An input of exactly 16 bytes gains a whole padding block and becomes 32
        /// bytes.
        /// </summary>
        public static string EncryptECB(string plainText, string key)
        {
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (key == null || key.Length <= 0)
                key = aesDefaultKey;
            string encrypted = null;

            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                //AES BlockSize always 128, KeySize can be 128,192,256
                byte[] hashkey = CreateHashKey(key, "SHA256");
                // The 32-byte SHA-256 digest makes this AES-256; an MD5 or SHA1 digest would give
                // a different key size here.
                aesAlg.Key = hashkey;
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.Padding = PaddingMode.PKCS7;

                ICryptoTransform encryptor = aesAlg.CreateEncryptor();

                byte[] data= Encoding.UTF8.GetBytes(plainText);
                byte[] encrypt= encryptor.TransformFinalBlock(data, 0, data.Length);
               encrypted = Convert.ToBase64String(encrypt);
            }

            return encrypted;
        }

        /// <summary>
        /// Reverses EncryptECB: decodes the Base64, decrypts, removes the PKCS7 padding and decodes
        /// the result as UTF-8. Invalid Base64 throws FormatException. A wrong key or altered text
        /// typically fails padding removal with a CryptographicException. Neither exception is
        /// caught here.
        /// </summary>
        public static string DecryptECB(string cipherText, string key)
        {
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (key == null || key.Length <= 0)
                key = aesDefaultKey;
            string result = null;

            using (AesCryptoServiceProvider aesAlg = new AesCryptoServiceProvider())
            {
                //AES BlockSize always 128, KeySize can be 128,192,256
                byte[] hashkey = CreateHashKey(key, "SHA256");
                aesAlg.Key = hashkey;
                aesAlg.Mode = CipherMode.ECB;
                aesAlg.Padding = PaddingMode.PKCS7;

                ICryptoTransform decryptor = aesAlg.CreateDecryptor();

                byte[] data = Convert.FromBase64String(cipherText);
                byte[] decrypt= decryptor.TransformFinalBlock(data, 0, data.Length);
                   result = Encoding.UTF8.GetString(decrypt);
            }

            return result;
        }
    }
}
