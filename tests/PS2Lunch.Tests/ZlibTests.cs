/*
 * Builds a zlib stream by hand and checks that CodeBreakerRFC1950 inflates it and returns null
 * when the checksum or the header is damaged.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using Xunit;

namespace PS2Lunch.Tests
{
    public class ZlibTests
    {
        /// <summary>
        /// Writes the common zlib header bytes, the raw deflate data, then the Adler-32 of the
        /// uncompressed input in big-endian order.
        /// </summary>
        public static byte[] Zlib(byte[] data)
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(0x78);
            ms.WriteByte(0x9C);
            // leaveOpen is true so that disposing the DeflateStream flushes its final block
            // without closing ms, which still needs the checksum written to it.
            using (DeflateStream d = new DeflateStream(ms, CompressionMode.Compress, true))
            {
                d.Write(data, 0, data.Length);
            }
            uint a = 1, b = 0;
            foreach (byte x in data)
            {
                a = (a + x) % 65521;
                // Adler-32 with modulus 65521. For the single byte 97 the sums are a = 98 and b =
                // 98, giving 0x00620062.
                b = (b + a) % 65521;
            }
            uint adler = (b << 16) | a;
            ms.Write(new[] { (byte)(adler >> 24), (byte)(adler >> 16), (byte)(adler >> 8), (byte)adler }, 0, 4);
            return ms.ToArray();
        }

        [Fact]
        public void InflatesAGoodStreamAndRefusesADamagedOne()
        {
            // Long runs of one byte around a short text give a compressed stream with real
            // back-references to inflate.
            byte[] data = Encoding.ASCII.GetBytes(new string('a', 5000) + "BESLES-12345 save data" + new string('z', 3000));
            byte[] packed = Zlib(data);
            Assert.Equal(data, new CodeBreakerRFC1950().decompressRFC1950(packed));

            byte[] badSum = (byte[])packed.Clone();
            // Flipping bits in the last byte corrupts only the stored checksum, so the data
            // inflates but its checksum no longer matches.
            badSum[badSum.Length - 1] ^= 0x55;
            Assert.Null(new CodeBreakerRFC1950().decompressRFC1950(badSum));

            byte[] badHeader = (byte[])packed.Clone();
            // The two header bytes read as one number must be a multiple of 31. Flipping the low
            // bit of the second byte breaks that check.
            badHeader[1] ^= 0x01;
            Assert.Null(new CodeBreakerRFC1950().decompressRFC1950(badHeader));
        }
    }
}
