/*
 * Builds .psu saves and formatted card files in memory and checks that PS2MML takes them in and
 * gives them back. Psu and Entry lay out a save, IconSys supplies its title file and Bytes its
 * data. FormattedCard formats an all-0xFF card file, writes it out and returns its path, and the
 * other test classes reuse it. The round-trip test imports, calls writeMemecard and then reopens
 * the card in a new PS2MML before exporting, so the export reflects the file on disk. NoClusters
 * then clears the card-placement fields so the export can be compared with the input byte for
 * byte.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace PS2Lunch.Tests
{
    public class MemcardTests
    {
        /// <summary>
        /// A .psu as formats.md lays it out: the directory's entry, ".", "..", then each file's
        /// entry and its data padded to 1024 bytes.
        /// </summary>
        public static byte[] Psu(string dirName, params Tuple<string, byte[]>[] files)
        {
            // The directory entry's length counts the two dot entries as well, so two files give
            // 4; the dot entries carry length 0 and no data.
            MemoryStream ms = new MemoryStream();
            ms.Write(Entry(0x8427, files.Length + 2, dirName), 0, 512);
            ms.Write(Entry(0x8427, 0, "."), 0, 512);
            ms.Write(Entry(0x8427, 0, ".."), 0, 512);
            foreach (Tuple<string, byte[]> f in files)
            {
                ms.Write(Entry(0x8417, f.Item2.Length, f.Item1), 0, 512);
                ms.Write(f.Item2, 0, f.Item2.Length);
                // Rounds each file up to a whole 1024 bytes: 3000 bytes gives (1024 - 952) % 1024
                // = 72 bytes of padding, while an exact multiple or an empty file gives 0 because
                // of the outer % 1024.
                int pad = (1024 - f.Item2.Length % 1024) % 1024;
                ms.Write(new byte[pad], 0, pad);
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Makes one 512-byte entry: the mode as a little-endian ushort at 0, the length as an int
        /// at 4, two fixed stamps at 8 and 0x18, and the ASCII name from 0x40. The stamps never
        /// vary, so an exported copy can equal its input; a name longer than 448 bytes would not
        /// fit and CopyTo would throw.
        /// </summary>
        static byte[] Entry(ushort mode, int length, string name)
        {
            byte[] e = new byte[512];
            BitConverter.GetBytes(mode).CopyTo(e, 0);
            BitConverter.GetBytes(length).CopyTo(e, 4);
            e[8 + 4] = 1; e[8 + 5] = 2; BitConverter.GetBytes((ushort)2024).CopyTo(e, 8 + 6);
            e[0x18 + 4] = 3; e[0x18 + 5] = 4; BitConverter.GetBytes((ushort)2025).CopyTo(e, 0x18 + 6);
            Encoding.ASCII.GetBytes(name).CopyTo(e, 0x40);
            return e;
        }

        public static byte[] IconSys(string line1, string line2)
        {
            // Lays out a 964-byte title file: "PS2D" at 0, the Shift_JIS byte length of the first
            // line at 6, and both lines back to back from 0xC0, so the number at 6 marks where the
            // second line starts.
            byte[] icon = new byte[964];
            Encoding.ASCII.GetBytes("PS2D").CopyTo(icon, 0);
            byte[] a = Encoding.GetEncoding(932).GetBytes(line1);
            byte[] b = Encoding.GetEncoding(932).GetBytes(line2);
            BitConverter.GetBytes((ushort)a.Length).CopyTo(icon, 6);
            a.CopyTo(icon, 0xC0);
            b.CopyTo(icon, 0xC0 + a.Length);
            return icon;
        }

        /// <summary>
        /// The .psu with the entries' cluster fields (where they sat on a card) cleared.
        /// </summary>
        static byte[] NoClusters(byte[] psu)
        {
            // Clears the directory entry's field at 0x10 and the "." entry's field at 0x14, which
            // the round-trip test reads as the save's slot; ".." is left as it is. It changes the
            // array it is given and returns that same array.
            Array.Clear(psu, 0x10, 4);
            Array.Clear(psu, 512 + 0x14, 4);
            // Walks the file entries from 1536, past the three fixed ones, stepping over each
            // entry and its data rounded up to 1024: a 3000-byte file moves the walk on by 512 +
            // 3072. It reads each length at +4, so it needs a well-formed .psu.
            for (int at = 1536; at < psu.Length; at += 512 + (BitConverter.ToInt32(psu, at + 4) + 1023) / 1024 * 1024)
            {
                Array.Clear(psu, at + 0x10, 4);
            }
            return psu;
        }

        public static byte[] Bytes(int length, int seed)
        {
            // Gives a repeatable pattern where byte i is (i * 7 + seed) truncated to 8 bits; seed
            // 1 gives 1, 8, 15, so different seeds give different contents of the same length.
            return Enumerable.Range(0, length).Select(i => (byte)(i * 7 + seed)).ToArray();
        }

        public static string FormattedCard(string folder)
        {
            string card = Path.Combine(folder, "memcard1.ps2");
            // An all-0xFF file of exactly this size is accepted; RefusesWhatItCannotTake shows
            // that one byte less is refused.
            File.WriteAllBytes(card, Enumerable.Repeat((byte)0xFF, 8650752).ToArray());
            PS2MML mml = new PS2MML(card);
            Assert.True(mml.IsValid);
            // The format is followed by writeMemecard, the same call the round-trip test makes
            // after an import before it reopens the card from the file.
            mml.formatMemcard();
            mml.writeMemecard();
            mml.Dispose();
            return card;
        }

        [Fact]
        public void AFormattedCardTakesAPsuAndExportsItBack()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                string card = FormattedCard(dir.Path);
                byte[] psu = Psu("BASLUS-12345GAME", Tuple.Create("icon.sys", IconSys("Ｇａｍｅ　ＲＰＧ", "Ｄａｔａ：１")), Tuple.Create("DATA", Bytes(3000, 1)));
                File.WriteAllBytes(dir.Combine("in.psu"), psu);

                PS2MML mml = new PS2MML(card);
                // importSaveFile reports failure by returning false and leaving its reason in
                // MsgStatus, which becomes the assertion message here.
                Assert.True(mml.importSaveFile(dir.Combine("in.psu"), "%s"), mml.MsgStatus);
                mml.writeMemecard();

                Directory.CreateDirectory(dir.Combine("out"));
                // A second PS2MML reads the card back from the file, so the export shows what
                // writeMemecard stored. With IsTranslateJPWin on, the name comes from the
                // full-width title: the expected "Game RPG Data_1" has half-width letters and the
                // colon turned into an underscore.
                PS2MML again = new PS2MML(card);
                again.IsTranslateJPWin = true;
                again.exportAllPSU(dir.Combine("out"));
                string exported = Directory.GetFiles(dir.Combine("out")).Single();
                Assert.Equal("Game RPG Data_1.psu", Path.GetFileName(exported));
                // "." holds the save's slot in the root (the first after "." and ".."); the
                // export is no newer than the card.
                Assert.Equal(2, BitConverter.ToInt32(File.ReadAllBytes(exported), 512 + 0x14));
                Assert.True(File.GetLastWriteTime(exported) <= File.GetLastWriteTime(card));
                // Apart from the cluster fields, the export matches the imported .psu byte for
                // byte, padding and stamps included.
                Assert.Equal(psu, NoClusters(File.ReadAllBytes(exported)));

                // The same directory name replaces the save; a unique export name keeps the file.
                byte[] newer = Psu("BASLUS-12345GAME", Tuple.Create("DATA", Bytes(100, 9)));
                File.WriteAllBytes(dir.Combine("new.psu"), newer);
                // The replacement has no icon.sys, and the expected names below show its export
                // named after the directory.
                Assert.True(again.importSaveFile(dir.Combine("new.psu"), "%s"), again.MsgStatus);
                again.IsExportOverwriteCheck = true;
                // The folder is exported with the overwrite check on, then on again, then off, and
                // it keeps two files: the earlier title-named export stays, and the
                // directory-named one ends up holding the replacement save.
                again.exportAllPSU(dir.Combine("out"));
                Assert.Equal(new[] { "BASLUS-12345GAME.psu", "Game RPG Data_1.psu" }, Directory.GetFiles(dir.Combine("out")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal));
                again.exportAllPSU(dir.Combine("out"));
                Assert.Equal(2, Directory.GetFiles(dir.Combine("out")).Length);
                again.IsExportOverwriteCheck = false;
                again.exportAllPSU(dir.Combine("out"));
                Assert.Equal(2, Directory.GetFiles(dir.Combine("out")).Length);
                Assert.Equal(newer, NoClusters(File.ReadAllBytes(dir.Combine("out", "BASLUS-12345GAME.psu"))));
            }
        }

        [Fact]
        public void RefusesWhatItCannotTake()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                // A file one byte short of the size FormattedCard uses makes the card invalid, and
                // so does a path with no file; the constructor throws for neither.
                File.WriteAllBytes(dir.Combine("short.ps2"), new byte[8650751]);
                Assert.False(new PS2MML(dir.Combine("short.ps2")).IsValid);
                Assert.False(new PS2MML(dir.Combine("missing.ps2")).IsValid);

                // An all-0xFF file of this other size opens as valid, but it is not formatted, and
                // an import onto it fails with that message.
                File.WriteAllBytes(dir.Combine("raw.ps2"), Enumerable.Repeat((byte)0xFF, 8388608).ToArray());
                PS2MML raw = new PS2MML(dir.Combine("raw.ps2"));
                Assert.True(raw.IsValid);
                File.WriteAllBytes(dir.Combine("a.psu"), Psu("BIG1", Tuple.Create("DATA", Bytes(5000000, 1))));
                Assert.False(raw.importSaveFile(dir.Combine("a.psu"), "%s"));
                Assert.Contains("not formatted", raw.MsgStatus);

                // The same 5,000,000-byte save fits once on a formatted card; a second save of
                // that size does not.
                PS2MML mml = new PS2MML(FormattedCard(dir.Path));
                Assert.True(mml.importSaveFile(dir.Combine("a.psu"), "%s"), mml.MsgStatus);
                File.WriteAllBytes(dir.Combine("b.psu"), Psu("BIG2", Tuple.Create("DATA", Bytes(5000000, 2))));
                Assert.False(mml.importSaveFile(dir.Combine("b.psu"), "%s"));
                Assert.Contains("free space", mml.MsgStatus);

                File.WriteAllBytes(dir.Combine("c.psu"), new byte[100]);
                // A file of 100 zero bytes is refused and reported as damaged.
                Assert.False(mml.importSaveFile(dir.Combine("c.psu"), "%s"));
                Assert.Contains("damaged", mml.MsgStatus);
            }
        }
    }
}
