/*
 * Encrypts and decrypts strings with a passphrase. Encrypt derives a key with PBKDF2
 * (Rfc2898DeriveBytes) from the passphrase and a random salt, then encrypts the UTF-8 bytes with
 * Rijndael in CBC mode with PKCS7 padding under a random IV. It returns Base64 of the salt, IV and
 * ciphertext joined together. Decrypt splits that layout at fixed offsets and reverses the steps,
 * so both sides must share the passphrase and the two constants.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace zaltanix.security
{
    public static class StringCipher
    {
        // This constant is used to determine the keysize of the encryption algorithm in bits.
        // We divide this by 8 within the code below to get the equivalent number of bytes.
        private const int _keysize = 256;
        // This constant determines the number of iterations for the password bytes generation function.
        private const int _derivationIterations = 1000;

        public static string Encrypt(string plainText, string passPhrase)
        {
            // Salt and IV is randomly generated each time, but is preprended to encrypted cipher text
            // so that the same Salt and IV values can be used when decrypting.  
            byte[] saltStringBytes = Generate256BitsOfRandomEntropy();
            byte[] ivStringBytes = Generate256BitsOfRandomEntropy();
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);

            Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, _derivationIterations);

            // The key is 32 bytes, or 256 bits. Decrypt repeats this derivation with the stored
            // salt to get the same key.
            byte[] keyBytes = password.GetBytes(_keysize / 8);

            using (RijndaelManaged symmetricKey = new RijndaelManaged())
            {
                // A 256-bit block is larger than the 128-bit AES block and needs a 32-byte IV,
                // which the 32-byte random IV supplies.
                symmetricKey.BlockSize = _keysize;
                symmetricKey.Mode = CipherMode.CBC;
                symmetricKey.Padding = PaddingMode.PKCS7;

                using (ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                {
                    using (MemoryStream memoryStream = new MemoryStream())
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                            // Writes the final padded block. Without it, the last block would be
                            // missing from memoryStream when it is read below.
                            cryptoStream.FlushFinalBlock();


                            // Output layout is 32 salt bytes, then 32 IV bytes, then the
                            // ciphertext. For "hello" (5 bytes), PKCS7 pads to one 32-byte block,
                            // giving 96 bytes and a 128-character Base64 string.
                            byte[] cipherTextBytes = saltStringBytes;
                            cipherTextBytes = cipherTextBytes.Concat(ivStringBytes).ToArray();
                            cipherTextBytes = cipherTextBytes.Concat(memoryStream.ToArray()).ToArray();

                            memoryStream.Close();
                            cryptoStream.Close();
                            return Convert.ToBase64String(cipherTextBytes);
                        }
                    }
                }
            }
        }

        public static string Decrypt(string cipherText, string passPhrase)
        {
            // Throws FormatException if the input is not valid Base64.
            byte[] cipherTextBytesWithSaltAndIv = Convert.FromBase64String(cipherText);
            // Bytes 0–31 are the salt, bytes 32–63 the IV and the rest the ciphertext, in the
            // order Encrypt writes them.
            byte[] saltStringBytes = cipherTextBytesWithSaltAndIv.Take(_keysize / 8).ToArray();
            byte[] ivStringBytes = cipherTextBytesWithSaltAndIv.Skip(_keysize / 8).Take(_keysize / 8).ToArray();
            byte[] cipherTextBytes = cipherTextBytesWithSaltAndIv.Skip((_keysize / 8) * 2).Take(cipherTextBytesWithSaltAndIv.Length - ((_keysize / 8) * 2)).ToArray();

            Rfc2898DeriveBytes password = new Rfc2898DeriveBytes(passPhrase, saltStringBytes, _derivationIterations);
            byte[] keyBytes = password.GetBytes(_keysize / 8);

            using (RijndaelManaged symmetricKey = new RijndaelManaged())
            {
                symmetricKey.BlockSize = _keysize;
                symmetricKey.Mode = CipherMode.CBC;
                symmetricKey.Padding = PaddingMode.PKCS7;

                using (ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
                {
                    using (MemoryStream memoryStream = new MemoryStream(cipherTextBytes))
                    {
                        using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            // Plaintext is never longer than the ciphertext, so a buffer of that
                            // length is enough. Only decryptedByteCount bytes are decoded.
                            byte[] plainTextBytes = new byte[cipherTextBytes.Length];
                            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                            memoryStream.Close();
                            cryptoStream.Close();
                            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                        }
                    }
                }
            }
        }

        private static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32]; // 32 Bytes will give us 256 bits.
            RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();
            // Fill the array with cryptographically secure random bytes.
            rngCsp.GetBytes(randomBytes);
            return randomBytes;
        }
    }
}
