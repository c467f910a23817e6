/*
 * Encrypts and decrypts strings, byte arrays and files with Rijndael, deriving the key and IV from
 * a password through PasswordDeriveBytes and the shared salt. The overloads taking Key and IV do
 * the CryptoStream work. The password overloads derive a 32-byte key and then a 16-byte IV from
 * one PasswordDeriveBytes instance and pass them down. String overloads encode text as UTF-16 and
 * carry ciphertext as Base64, and the one-argument overloads use privateKey as the password, so
 * text from Encrypt(string) is read back with Decrypt(string).
 */
using System;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace PrintDll
{
    public class Cryptography
    {
        private static readonly string privateKey = "PRIVATE_KEY_PLACEHOLDER";

        /// <summary>
        /// Every password overload uses this salt, so changing it makes previously encrypted
        /// strings and files undecryptable.
        /// </summary>
        private static readonly byte[] salt = new byte[] { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0a, 0x0b, 0x0c, 0x0d };

        public static string Encrypt(string clearText)
        {
            return Encrypt(clearText, privateKey);
        }

        public static string Decrypt(string cipherText)
        {
            if (string.IsNullOrEmpty(cipherText))
                return string.Empty;
            return Decrypt(cipherText, privateKey);
        }

        /// <summary>
        /// CryptoStream.Close flushes the final padded block into ms, so ToArray must come after
        /// Close; the password overloads supply a 32-byte key and a 16-byte IV.
        /// </summary>
        public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(clearData, 0, clearData.Length);
            cs.Close();
            return ms.ToArray();
        }

        public static string Encrypt(string clearText, string Password)
        {
            if (string.IsNullOrEmpty(clearText))
                return clearText;
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);
            // Arguments evaluate left to right, so the key takes the first 32 derived bytes and
            // the IV the next 16; Decrypt must derive them in the same order.
            byte[] encryptedData = Encrypt(clearBytes, pdb.GetBytes(32), pdb.GetBytes(16));
            return Convert.ToBase64String(encryptedData);
        }

        public static byte[] Encrypt(byte[] clearData, string Password)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);
            return Encrypt(clearData, pdb.GetBytes(32), pdb.GetBytes(16));
        }

        public static void Encrypt(string fileIn,
           string fileOut, string Password)
        {
            using FileStream fsIn = new FileStream(fileIn,
               FileMode.Open, FileAccess.Read);
            using FileStream fsOut = new FileStream(fileOut,
               FileMode.Create, FileAccess.Write);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);
            Rijndael alg = Rijndael.Create();
            alg.Key = pdb.GetBytes(32);
            alg.IV = pdb.GetBytes(16);
            CryptoStream cs = new CryptoStream(fsOut,
               alg.CreateEncryptor(), CryptoStreamMode.Write);
            int bufferLen = 4096;
            byte[] buffer = new byte[bufferLen];
            int bytesRead;
            // Each pass encrypts up to 4096 bytes; the last pass reads 0 bytes, writes nothing and
            // ends the loop.
            do
            {
                bytesRead = fsIn.Read(buffer, 0, bufferLen);
                cs.Write(buffer, 0, bytesRead);
            } while (bytesRead != 0);
            // Closing the CryptoStream writes the padded final block and also closes fsOut.
            cs.Close();
            fsIn.Close();
        }

        public static byte[] Decrypt(byte[] cipherData,
           byte[] Key, byte[] IV)
        {
            MemoryStream ms = new MemoryStream();
            Rijndael alg = Rijndael.Create();
            alg.Key = Key;
            alg.IV = IV;
            CryptoStream cs = new CryptoStream(ms,
               alg.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(cipherData, 0, cipherData.Length);
            // With a wrong key or damaged data, the padding check usually fails here with a
            // CryptographicException.
            cs.Close();
            return ms.ToArray();
        }

        public static string Decrypt(string cipherText, string Password)
        {
            // Unlike Decrypt(string), this overload has no null or empty guard; input that is not
            // Base64 throws FormatException.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);
            byte[] decryptedData = Decrypt(cipherBytes,
               pdb.GetBytes(32), pdb.GetBytes(16));
            return Encoding.Unicode.GetString(decryptedData);
        }

        public static byte[] Decrypt(byte[] cipherData, string Password)
        {
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Password, salt);
            return Decrypt(cipherData, pdb.GetBytes(32), pdb.GetBytes(16));
        }
    }
}
