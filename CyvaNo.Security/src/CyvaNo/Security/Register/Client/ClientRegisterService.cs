/*
 * Builds a product id tied to the volume that holds the system directory, and checks keys against
 * it. The volume serial is encrypted, written as hex and grouped by MakeRegisterCode. IsValidKey
 * undoes the grouping and the hex, decrypts the key, and accepts it only when the result equals
 * this machine's serial string.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Runtime.InteropServices;

namespace CyvaNo.Security.Register.Client
{
    /// <summary>
    /// 클라이언트의 Activation을 담당하는 서비스 클래스
    /// </summary>
    public class ClientRegisterService : RegisterService
    {
        /// <summary>
        /// With null name buffers, only the serial number output is used.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GetVolumeInformationA")] 
        public static extern int GetVolumeInformation(string lpRootPathName, 
            string lpVolumeNameBuffer,
            int nVolumeNameSize,
            ref int lpVolumeSerialNumber,
            ref int lpMaximumComponentLength,
            ref int lpFileSystemFlags,
            string lpFileSystemNameBuffer,
            int nFileSystemNameSize);
    

        public ClientRegisterService()
        {
        }

        /// <summary>
        /// 볼륨의 시리얼 번호를 구한다.
        /// </summary>
        /// <param name="rootPath">Volume의 root 패스</param>
        /// <returns>볼륨의 시리얼 번호</returns>
        protected String GetVolumeSerialNumber(String rootPath)
        {
            // GetVolumeInformation 인자로 쓸 값들
            int VolSerial = 0;               // Volume Serial은 구해와야 함
            int MaxCompLength = 255;         // 최대 파일 이름 길이 (별로 안 중요)
            int FileSysFlags = 0;            // 파일 시스템 플래그 (안 중요)
    
            // 볼륨의 시리얼 번호를 구한다
            GetVolumeInformation(rootPath, null, 255, ref VolSerial, 
                ref MaxCompLength, ref FileSysFlags, null, 255);
    
            // The hex is uppercase with no leading zeros, and a negative int gives 8 digits, which
            // are cut to 7: 0x9A2B3C4D gives "9A2B3C4".
            String serial = VolSerial.ToString("X");
            if ( serial.Length > 7 )
                serial = serial.Substring(0, 7);
            return serial;
        }

        protected String GetInstallSerialNumber()
        {
            // For example, C:\Windows\system32 has the root C:\.
            String winsys = Environment.SystemDirectory;
            if (winsys == String.Empty)
                winsys = AppDomain.CurrentDomain.BaseDirectory;
            return GetVolumeSerialNumber( System.IO.Path.GetPathRoot(winsys) );
        }


        public String GenerateProductId(String key, String iv, String hs)
        {
            String serialNumber = GetInstallSerialNumber();
            String encoded = Encode(serialNumber, key, iv, hs);
            // Up to 7 serial characters encrypt to one 8-byte block, which gives 16 hex digits
            // formatted as XXXX-XXXX-XXXX-XXXX.
            byte[] enc = Convert.FromBase64String(encoded);
            String encHex = ConvertByteToHex(enc);

            return MakeRegisterCode(encHex);
        }


        public bool IsValidKey(String server, String key, String iv, String hs)
        {
            String uformated = UnFormatEncodedString(server);
            byte[] enc = ConvertHexToByte(uformated);
            // Odd-length or non-hex keys are rejected here.
            if (enc == null) return false;

            String encoded = Convert.ToBase64String(enc);
            String decoded = Decode(encoded, key, iv, hs);

            // Wrong arguments make Decode return null, which never equals the serial string.
            return ( decoded == GetInstallSerialNumber() );
        }
    }
}
