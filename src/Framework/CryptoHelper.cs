/*
 * Symmetric and asymmetric string encryption helpers built on .NET cryptography classes. The AES
 * pair encodes key, IV and text as UTF-8, encrypts with Rijndael's default mode and padding, and
 * exchanges ciphertext as Base64. The string decrypt overload decodes its inputs and forwards them
 * to the byte overload. RsaEncrypt turns a Base64 public key into RSAParameters through
 * BuildRsaParameters, which reads the modulus and exponent at fixed byte offsets, then encrypts
 * and returns Base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

namespace Framework
{
    public class CryptoHelper
    {

        /// <summary>
        /// AES加密
        /// </summary>
        public static string AesEncrypt(string strText, string strKey, string strVec)
        {
            // The key and IV are used as their raw UTF-8 bytes, so the key must encode to 16, 24
            // or 32 bytes and the IV to 16 bytes, or CreateEncryptor throws.
            var iv = Encoding.UTF8.GetBytes(strVec);
            var bKey = Encoding.UTF8.GetBytes(strKey);
            var bText = Encoding.UTF8.GetBytes(strText);

            string retStr = null;
            var Aes = Rijndael.Create();
            using (var mStream = new MemoryStream())
            {
                using (var cStream = new CryptoStream(mStream, Aes.CreateEncryptor(bKey, iv), CryptoStreamMode.Write))
                {
                    cStream.Write(bText, 0, bText.Length);
                    // FlushFinalBlock writes the padded last block; reading mStream before it
                    // would leave that block out of the result.
                    cStream.FlushFinalBlock();
                    retStr = Convert.ToBase64String(mStream.ToArray());
                }
            }
            Aes.Clear();
            return retStr;
        }


        /// <summary>
        /// AES解密
        /// </summary>
        public static string AesDecrypt(string strText, string strKey, string strIV)
        {
            byte[] keyArr = Encoding.UTF8.GetBytes(strKey);
            byte[] ivArr = Encoding.UTF8.GetBytes(strIV);
            // Malformed Base64 throws here, outside the try of the byte overload, so that
            // exception reaches the caller.
            byte[] buf = Convert.FromBase64String(strText);

            return AesDecrypt(buf, keyArr, ivArr);
        }

        public static string AesDecrypt(byte[] bytes, byte[] key, byte[] iv)
        {
            string retStr = null;
            var Aes = Rijndael.Create();
            // Any failure, such as a wrong key or bad padding, is logged together with the
            // ciphertext read as UTF-8. retStr then stays null, so the caller gets null instead of
            // an exception.
            try
            {
                using (var mStream = new MemoryStream())
                {
                    using (var cStream = new CryptoStream(mStream, Aes.CreateDecryptor(key, iv), CryptoStreamMode.Write))
                    {
                        cStream.Write(bytes, 0, bytes.Length);
                        cStream.FlushFinalBlock();
                        retStr = Encoding.UTF8.GetString(mStream.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                string str = Encoding.UTF8.GetString(bytes);
                Extension.Logger.LogError("AES Decrypt Error:" + str + ", Exception:" + ex);
            }
            Aes.Clear();
            // Trim removes leading and trailing whitespace from the plaintext; a null result
            // passes through unchanged.
            retStr = retStr?.Trim();
            return retStr;
        }

        /// <summary>
        /// RSA加密
        /// </summary>
        /// <param name="content">加密内容</param>
        public static string RsaEncrypt(string content, string publicKey)
        {
            using (var rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(BuildRsaParameters(publicKey));
                // The false argument selects PKCS#1 v1.5 padding rather than OAEP, which limits
                // the UTF-8 content to the key size in bytes minus 11, for example 117 bytes for a
                // 1024-bit key.
                byte[] cipherbytes = rsa.Encrypt(Encoding.UTF8.GetBytes(content), false);
                return Convert.ToBase64String(cipherbytes);
            }
        }

        /// <summary>
        /// 加载公钥文件
        /// </summary>
        /// <param name="pemFileConent">PEM文件内容</param>
        public static RSAParameters BuildRsaParameters(string pemFileConent)
        {
            // The key must be bare Base64: PEM header lines contain characters that make
            // FromBase64String throw.
            byte[] keyData = Convert.FromBase64String(pemFileConent);
            bool size1024 = (keyData.Length == 162);
            bool size2048 = (keyData.Length == 294);
            // A length that matches neither size is only logged. Execution continues with the
            // 2048-bit offsets, and Array.Copy throws if the data is too short for them.
            if (!size1024 && !size2048)
            {
                Extension.Logger.LogError("keyData Size Error:" + keyData.Length);
            }

            byte[] pemModulus = (size1024 ? new byte[128] : new byte[256]);
            byte[] pemPublicExponent = new byte[3];
            // Worked offsets: a 162-byte key gives modulus bytes 29..156 and exponent bytes
            // 159..161, and a 294-byte key gives modulus bytes 33..288 and exponent bytes
            // 291..293. In both layouts the exponent is the last three bytes.
            Array.Copy(keyData, (size1024 ? 29 : 33), pemModulus, 0, (size1024 ? 128 : 256));
            Array.Copy(keyData, (size1024 ? 159 : 291), pemPublicExponent, 0, 3);

            return new RSAParameters
            {
                Modulus = pemModulus,
                Exponent = pemPublicExponent
            };
        }

    }
}
