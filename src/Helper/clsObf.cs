/*
 * Encrypts text with AES under a 256-bit key, the SHA-256 hash of a fixed string, and returns
 * Base64 of the 16-byte IV followed by the ciphertext; randomDecrypt splits that layout apart
 * again.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace APPBASE.Helper {
    /// <summary>
    /// Reversible encoding of stored passwords and settings: AES with a fresh random IV on every
    /// call, so the same text never encodes twice to the same string.
    /// </summary>
    public class clsObf {
        private static readonly byte[] vaKey = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes("APPBASE.clsObf"));

        public static string randomEncrypt(string psText) {
            using (Aes loAes = Aes.Create()) {
                loAes.Key = vaKey;
                loAes.GenerateIV();
                byte[] laText = Encoding.UTF8.GetBytes(psText);
                // Aes.Create defaults to CBC with PKCS7 padding: 5 UTF-8 bytes pad to 16, so the
                // 16-byte IV plus 16 bytes of ciphertext gives 32 bytes, or 44 Base64 characters.
                byte[] laCipher = loAes.CreateEncryptor().TransformFinalBlock(laText, 0, laText.Length);
                byte[] laResult = new byte[loAes.IV.Length + laCipher.Length];
                Buffer.BlockCopy(loAes.IV, 0, laResult, 0, loAes.IV.Length);
                Buffer.BlockCopy(laCipher, 0, laResult, loAes.IV.Length, laCipher.Length);
                return Convert.ToBase64String(laResult);
            }
        }

        public static string randomDecrypt(string psText) {
            byte[] laData = Convert.FromBase64String(psText);
            using (Aes loAes = Aes.Create()) {
                loAes.Key = vaKey;
                // 16 is the AES block and IV size that randomEncrypt writes first; decoded input
                // shorter than 16 bytes makes BlockCopy throw.
                byte[] laIV = new byte[16];
                Buffer.BlockCopy(laData, 0, laIV, 0, laIV.Length);
                loAes.IV = laIV;
                byte[] laText = loAes.CreateDecryptor().TransformFinalBlock(laData, laIV.Length, laData.Length - laIV.Length);
                return Encoding.UTF8.GetString(laText);
            }
        }
    }
}
