/*
 * Encrypts strings with AES under one static key so they can be stored locally on the phone, and
 * decrypts them back. EncryptString writes Base64 of a fresh 16-byte IV followed by the
 * ciphertext. DecryptString expects exactly that layout, so the two methods must change together.
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace ZalroTro.Mobile.Shared.Tools
{
    public static class SimpleAES
    {
        /// <summary>
        /// The key's UTF-8 byte length sets the AES key size, and Aes accepts only 16, 24 or 32
        /// bytes. Changing this text makes values already stored impossible to decrypt.
        /// </summary>
        static byte[] key = Encoding.UTF8.GetBytes("REPLACE_WITH_32_BYTE_AES_KEY_000");

        public static string DecryptString(string cipherText)
        {
            byte[] fullCipher = Convert.FromBase64String(cipherText);

            var iv = new byte[16];
            // Math.Max keeps the array length non-negative, but input shorter than 16 bytes still
            // throws on the IV copy below.
            var cipher = new byte[Math.Max(0, fullCipher.Length - iv.Length)];

            Buffer.BlockCopy(fullCipher, 0, iv, 0, iv.Length);
            Buffer.BlockCopy(fullCipher, iv.Length, cipher, 0, cipher.Length);

            // Uses the Aes defaults (CBC with PKCS7 padding), the same as EncryptString. A wrong
            // key or damaged data usually shows up as a CryptographicException while reading.
            using (Aes aes = Aes.Create())
            {
                using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
                {
                    string result;
                    using (MemoryStream msDecrypt = new MemoryStream(cipher))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                result = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// This function will encrypt given text and will be used to store on phone locally
        /// </summary>
        /// <param name="text">text to encode</param>
        /// <returns>encoded text string</returns>
        public static string EncryptString(string text)
        {
            using (Aes aes = Aes.Create())
            {
                // Aes.Create makes a random IV for each instance, so encrypting the same text
                // twice gives different output.
                using (ICryptoTransform encryptor = aes.CreateEncryptor(key, aes.IV))
                {
                    // Create the streams used for encryption.
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                //Write all data to the stream.
                                swEncrypt.Write(text);
                            }
                        }

                        // These are read after the CryptoStream is disposed, which flushes the
                        // final padded block into msEncrypt. ToArray still works on the closed
                        // MemoryStream.
                        byte[] iv = aes.IV;
                        byte[] encryptedContent = msEncrypt.ToArray();

                        byte[] result = new byte[iv.Length + encryptedContent.Length];

                        Buffer.BlockCopy(iv, 0, result, 0, iv.Length);
                        Buffer.BlockCopy(encryptedContent, 0, result, iv.Length, encryptedContent.Length);

                        return Convert.ToBase64String(result);
                    }
                }
            }
        }
    }
}
