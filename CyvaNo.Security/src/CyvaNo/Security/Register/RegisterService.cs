/*
 * Converts bytes to uppercase hex and back, and splits hex into dash-separated groups of four. The
 * client and server services chain these steps around Encode and Decode.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace CyvaNo.Security.Register
{
    /// <summary>
    /// 전자파일 서비스 Activation을 담당하는 서비스 클래스
    /// </summary>
    public class RegisterService : CryptoService
    {
        public RegisterService()
        {
        }

        protected String ConvertByteToHex(byte[] b)
        {
            String result = "";
            int bsize = b.Length;

            for (int i = 0; i < bsize; i++)
            {
                String h = b[i].ToString("X");
                // Single digits are padded: {0x0A, 0xFF} gives "0AFF".
                if ( h.Length == 1 )
                    h = "0" + h;
                result += h;
            }
            return result;
        }

        protected byte[] ConvertHexToByte(String hex)
        {
            if (hex == null) return null;

            short hl = (short)hex.Length;
            // Odd lengths return null, and a non-hex pair throws in Convert.ToByte, so the catch
            // returns null.
            if (hl % 2 != 0) return null;
            byte[] result = new byte[hl/2];

            try
            {
                for (short i = 0; i < hl; i = (short)(i + 2))
                {
                    String temp = hex.Substring(i, 2);
                    result[i / 2] = Convert.ToByte(temp, 16);
                }
            }
            catch
            {
                result = null;
            }
            return result;
        }

        protected String MakeRegisterCode(String sEncoded)
        {
            if (sEncoded == null || sEncoded.Length > 32)
                return null;

            String result = "";
            String str = sEncoded;
            // Every group but the last takes four characters, and the last takes the rest:
            // "0A1F2B3C4D5E6F70" gives "0A1F-2B3C-4D5E-6F70". Fewer than four characters give an
            // empty string, and more than 32 return null above.
            int groups = str.Length / 4;

            for (int i = 0; i < groups; i++)
            {
                if (i < groups - 1)
                {
                    result += str.Substring(0, 4) + "-";
                    str = str.Substring(4);
                }
                else
                {
                    result += str;
                }
            }
            return result;
        }

        protected String UnFormatEncodedString(String sFormated)
        {
            // Removes every dash, which undoes MakeRegisterCode.
            return sFormated.Replace("-", "");
        }

    }
}
