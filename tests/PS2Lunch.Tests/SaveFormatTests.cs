/*
 * Writes one save, a folder holding icon.sys and DATA, in five import formats. For each format it
 * checks that PS2MML imports the save onto a formatted card, exports it as a .psu with the
 * expected layout, and refuses a damaged copy. Max packs the files with LzariLiterals, Cbs packs
 * them with zlib and CodeBreakerRC4, Sps writes the bytes that .sps and .xps share, and Psv lays
 * out records with offsets to the data. Formats feeds the extensions to the theory, and Make picks
 * the builder for each. A last test exports names through a local translation server started with
 * Python, then again after that server is gone.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace PS2Lunch.Tests
{
    public class SaveFormatTests
    {
        /// <summary>
        /// Every format carries the same title, data and folder name, so each export can be checked
        /// against these values.
        /// </summary>
        static readonly byte[] Icon = MemcardTests.IconSys("テスト", "セーブ");
        static readonly byte[] Data = MemcardTests.Bytes(2500, 3);
        const string Dir = "BISLPS-25000SAVE";

        static byte[] Tod(int day)
        {
            // Returns an 8-byte stamp whose fifth byte is the day, so Tod(1) and Tod(2) differ
            // only in that byte.
            return new byte[] { 0, 1, 2, 3, (byte)day, 5, 0xE8, 0x07 };
        }

        static void Put(MemoryStream ms, byte[] b) { ms.Write(b, 0, b.Length); }
        static void Put(MemoryStream ms, int v) { Put(ms, BitConverter.GetBytes(v)); }
        static byte[] Name(string s, int size)
        {
            // Returns a zero-filled field of fixed size with the ASCII name at its start; a longer
            // name makes CopyTo throw.
            byte[] b = new byte[size];
            Encoding.ASCII.GetBytes(s).CopyTo(b, 0);
            return b;
        }

        static byte[] Max()
        {
            // For each file, the plain stream holds padding, then a 4-byte length, a 32-byte name
            // and the data. The padding leaves the length 8 short of a multiple of 16 and is never
            // added to an empty stream. After icon.sys the stream holds 4 + 32 + 964 = 1000 bytes,
            // and 1008 % 16 is 0, so no padding goes before DATA.
            MemoryStream plain = new MemoryStream();
            foreach (var f in new[] { Tuple.Create("icon.sys", Icon), Tuple.Create("DATA", Data) })
            {
                // The data ends with the last file's bytes, so the stream's final byte is needed.
                while (plain.Length > 0 && (plain.Length + 8) % 16 != 0) plain.WriteByte(0);
                Put(plain, f.Item2.Length);
                Put(plain, Name(f.Item1, 32));
                Put(plain, f.Item2);
            }
            // Every byte goes in as a literal, and the importer still decodes the result.
            byte[] packed = new LzariLiterals().Encode(plain.ToArray());
            MemoryStream ms = new MemoryStream();
            Put(ms, Encoding.ASCII.GetBytes("Ps2PowerSave"));
            Put(ms, 0);
            Put(ms, Name(Dir, 32));
            Put(ms, Name("title", 32));
            // The length counts the 4-byte plain-length field written next as well as the packed
            // bytes. The 2 equals the number of files in the plain stream.
            Put(ms, packed.Length + 4);
            Put(ms, 2);
            Put(ms, (int)plain.Length);
            Put(ms, packed);
            return ms.ToArray();
        }

        static byte[] Cbs()
        {
            MemoryStream plain = new MemoryStream();
            foreach (var f in new[] { Tuple.Create("icon.sys", Icon), Tuple.Create("DATA", Data) })
            {
                // Each record holds two stamps, the length, the mode as a ushort, ten zero bytes,
                // a 32-byte name and then the data.
                Put(plain, Tod(1));
                Put(plain, Tod(2));
                Put(plain, f.Item2.Length);
                Put(plain, BitConverter.GetBytes((ushort)0x8497));
                Put(plain, new byte[10]);
                Put(plain, Name(f.Item1, 32));
                Put(plain, f.Item2);
            }
            // decryptRC4 is applied to the zlib stream to make the enciphered body; with RC4, the
            // same keystream XOR works in both directions.
            byte[] packed = new CodeBreakerRC4().decryptRC4(ZlibTests.Zlib(plain.ToArray()));
            MemoryStream ms = new MemoryStream();
            Put(ms, Encoding.ASCII.GetBytes("CFU\0"));
            Put(ms, 0x1F931);
            // 0x128 is the header length that the padding below fills out to, so the packed data
            // starts there; the plain and packed lengths follow.
            Put(ms, 0x128);
            Put(ms, (int)plain.Length);
            Put(ms, packed.Length);
            Put(ms, Name(Dir, 32));
            // As CodeBreaker's own files may: no folder mode, no times.
            Put(ms, new byte[8 + 8 + 8 + 4 + 12]);
            // Pads the header to 0x128: the fields so far take 4 + 4 + 4 + 4 + 4 + 32 + 40 = 92
            // bytes.
            Put(ms, new byte[0x128 - 92]);
            Put(ms, packed);
            return ms.ToArray();
        }

        static byte[] SharkHeader(string name, int length, ushort mode)
        {
            // The header is 2 + 64 + 4 + 8 + 2 + 2 + 8 + 8 = 98 bytes, the value written first.
            // The mode goes high byte first, unlike the little-endian ints around it.
            MemoryStream h = new MemoryStream();
            Put(h, BitConverter.GetBytes((ushort)98));
            Put(h, Name(name, 64));
            Put(h, length);
            Put(h, new byte[8]);
            Put(h, new[] { (byte)(mode >> 8), (byte)mode });
            Put(h, new byte[2]);
            Put(h, Tod(1));
            Put(h, Tod(2));
            return h.ToArray();
        }

        static byte[] Sps()
        {
            MemoryStream body = new MemoryStream();
            // The folder's header gives length 4, the same count the .psu directory entry holds
            // for two files; each file's header is followed directly by its data.
            Put(body, SharkHeader(Dir, 4, 0x8427));
            foreach (var f in new[] { Tuple.Create("icon.sys", Icon), Tuple.Create("DATA", Data) })
            {
                Put(body, SharkHeader(f.Item1, f.Item2.Length, 0x8497));
                Put(body, f.Item2);
            }
            MemoryStream ms = new MemoryStream();
            // Each string is written after its int length, including the 13-byte magic. The body
            // is prefixed with its length and followed by a trailing 0.
            Put(ms, 13);
            Put(ms, Encoding.ASCII.GetBytes("SharkPortSave"));
            Put(ms, 0);
            foreach (string s in new[] { Dir, "2024-05-01", "comment" })
            {
                Put(ms, s.Length);
                Put(ms, Encoding.ASCII.GetBytes(s));
            }
            Put(ms, (int)body.Length);
            Put(ms, body.ToArray());
            Put(ms, 0);
            return ms.ToArray();
        }

        static byte[] Psv()
        {
            MemoryStream ms = new MemoryStream();
            // The fixed header takes 4 + 4 + 48 + 4 + 4 + 36 + 4 = 104 bytes and is followed by a
            // 56-byte folder record.
            Put(ms, Encoding.ASCII.GetBytes("\0VSP"));
            Put(ms, 0);
            Put(ms, new byte[40 + 8]);
            Put(ms, 0x2C);
            Put(ms, 2);
            Put(ms, new byte[36]);
            Put(ms, 2);
            Put(ms, Tod(1)); Put(ms, Tod(2)); Put(ms, 0); Put(ms, 0x8427); Put(ms, Name(Dir, 32));
            // Data starts after the 104-byte header, the 56-byte folder record and one 60-byte
            // record per file: 104 + 56 + 120 = 280. Each record holds its own offset, so icon.sys
            // is at 280 and DATA at 280 + 964 = 1244.
            int offset = 104 + 56 + 2 * 60;
            foreach (var f in new[] { Tuple.Create("icon.sys", Icon), Tuple.Create("DATA", Data) })
            {
                Put(ms, Tod(1)); Put(ms, Tod(2)); Put(ms, f.Item2.Length); Put(ms, 0x8497); Put(ms, Name(f.Item1, 32));
                Put(ms, offset);
                offset += f.Item2.Length;
            }
            // The data follow the records in the same order as their offsets.
            Put(ms, Icon);
            Put(ms, Data);
            return ms.ToArray();
        }

        public static IEnumerable<object[]> Formats()
        {
            // Each row is one extension for the theory. .xps has no builder of its own and gets
            // the .sps bytes from Make's default case.
            yield return new object[] { ".max" };
            yield return new object[] { ".cbs" };
            yield return new object[] { ".sps" };
            yield return new object[] { ".xps" };
            yield return new object[] { ".psv" };
        }

        static byte[] Make(string extension)
        {
            switch (extension)
            {
                case ".max": return Max();
                case ".cbs": return Cbs();
                case ".psv": return Psv();
                default: return Sps();
            }
        }

        [Theory]
        [MemberData(nameof(Formats))]
        public void ImportsEachFormatAndRefusesItDamaged(string extension)
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                // Each extension gets a fresh formatted card in a new scratch folder.
                PS2MML mml = new PS2MML(MemcardTests.FormattedCard(dir.Path));
                byte[] save = Make(extension);
                File.WriteAllBytes(dir.Combine("save" + extension), save);
                Assert.True(mml.importSaveFile(dir.Combine("save" + extension), "%s"), mml.MsgStatus);

                Directory.CreateDirectory(dir.Combine("out"));
                mml.exportAllPSU(dir.Combine("out"));
                // Three 512-byte entries come first, so icon.sys has its entry at 1536 and its
                // data at 2048. Its 964 bytes pad to 1024, which puts DATA's entry at 3072 and its
                // data at 3584.
                byte[] psu = File.ReadAllBytes(Directory.GetFiles(dir.Combine("out")).Single());
                Assert.Equal(Dir, Encoding.ASCII.GetString(psu, 0x40, Dir.Length));
                Assert.Equal(0x8427, BitConverter.ToUInt16(psu, 0));
                // Both stamps must be set even for .cbs, whose header carries no times, and the
                // directory length must be the file count plus two.
                Assert.NotEqual(0, BitConverter.ToInt64(psu, 0x08));
                Assert.NotEqual(0, BitConverter.ToInt64(psu, 0x18));
                Assert.Equal(4, BitConverter.ToInt32(psu, 4));
                Assert.Equal("icon.sys", Encoding.ASCII.GetString(psu, 1536 + 0x40, 8));
                Assert.Equal(Icon, psu.Skip(2048).Take(Icon.Length));
                Assert.Equal("DATA", Encoding.ASCII.GetString(psu, 3072 + 0x40, 4));
                Assert.Equal(Data, psu.Skip(3584).Take(Data.Length));

                // The damaged copy is the first half of the file with its first byte inverted.
                // Every format must report it as damaged and not import it.
                byte[] damaged = save.Take(save.Length / 2).ToArray();
                damaged[0] ^= 0xFF;
                File.WriteAllBytes(dir.Combine("bad" + extension), damaged);
                Assert.False(mml.importSaveFile(dir.Combine("bad" + extension), "%s"));
                Assert.Contains("damaged", mml.MsgStatus);
            }
        }

        [Fact]
        public void TranslatesJapaneseExportNamesThroughTheService()
        {
            // The translation server script lies five levels above the test assembly, under
            // stubs/translate.
            string server = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SaveFormatTests).Assembly.Location), "../../../../../stubs/translate/server.py"));
            using (ScratchFolder dir = new ScratchFolder())
            using (Process translator = Process.Start(new ProcessStartInfo("python3", "\"" + server + "\"") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                try
                {
                    // The server's first output line gives the port. ReadLine waits for that line,
                    // so the export cannot start before the server has answered.
                    string port = translator.StandardOutput.ReadLine();
                    PS2MML mml = new PS2MML(MemcardTests.FormattedCard(dir.Path));
                    // The save holds only icon.sys, and its Japanese title is the text sent for
                    // translation.
                    File.WriteAllBytes(dir.Combine("s.psu"), MemcardTests.Psu(Dir, Tuple.Create("icon.sys", Icon)));
                    Assert.True(mml.importSaveFile(dir.Combine("s.psu"), "%s"), mml.MsgStatus);
                    mml.IsTranslateWithGoogleAPI = true;
                    // The address keeps the path and query of the public translation endpoint but
                    // points at the local port.
                    mml.TranslateURL = "http://127.0.0.1:" + port + "/translate_a/single?client=gtx&sl=ja&tl=en&dt=t&q=";
                    Directory.CreateDirectory(dir.Combine("out"));
                    mml.exportAllPSU(dir.Combine("out"));
                    Assert.Equal("Tesuto se-bu.psu", Path.GetFileName(Directory.GetFiles(dir.Combine("out")).Single()));

                    // With the server stopped and the overwrite check on, a second export uses the
                    // untranslated title, with its two lines joined by a space.
                    translator.Kill();
                    translator.WaitForExit();
                    mml.IsExportOverwriteCheck = true;
                    mml.exportAllPSU(dir.Combine("out"));
                    Assert.Contains("テスト セーブ.psu", Directory.GetFiles(dir.Combine("out")).Select(Path.GetFileName));
                }
                finally
                {
                    // Stops the server if an assertion failed before Kill was reached.
                    if (!translator.HasExited) translator.Kill();
                }
            }
        }
    }

    /// <summary>
    /// An LZARI encoder that writes every byte as a literal, with the adaptive model that
    /// MaxDriveLZARI decodes.
    /// </summary>
    class LzariLiterals
    {
        /// <summary>
        /// NChar is 314 symbols: the 256 byte values plus F - 2 more. Only the first 256 are ever
        /// encoded here, and N is not used. The interval runs from 0 to Q4 = 2^17 and is split into
        /// quarters at Q1, Q2 and Q3.
        /// </summary>
        const int N = 4096, F = 60, NChar = 256 - 2 + F;
        const uint Q1 = 1u << 15, Q2 = 2 * Q1, Q3 = 3 * Q1, Q4 = 4 * Q1;
        /// <summary>
        /// Symbols are numbered from 1, with higher frequencies at lower numbers. symCum[k] is the
        /// total frequency of the symbols above k, so symCum[0] is the whole total and symbol s
        /// owns the slice from symCum[s] to symCum[s - 1].
        /// </summary>
        readonly int[] charToSym = new int[NChar], symToChar = new int[NChar + 1], symFreq = new int[NChar + 1], symCum = new int[NChar + 1];
        /// <summary>
        /// low and high bound the current interval. shifts counts bits held back while the interval
        /// straddles the midpoint, and buffer and mask collect output bits from the high bit down.
        /// </summary>
        uint low = 0, high = Q4;
        int shifts = 0, buffer = 0, mask = 128;
        readonly MemoryStream output = new MemoryStream();

        public byte[] Encode(byte[] data)
        {
            // Starts with every frequency at 1 and byte c as symbol c + 1, so symCum falls from
            // 314 at index 0 to 0 at NChar.
            for (int sym = NChar; sym >= 1; sym--)
            {
                charToSym[sym - 1] = sym;
                symToChar[sym] = sym - 1;
                symFreq[sym] = 1;
                symCum[sym - 1] = symCum[sym] + 1;
            }
            foreach (byte b in data)
            {
                int sym = charToSym[b];
                // Narrows the interval to the symbol's slice. Update halves the counts before
                // symCum[0] reaches Q1, so range times cum stays below 2^17 * 2^15 and fits in a
                // uint. For example, the first byte 0x41 is symbol 66 and owns 248 to 249 of 314.
                uint range = high - low;
                high = low + (range * (uint)symCum[sym - 1]) / (uint)symCum[0];
                low += (range * (uint)symCum[sym]) / (uint)symCum[0];
                for (; ; )
                {
                    // Emits 0 when the interval lies in the lower half and 1 when it lies in the
                    // upper half; inside the middle two quarters, only the pending count rises.
                    // Each case then doubles the interval, and the loop stops once the interval
                    // crosses the midpoint and reaches past a middle quarter.
                    if (high <= Q2) Output(0);
                    else if (low >= Q2) { Output(1); low -= Q2; high -= Q2; }
                    else if (low >= Q1 && high <= Q3) { shifts++; low -= Q1; high -= Q1; }
                    else break;
                    low += low;
                    high += high;
                }
                Update(sym);
            }
            // One more pending bit and a final bit pick the quarter that holds low, which fixes a
            // value inside the final interval. Seven zero bits then push out any byte still partly
            // filled.
            shifts++;
            Output(low < Q1 ? 0 : 1);
            for (int i = 0; i < 7; i++) PutBit(0);
            return output.ToArray();
        }

        void Update(int sym)
        {
            // Before the total can reach Q1, every frequency is halved, rounding up so none
            // becomes 0, and symCum is rebuilt from the top symbol down.
            if (symCum[0] >= Q1 - 1)
            {
                int c = 0;
                for (int k = NChar; k > 0; k--)
                {
                    symCum[k] = c;
                    c += symFreq[k] = (symFreq[k] + 1) >> 1;
                }
                symCum[0] = c;
            }
            // Finds the lowest-numbered symbol with the same frequency; index 0 has frequency 0
            // and stops the walk. Swapping the two characters keeps frequencies in order after the
            // increment. On the first update of byte 0x41, symbols 66 and 1 swap, so 0x41 becomes
            // symbol 1 with frequency 2, and symCum[0] grows to 315.
            int i = sym;
            while (symFreq[i] == symFreq[i - 1]) i--;
            if (i < sym)
            {
                int chI = symToChar[i], chSym = symToChar[sym];
                symToChar[i] = chSym;
                symToChar[sym] = chI;
                charToSym[chI] = sym;
                charToSym[chSym] = i;
            }
            symFreq[i]++;
            while (--i >= 0) symCum[i]++;
        }

        void Output(int bit)
        {
            // Writes the bit, then writes each pending bit as its opposite, which clears the
            // count.
            PutBit(bit);
            for (; shifts > 0; shifts--) PutBit(1 - bit);
        }

        void PutBit(int bit)
        {
            // Bits fill each byte from the high bit down, and the byte is written once the mask
            // has passed the lowest bit.
            if (bit != 0) buffer |= mask;
            if ((mask >>= 1) == 0)
            {
                output.WriteByte((byte)buffer);
                buffer = 0;
                mask = 128;
            }
        }
    }
}
