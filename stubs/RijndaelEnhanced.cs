// Stand-in for the outside RijndaelEnhanced class, which no package registry serves.
// Written from what Utils calls, it hands the work on to the framework's Rijndael (CBC):
// the key is the SHA-256 hash of the pass phrase, the IV the 16 bytes of the init vector.
// Encrypt gives Base64 text; Decrypt throws on text that Encrypt did not make.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ImageDataAdapter
{
    public class RijndaelEnhanced
    {
        #region variables

        private byte[] keyBytes;
        private byte[] initVectorBytes;

        #endregion

        public RijndaelEnhanced(string passPhrase, string initVector)
        {
            using (SHA256 sha = SHA256.Create())
            {
                keyBytes = sha.ComputeHash(Encoding.UTF8.GetBytes(passPhrase));
            }
            initVectorBytes = Encoding.UTF8.GetBytes(initVector);
        }//end method

        #region methods

        public string Encrypt(string plainText)
        {
            return Convert.ToBase64String(Transform(Encoding.UTF8.GetBytes(plainText), true));
        }//end method

        public string Decrypt(string cipherText)
        {
            return Encoding.UTF8.GetString(Transform(Convert.FromBase64String(cipherText), false));
        }//end method

        private byte[] Transform(byte[] data, bool encrypt)
        {
            using (RijndaelManaged rijndael = new RijndaelManaged())
            {
                rijndael.Mode = CipherMode.CBC;
                using (ICryptoTransform transform = encrypt
                    ? rijndael.CreateEncryptor(keyBytes, initVectorBytes)
                    : rijndael.CreateDecryptor(keyBytes, initVectorBytes))
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }//end method

        #endregion
    }//end class
}
