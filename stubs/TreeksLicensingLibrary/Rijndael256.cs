// Stand-in for the Rijndael256 class of the outside TreeksLicensingLibrary: Rijndael (AES block) in CBC mode, key from PasswordDeriveBytes, base64 cipher text.
using System;
using System.Security.Cryptography;
using System.Text;

namespace TreeksLicensingLibrary
{
    public static class Rijndael256
    {
        public static string EncryptString256Bit(string text, string password, string salt, int keySize, int iterations, string iv, string hashName)
        {
            using (RijndaelManaged rijndael = Create(password, salt, keySize, iterations, iv, hashName))
            using (ICryptoTransform encryptor = rijndael.CreateEncryptor())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string DecryptString256Bit(string text, string password, string salt, int keySize, int iterations, string iv, string hashName)
        {
            using (RijndaelManaged rijndael = Create(password, salt, keySize, iterations, iv, hashName))
            using (ICryptoTransform decryptor = rijndael.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        private static RijndaelManaged Create(string password, string salt, int keySize, int iterations, string iv, string hashName)
        {
            byte[] key;
            using (PasswordDeriveBytes derive = new PasswordDeriveBytes(password, Encoding.ASCII.GetBytes(salt), hashName, iterations))
            {
                key = derive.GetBytes(keySize / 8);
            }
            RijndaelManaged rijndael = new RijndaelManaged();
            rijndael.Mode = CipherMode.CBC;
            rijndael.Padding = PaddingMode.PKCS7;
            rijndael.KeySize = keySize;
            rijndael.Key = key;
            rijndael.IV = Encoding.ASCII.GetBytes(iv);
            return rijndael;
        }
    }
}
