/*
 * Turns a client's product id into a product key. GetClientIdentifier decrypts the id with the
 * client's key, iv and hs, and GenerateProductKey re-encrypts that serial with the server's
 * arguments and formats it like the id. The client accepts the key only if it decrypts it with the
 * same skey, siv and shs.
 */
using System;
using System.Security;
using System.Security.Cryptography;

namespace CyvaNo.Security.Register.Server
{
    /// <summary>
    /// 서버의 Activation을 담당하는 서비스 클래스
    /// </summary>
    public class ServerRegisterService : RegisterService
    {
        public ServerRegisterService()
        {
        }



        public String GetClientIdentifier(String client, String key, String iv, String hs)
        {
            if (client == null || client == String.Empty)
                return null;

            String uformated = UnFormatEncodedString(client);
            byte[] enc = ConvertHexToByte(uformated);
            if (enc == null) return null;

            String encoded = Convert.ToBase64String(enc);
            return Decode(encoded, key, iv, hs);
        }


        public String GenerateProductKey(String client, String ckey, String civ, String chs,
            String skey, String siv, String shs)
        {
            String clientSerialNumber = GetClientIdentifier(client, ckey, civ, chs);
            String encoded = Encode(clientSerialNumber, skey, siv, shs);
            // A null identifier passes through Encode as null, so an unreadable client id gives
            // null instead of an exception.
            if (encoded == null)
                return null;

            byte[] enc = Convert.FromBase64String(encoded);
            return MakeRegisterCode(ConvertByteToHex(enc));
        }
    }
}
