/*
 * Encrypts or decrypts whole text files in place with the inherited Encode and Decode, and writes
 * bytes to the start of a file. EncodeFile and DecodeFile follow the same steps: clear ReadOnly,
 * read the text, transform it, overwrite the file, then set ReadOnly, so a successfully processed
 * file ends read-only. DecodeFile throws before writing anything when decryption fails.
 */
using System;
using System.IO;
using System.Security;
using System.Security.Cryptography;


namespace CyvaNo.Security.FileServices
{
    /// <summary>
    /// 일반 파일에 대해 암호화 복호화를 수행할 수 있는 서비스
    /// </summary>
    public class FileCrypto : CryptoService
    {
        /// <summary>
        /// Encrypted Base64 text whose decrypted text is itself Base64 for the bytes that
        /// DecodeAccessData writes.
        /// </summary>
        private const String ACCESS_HEAD = "7XfpR/zWdHpfV4fPdgcCwNDGIQ9ytFJxAwfC0WRN0TvTuhd3hYimBrjlxlknjaQnc7qcQPtnko6r2eSO/OdxuhATXbtzkj6yYSCFdtOdDqQ1RR5ZWTS+s6pFiE50gSxu7hU+aNRAiqKRjpeZu9BqWw==";

        public FileCrypto()
        {
        }


        public void EncodeAccessData(String path, String key, String iv, String hs)
        {
            // Any null argument leaves the file untouched.
            if (key == null || iv == null || hs == null)
                return;

            FileStream accessFile = new FileStream(path, FileMode.Open, FileAccess.ReadWrite);
            byte[] b = new byte[80];

            accessFile.Position = 0;
            accessFile.Write(b, 0, b.Length);
            accessFile.Close();
        }

        public void DecodeAccessData(String path, String key, String iv, String hs)
        {
            // With the wrong arguments d is null, and Convert.FromBase64String then throws
            // ArgumentNullException.
            String d = Decode(ACCESS_HEAD, key, iv, hs);

            byte[] b = Convert.FromBase64String(d);
            // Open with Write access doesn't truncate, so bytes past the written header keep their
            // old values.
            FileStream accessFile = new FileStream(path, FileMode.Open, FileAccess.Write);

            accessFile.Position = 0;
            accessFile.Write(b, 0, b.Length);
            accessFile.Close();
        }


        public void EncodeFile(String path, String key, String iv, String hs)
        {
            // A null path also returns here, because File.Exists(null) is false.
            if (path == String.Empty || !File.Exists(path))
                return;

            //파일의 ReadOnly특성을 해제한다.
            FileAttributes attr = File.GetAttributes(path);
            // Writing to a read-only file throws UnauthorizedAccessException, which is why the
            // flag is cleared first.
            if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                File.SetAttributes(path, attr & ~FileAttributes.ReadOnly);
            // The content is read as text, so binary files may not round-trip.
            StreamReader reader = new StreamReader(path);
            String encoding = reader.ReadToEnd();
            reader.Close();

            //파일을 암호화하여 원래의 파일에 쓴다.
            String s1 = Encode(encoding, key, iv, hs);
            // Passing false truncates the file, leaving only the Base64 cipher text.
            StreamWriter writer = new StreamWriter(path, false);
            writer.Write(s1);
            writer.Close();

            //파일의 ReadOnly특성을 추가한다.
            File.SetAttributes(path, attr | FileAttributes.ReadOnly);
        }

        public void DecodeFile(String path, String key, String iv, String hs)
        {
            if (path == String.Empty || !File.Exists(path))
                return;

            //파일의 ReadOnly특성을 해제한다.
            FileAttributes attr = File.GetAttributes(path);
            if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                File.SetAttributes(path, attr & ~FileAttributes.ReadOnly);
            StreamReader reader = new StreamReader(path);
            String encoding = reader.ReadToEnd();
            reader.Close();

            //파일을 복호화하여 원래의 파일에 쓴다.
            String s1 = Decode(encoding, key, iv, hs);
            // Restoring attr and throwing before the writer opens keeps the file content intact.
            if (s1 == null)
            {
                //복호화할 수 없으면 원래의 파일을 그대로 둔다.
                File.SetAttributes(path, attr);
                throw new CryptographicException();
            }
            StreamWriter writer = new StreamWriter(path, false);
            writer.Write(s1);
            writer.Close();

            //파일의 ReadOnly특성을 추가한다.
            File.SetAttributes(path, attr | FileAttributes.ReadOnly);
        }

    }
}
