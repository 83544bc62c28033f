/*
 * Tests the string and file crypto services and the registration round trip between the client and
 * server services. Every call passes the same key, IV and hash text, and only the key is swapped
 * to force a mismatch. A product id made on this machine must decode on the server side back to
 * the machine's serial. The last test hex-encodes another serial into a well-formed code, so
 * IsValidKey must reject a key by what it encodes and not only by its shape.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CyvaNo.Security;
using CyvaNo.Security.FileServices;
using CyvaNo.Security.Register.Client;
using CyvaNo.Security.Register.Server;
using Xunit;

namespace CyteLix.Tests
{
	/// <summary>
	/// Crypto, and registration. The codes are the tests' own; none is the
	/// program's, and no key is made for the program's own check.
	/// </summary>
	public class SecurityTests
	{
		private const string KEY = "测试键", IV = "iv-test", HS = "hash-test";
		/// <summary>
		/// Uppercase hex in groups of four joined by hyphens, such as "0A1B-2C3D". A single group
		/// "ABCD" matches, but "ABC" does not.
		/// </summary>
		private static readonly Regex REGISTER_CODE = new Regex("^[0-9A-F]{4}(-[0-9A-F]{4})*$");

		/// <summary>
		/// Reads this machine's serial as the client service computes it.
		/// </summary>
		private class Client : ClientRegisterService
		{
			/// <summary>
			/// Reads the serial through the subclass so it can be compared with what the server
			/// decodes from a product id.
			/// </summary>
			public string Serial { get { return GetInstallSerialNumber(); } }
		}

		[Fact]
		public void EncodeDecodeAndHash()
		{
			CryptoService crypto = new CryptoService();
			string encoded = crypto.Encode("投标文件 bid", KEY, IV, HS);
			Assert.NotEqual("投标文件 bid", encoded);
			Assert.Equal("投标文件 bid", crypto.Decode(encoded, KEY, IV, HS));
			// A wrong key must give back something other than the plain text, and it must not
			// throw.
			Assert.NotEqual("投标文件 bid", crypto.Decode(encoded, "other", IV, HS));
			// Null plain text gives null rather than an exception.
			Assert.Null(crypto.Encode(null, KEY, IV, HS));

			// The hash is a 20-character string, the same for equal input and different when one
			// character changes.
			Assert.Equal(20, crypto.DoHash("abc", KEY).Length);
			Assert.Equal(crypto.DoHash("abc", KEY), crypto.DoHash("abc", KEY));
			Assert.NotEqual(crypto.DoHash("abc", KEY), crypto.DoHash("abd", KEY));
		}

		[Fact]
		public void FileEncodeDecodeRoundTrip()
		{
			string path = Path.Combine(Folders.NewTemp(), "data.txt");
			File.WriteAllText(path, "工程信息\n第二行");
			FileCrypto crypto = new FileCrypto();

			crypto.EncodeFile(path, KEY, IV, HS);
			Assert.NotEqual("工程信息\n第二行", File.ReadAllText(path));
			// Encoding also marks the file read-only.
			Assert.True((File.GetAttributes(path) & FileAttributes.ReadOnly) != 0);
			string encoded = File.ReadAllText(path);
			// A wrong key leaves the file as it was, and says so.
			Assert.ThrowsAny<Exception>(() => crypto.DecodeFile(path, "other", IV, HS));
			// The failed decode left both the content and the read-only flag unchanged.
			Assert.Equal(encoded, File.ReadAllText(path));
			Assert.True((File.GetAttributes(path) & FileAttributes.ReadOnly) != 0);
			// The right key still decodes in place despite the read-only flag, and restores the
			// text exactly, newline included.
			crypto.DecodeFile(path, KEY, IV, HS);
			Assert.Equal("工程信息\n第二行", File.ReadAllText(path));
		}

		[Fact]
		public void EncodeAccessDataClearsTheHeader()
		{
			string path = Path.Combine(Folders.NewTemp(), "data.mdb");
			byte[] data = new byte[100];
			// Every byte is set to a nonzero value, so a cleared header can be told apart from the
			// data.
			for (int i = 0; i < data.Length; i++) data[i] = 0x41;
			File.WriteAllBytes(path, data);

			new FileCrypto().EncodeAccessData(path, KEY, IV, HS);
			byte[] written = File.ReadAllBytes(path);
			// The first 80 bytes come back zeroed and the last 20 are untouched, so only the
			// header changes.
			Assert.Equal(new byte[80], written.Take(80).ToArray());
			Assert.Equal(data.Skip(80), written.Skip(80));
		}

		[Fact]
		public void ProductIdOfThisMachineReadsBackOnTheVendorsSide()
		{
			Client client = new Client();
			string productId = client.GenerateProductId(KEY, IV, HS);
			Assert.Matches(REGISTER_CODE, productId);
			// The id is repeatable for the same machine and the same inputs.
			Assert.Equal(productId, client.GenerateProductId(KEY, IV, HS));

			ServerRegisterService server = new ServerRegisterService();
			// The server recovers this machine's serial from the product id.
			Assert.Equal(client.Serial, server.GetClientIdentifier(productId, KEY, IV, HS));
			Assert.Null(server.GetClientIdentifier("", KEY, IV, HS));
			// The vendor's product key, made with a second key, IV and hash, has the same
			// grouped-hex form.
			Assert.Matches(REGISTER_CODE, server.GenerateProductKey(productId, KEY, IV, HS, "s-key", "s-iv", "s-hs"));
		}

		[Fact]
		public void KeyCheckRefusesMalformedKeysAndKeysForAnotherMachine()
		{
			ClientRegisterService client = new ClientRegisterService();
			// "ABC" fails on form alone, and "ZZZZ-ZZZZ" has the right shape but uses non-hex
			// letters.
			Assert.False(client.IsValidKey("ABC", KEY, IV, HS));
			Assert.False(client.IsValidKey("ZZZZ-ZZZZ", KEY, IV, HS));

			// A well-formed code of another machine's serial.
			string other = new Client().Serial == "1234567" ? "7654321" : "1234567";
			// Encode returns base64, which is turned back into raw bytes here.
			byte[] bytes = Convert.FromBase64String(new CryptoService().Encode(other, KEY, IV, HS));
			// For bytes {0x0A, 0x1B} BitConverter gives "0A-1B", and removing the hyphens gives
			// "0A1B".
			string code = BitConverter.ToString(bytes).Replace("-", "");
			// Puts a hyphen after every four characters except at the end, so "0A1B2C3D" becomes
			// "0A1B-2C3D".
			code = Regex.Replace(code, "(.{4})(?!$)", "$1-");
			Assert.Matches(REGISTER_CODE, code);
			// The code is well-formed yet rejected, because its serial is not this machine's.
			Assert.False(client.IsValidKey(code, KEY, IV, HS));
		}
	}
}
