/*
 * Runs Lua against the byte buffer, the packet cipher and the crypto helpers, then checks the
 * bytes they log against values rebuilt in C# with System.Security.Cryptography.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class DataTests : GameTest
{
    /// <summary>
    /// Lua helper that hex-encodes a C# byte array, indexing it from 0 to Length - 1.
    /// </summary>
    const string Hex = "local function hex(a) local t = {} for i = 0, a.Length - 1 do t[#t + 1] = string.format('%02x', a[i]) end return table.concat(t) end ";

    [Fact]
    public void ByteBufferRoundTripsInNetworkOrderAndCutsLengths()
    {
        StartGame();
        // Reads that run past the data are cut short rather than failing. A length of 9 with two
        // bytes left yields 'ab', ReadBytes(100) and ReadLuaBuffer(5) return those two bytes, and
        // ReadLuaBuffer at the end gives ''. Only a negative length raises an error.
        Lua(Hex + @"local B = Framework.ByteBuffer
local w = B.New()
w:WriteByte(171) w:WriteUShort(65000) w:WriteInt(-2) w:WriteLong(0x0102030405060708LL) w:WriteString('hé') w:WriteLuaBuffer('x\0y', true)
local t = B.New() t:WriteInt(7) w:WriteBytes(t:ToArray(), false) w:WriteBytes(t:ToArray(), true) w:WriteFloat(1.5) w:WriteDouble(-2.25)
local a = w:ToArray()
Extension.XDebug.Log(hex(a))
local r = B.New(a)
assert(r:GetLength() == a.Length)
assert(r:ReadByte() == 171 and r:ReadUShort() == 65000 and r:ReadInt() == -2 and r:ReadLong() == 0x0102030405060708LL)
assert(r:ReadString() == 'hé' and r:ReadLuaBuffer() == 'x\0y' and r:ReadInt() == 7 and hex(r:ReadBytes()) == '00000007')
assert(r:ReadFloat() == 1.5 and r:ReadDouble() == -2.25 and r:IsEnd() and r:ReadLuaBuffer() == '')
r:SetPosition(1) assert(r:ReadUShort() == 65000)
local c = B.New() c:WriteInt(9) c:WriteByte(97) c:WriteByte(98)
assert(B.New(c:ToArray()):ReadString() == 'ab')
local s = B.New(c:ToArray()) s:SetPosition(4) assert(hex(s:ReadBytes(100)) == '6162')
s:SetPosition(4) assert(s:ReadLuaBuffer(5) == 'ab')
local n = B.New() n:WriteInt(-1)
local ok, e = pcall(function() B.New(n:ToArray()):ReadBytes() end)
assert(not ok and tostring(e):find('Invalid length: %-1'))");
        // Values are written big-endian: ab is 171, fde8 is 65000 and fffffffe is -2. Strings and
        // Lua buffers carry a 4-byte length before their bytes, for example 3 and then 68 c3 a9
        // for 'hé'. WriteBytes with false writes 00000007 bare, and with true it adds the length 4
        // first.
        Assert.Contains(Logs, l => l.StartsWith("abfde8fffffffe0102030405060708" + "0000000368c3a9" + "00000003780079" + "00000007" + "0000000400000007"));
    }

    [Fact]
    public void SocketCipherEncodesWithTheSendTableAndDecodeVerifiesTheCheckByte()
    {
        // i * 7 + 3 taken modulo 256 is a permutation because 7 is odd, so recv inverts it
        // exactly; both tables go to Lua as Base64.
        var send = Enumerable.Range(0, 256).Select(i => (byte)(i * 7 + 3)).ToArray();
        var recv = new byte[256];
        for (int i = 0; i < 256; i++) recv[send[i]] = (byte)i;
        StartGame();
        Lua(string.Format(@"local C = Framework.SocketCipher
C.SetTables('{0}', '{1}')
local enc, code, v, dec
C.EncodePacket('hello', function(c, b) code, enc = c, b end)
local t = {{}} for i = 1, #enc do t[i] = string.format('%02x', enc:byte(i)) end
Extension.XDebug.Log(table.concat(t) .. ' ' .. code)
C.DecodePacket(enc, code, function(c, b) v, dec = c, b end)
assert(v == 0 and dec == 'hello')
C.DecodePacket(enc:sub(1, 8) .. string.char((enc:byte(9) + 1) % 256), code, function(c, b) v, dec = c, b end)
assert(v ~= 0 and dec:sub(1, 4) == 'hell')", Convert.ToBase64String(send), Convert.ToBase64String(recv)));
        // The expected packet is the 4-byte big-endian length 5 plus 'hello', with each byte
        // mapped through the send table. The code is the negated byte sum cut to one byte, so code
        // plus sum is 0 mod 256. In the Lua chunk, changing the ninth byte makes decode return
        // nonzero while the first four letters still come out.
        var plain = new byte[] { 0, 0, 0, 5 }.Concat(Encoding.ASCII.GetBytes("hello")).ToArray();
        int sum = plain.Sum(b => b);
        Assert.Contains(string.Concat(plain.Select(b => send[b].ToString("x2"))) + " " + (byte)-sum, Logs);
    }

    [Fact]
    public void AesRoundTripsAndAWrongKeyGivesNil()
    {
        StartGame();
        // Decrypt returns the text without its outer spaces, while .NET's default AES (CBC with
        // PKCS7) with the same UTF-8 key and IV recovers them. A wrong key yields nil and logs an
        // error.
        Lua(@"local C = Framework.CryptoHelper
local e = C.AesEncrypt(' héllo wörld ', '0123456789abcdef', 'fedcba9876543210')
Extension.XDebug.Log('aes ' .. e)
assert(C.AesDecrypt(e, '0123456789abcdef', 'fedcba9876543210') == 'héllo wörld')
assert(C.AesDecrypt(e, '0123456789abcdeg', 'fedcba9876543210') == nil)");
        string enc = Logs.First(l => l.StartsWith("aes ")).Substring(4);
        using (var aes = Aes.Create())
        {
            var data = Convert.FromBase64String(enc);
            var plain = aes.CreateDecryptor(Encoding.UTF8.GetBytes("0123456789abcdef"), Encoding.UTF8.GetBytes("fedcba9876543210")).TransformFinalBlock(data, 0, data.Length);
            Assert.Equal(" héllo wörld ", Encoding.UTF8.GetString(plain));
        }
        Assert.Contains(Logs, l => l.StartsWith("AES Decrypt Error:"));
    }

    [Theory]
    [InlineData(1024, "30819f300d06092a864886f70d010101050003818d0030818902818100")]
    [InlineData(2048, "30820122300d06092a864886f70d01010105000382010f003082010a0282010100")]
    public void RsaEncryptsWithThePublicKeyBody(int bits, string head)
    {
        // For each key size, the Lua call gets one Base64 key made of the header bytes, the
        // modulus, the bytes 2 and 3, and the exponent. The result must be bits / 8 bytes long and
        // must decrypt with PKCS#1 v1.5 padding (fOAEP false) to the UTF-8 text.
        using (var rsa = new RSACryptoServiceProvider(bits))
        {
            var p = rsa.ExportParameters(false);
            var key = Enumerable.Range(0, head.Length / 2).Select(i => Convert.ToByte(head.Substring(i * 2, 2), 16))
                .Concat(p.Modulus).Concat(new byte[] { 2, 3 }).Concat(p.Exponent).ToArray();
            StartGame();
            Lua("Extension.XDebug.Log('rsa ' .. Framework.CryptoHelper.RsaEncrypt('secret ü', '" + Convert.ToBase64String(key) + "'))");
            var enc = Convert.FromBase64String(Logs.First(l => l.StartsWith("rsa ")).Substring(4));
            Assert.Equal(bits / 8, enc.Length);
            Assert.Equal("secret ü", Encoding.UTF8.GetString(rsa.Decrypt(enc, false)));
        }
    }
}
