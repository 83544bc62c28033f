/*
 * Encrypts strings with DES and hashes them with HMACSHA1. The DES key and IV are each an 8-byte
 * array derived from the HMACSHA1 digest of the key or iv string, which is keyed by an MD5-derived
 * value of hashKey, so Encode and Decode round-trip only when given the same three strings. Encode
 * returns Base64, and Decode returns null when reading the decrypted stream fails.
 */
using System;
using System.Text;
using System.IO;
using System.Security;
using System.Security.Cryptography;


namespace CyvaNo.Security
{
    /// <summary>
    /// 암호화/복호화 서비스를 위한 클래스
    /// DES 방식으로 기술되었기 때문에, 사용자가 원한다면 다른 암호화 방식으로 변경 할 수 있음.
    /// 해시 코드는 HMACSHA1 클래스를 이용하여 생성 되도록 되었음.
    /// </summary>
    public class CryptoService
    {
        public CryptoService()
        {
        }

        /// <summary>
        /// Characters outside ASCII become '?', so strings that differ only in such characters give
        /// the same bytes.
        /// </summary>
        protected static byte[] ConvertStringToByteArray(String s)
        {
            return (new ASCIIEncoding()).GetBytes(s);
        }

        protected byte[] HashKey(String s)
        {
            byte[] b = ConvertStringToByteArray(s);
            MD5 hash = new MD5CryptoServiceProvider();
            byte[] result = hash.ComputeHash(b);
            byte[] key = new byte[8];

            int i;
            for (i = 0; i < 15; i = i + 2)
            {
                key[i % 2] = result[i];
            }
            return key;
        }

        protected byte[] HashKey(String s, String key)
        {
            byte[] ist = HashKey(key);
            byte[] b = ConvertStringToByteArray(s);
            HMACSHA1 hash = new HMACSHA1(ist);
            byte[] result = hash.ComputeHash(b);
            byte[] skey = new byte[8];

            for (int i = 0; i < 15; i = i + 2)
            {
                skey[i % 2] = result[i];
            }
            return skey;
        }

        public byte[] DoHash(String s, String key)
        {
            byte[] ist = HashKey(key);
            byte[] b = ConvertStringToByteArray(s);
            HMACSHA1 hash = new HMACSHA1(ist);
            return hash.ComputeHash(b);
        }

        public String Encode(String s, String key, String iv, String hashKey)
        {
            // Null in gives null out, and ServerRegisterService relies on this to pass a failed
            // client lookup through.
            if (s == null) return null;

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = HashKey(key, hashKey);
            des.IV = HashKey(iv, hashKey);
            MemoryStream ms = new MemoryStream();

            CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write);

            StreamWriter sw = new StreamWriter(cs);
            sw.Write(s);
            // The writer's buffer has to reach the CryptoStream before FlushFinalBlock pads the
            // last block, or the buffered text is lost.
            sw.Flush();
            cs.FlushFinalBlock();
            ms.Flush();
            des.Clear();
            // GetBuffer can be longer than the data written, so only ms.Length bytes are encoded;
            // for example, 7 plain bytes pad to one 8-byte block, which gives 12 Base64
            // characters.
            return Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
        }

        public String Decode(String s, String key, String iv, String hashKey)
        {
            if (s == null) return null;

            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            des.Key = HashKey(key, hashKey);
            des.IV = HashKey(iv, hashKey);

            // Malformed Base64 throws FormatException here, outside the try below.
            byte[] bytearrayinput = Convert.FromBase64String(s);
            MemoryStream ms = new MemoryStream(bytearrayinput);
            CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(), CryptoStreamMode.Read);

            String result = null;

            try
            {
                StreamReader sr = new StreamReader(cs);
                // A wrong key, IV or hashKey typically fails the padding check here, and the catch
                // leaves result null.
                result = sr.ReadToEnd();
            }
            catch
            {
            }
            finally
            {
                des.Clear();
            }
            return result;
        }
 
    }
}
