/*
 * Encrypts and decrypts strings with a pass phrase, using 128-bit Rijndael in CBC mode with PKCS7
 * padding and a key derived by Rfc2898DeriveBytes over 1000 iterations with a random salt. Encrypt
 * draws a fresh 16-byte salt and a 16-byte IV on each call and returns Base64 of salt, IV and
 * ciphertext joined in that order. Decrypt splits the decoded bytes at the same 16-byte offsets,
 * derives the same key from the pass phrase and salt, and decrypts the rest. Since the salt and IV
 * travel inside the output, the pass phrase is all both sides must share, and the same input
 * encrypts to a different string each time.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace DordaNor.libs.Helper
{
    public static class Cryptography
    {
        /// <summary>
        /// The block size is given in bits, and Keysize / 8 gives the 16-byte length of the key,
        /// salt and IV. Generate128BitsOfRandomEntropy always returns 16 bytes, which matches
        /// Keysize / 8 only while Keysize is 128, and changing Keysize changes the offsets Decrypt
        /// splits at.
        /// </summary>
        private const int Keysize = 128;
        private const int DerivationIterations = 1000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            var saltStringBytes = Generate128BitsOfRandomEntropy();
            var ivStringBytes = Generate128BitsOfRandomEntropy();
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
            using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
            {
                // This takes 16 key bytes, so the cipher runs with a 128-bit key. The same pass
                // phrase and salt always give the same key, which is how Decrypt rebuilds it.
                var keyBytes = password.GetBytes(Keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.BlockSize = Keysize;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                    {
                        using (var memoryStream = new System.IO.MemoryStream())
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                            {
                                cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                                // FlushFinalBlock writes the padded last block before memoryStream
                                // is read. A 3-byte input becomes 16 cipher bytes, 48 bytes in all
                                // with the salt and IV, and 64 Base64 characters.
                                cryptoStream.FlushFinalBlock();
                                // The output is laid out as salt in bytes 0 to 15, IV in bytes 16
                                // to 31, then the ciphertext, and Decrypt depends on exactly this
                                // order.
                                var cipherTextBytes = saltStringBytes;
                                cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
                                cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();
                                memoryStream.Close();
                                cryptoStream.Close();
                                string result = System.Convert.ToBase64String(cipherTextBytes);
                                int mod4 = result.Length % 4;
                                if (mod4 > 0)
                                {
                                    result += new String('=', 4 - mod4);
                                }
                                return result;
                            }
                        }
                    }
                }
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            // Missing '=' padding is put back here: for example, a 22-character input has a length
            // mod 4 of 2, so two '=' are added to reach 24.
            var mod4 = cipherText.Length % 4;
            if (mod4 > 0)
            {
                cipherText += new string('=', 4 - mod4);
            }
            // Base64 text that went through URL or form decoding can have its '+' turned into
            // spaces, and restoring them lets FromBase64String accept it.
            cipherText = cipherText.Replace(" ", "+");
            var cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
            // Splitting at 16 and 32 bytes recovers the salt, IV and ciphertext written by
            // Encrypt. Input shorter than 32 bytes leaves the ciphertext empty.
            var saltStringBytes = cipherTextBytesWithSaltAndIv.Take(Keysize / 8).ToArray();
            var ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
            var cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((Keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((Keysize / 8) * 2)).ToArray();

            using (var password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, DerivationIterations))
            {
                var keyBytes = password.GetBytes(Keysize / 8);
                using (var symmetricKey = new RijndaelManaged())
                {
                    symmetricKey.BlockSize = Keysize;
                    symmetricKey.Mode = CipherMode.CBC;
                    symmetricKey.Padding = PaddingMode.PKCS7;
                    using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
                    {
                        using (var memoryStream = new System.IO.MemoryStream(cipherTextBytes))
                        {
                            using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                            {
                                // Plaintext is never longer than the ciphertext, so this buffer is
                                // always large enough. Only decryptedByteCount bytes are decoded.
                                // A read may return less than is left, so read until the stream ends.
                                var plainTextBytes = new byte[cipherTextBytes.Length];
                                var decryptedByteCount = 0;
                                int readCount;
                                while ((readCount = cryptoStream.Read(plainTextBytes, decryptedByteCount, plainTextBytes.Length - decryptedByteCount)) > 0)
                                {
                                    decryptedByteCount += readCount;
                                }
                                memoryStream.Close();
                                cryptoStream.Close();
                                return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a new 16-byte array filled by the system cryptographic random generator; Encrypt
        /// uses it for both the salt and the IV.
        /// </summary>
        private static byte[] Generate128BitsOfRandomEntropy()
        {
            var randomBytes = new byte[16];
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                // Fill the array with cryptographically secure random bytes.
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }
    }
}
