using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace PS2Lunch
{
    /// <summary>
    /// Reads and writes a PS2 memory card image (.ps2, with or without ECC): formats it, imports
    /// save files (.psu .max .cbs .sps .xps .psv) into its root and exports every save as .psu.
    /// The image is kept in memory; writeMemecard writes it back to its file.
    /// </summary>
    public class PS2MML : IDisposable
    {
        private const int constPageSize = 512;
        private const int constPagesPerCard = 16384;
        private const int constCardSizeECC = constPagesPerCard * (constPageSize + 16);
        private const int constCardSizeNoECC = constPagesPerCard * constPageSize;
        private const int constClusterSize = 1024;
        private const int constEntrySize = 512;
        private const int constIndirectCluster = 8;
        /// <summary>
        /// Allocatable cluster n lives at card cluster n + 41. Cluster 8 holds the indirect FAT and
        /// clusters 9 to 40 hold the 32 FAT clusters, so 8 + 1 + 32 = 41. FAT indexes and chain
        /// numbers are allocatable numbers, while ReadCluster and WriteCluster take card numbers.
        /// </summary>
        private const int constAllocOffset = 41;
        private const int constAllocEnd = 8135;
        private const int constClustersPerCard = 8192;
        /// <summary>
        /// A FAT entry with bit 31 clear is free. With bit 31 set, the low 31 bits name the next
        /// cluster, and all ones ends the chain.
        /// </summary>
        private const uint constFatFree = 0x7FFFFFFF;
        private const uint constFatLast = 0xFFFFFFFF;
        private const ushort constModeExists = 0x8000;
        private const ushort constModeDirectory = 0x0020;
        private const ushort constModeDir = 0x8427;
        private const ushort constModeFile = 0x8417;
        private const string constMagic = "Sony PS2 Memory Card Format ";

        private string memcardPath;
        private byte[] image;
        private int pageStride;

        public bool IsValid = false;
        public bool IsOverwriteMsg = false;
        public bool IsTranslateJPWin = false;
        public bool IsTranslateWithGoogleAPI = false;
        public bool IsExportOverwriteCheck = false;
        public string TranslateURL = "";
        public string MsgStatus = "";

        /// <summary>
        /// One file of a save: its directory entry's values and its data.
        /// </summary>
        private class SaveEntry
        {
            public string Name;
            public ushort Mode;
            /// <summary>
            /// Formats without times or data keep these defaults: the current time and no bytes.
            /// </summary>
            public byte[] Created = NowTod();
            public byte[] Modified = NowTod();
            public byte[] Data = new byte[0];
        }

        public PS2MML(string path)
        {
            memcardPath = path;
            try
            {
                if (File.Exists(path))
                {
                    long length = new FileInfo(path).Length;
                    // Only the two exact sizes are accepted; anything else leaves IsValid false
                    // and image null.
                    if (length == constCardSizeECC || length == constCardSizeNoECC)
                    {
                        image = File.ReadAllBytes(path);
                        pageStride = length == constCardSizeECC ? constPageSize + 16 : constPageSize;
                        IsValid = true;
                    }
                }
            }
            catch
            {
                IsValid = false;
            }
        }

        public void Dispose()
        {
            // Later calls see IsValid false and return without touching the image.
            image = null;
            IsValid = false;
        }

        public void writeMemecard()
        {
            if (IsValid)
            {
                File.WriteAllBytes(memcardPath, image);
            }
        }

        #region card layout

        private bool IsFormatted()
        {
            return IsValid && Encoding.ASCII.GetString(image, 0, constMagic.Length) == constMagic;
        }

        private byte[] ReadCluster(int cluster)
        {
            byte[] data = new byte[constClusterSize];
            for (int p = 0; p < 2; p++)
            {
                // A cluster is two pages. With ECC each page is followed by 16 spare bytes, so
                // page p starts at p × 528 and the spare bytes are skipped.
                Buffer.BlockCopy(image, (cluster * 2 + p) * pageStride, data, p * constPageSize, constPageSize);
            }
            return data;
        }

        private void WriteCluster(int cluster, byte[] data, int offset)
        {
            for (int p = 0; p < 2; p++)
            {
                int page = cluster * 2 + p;
                // Pages past the end of data are zero-filled. With 1500 bytes and offset 1024,
                // page 0 takes 476 bytes and page 1 none. This lets WriteChain pass the whole
                // buffer with a rising offset.
                int count = Math.Max(0, Math.Min(constPageSize, data.Length - offset - p * constPageSize));
                for (int i = 0; i < constPageSize; i++)
                {
                    image[page * pageStride + i] = i < count ? data[offset + p * constPageSize + i] : (byte)0;
                }
                // Every page write refreshes that page's spare bytes, so data and ECC never
                // disagree.
                WriteECC(page);
            }
        }

        /// <summary>
        /// Writes the spare area of a page: 3 ECC bytes for each 128-byte chunk, then 4 unused.
        /// </summary>
        private void WriteECC(int page)
        {
            if (pageStride == constPageSize)
            {
                return;
            }
            int spare = page * pageStride + constPageSize;
            for (int chunk = 0; chunk < 4; chunk++)
            {
                byte[] ecc = ChunkECC(image, page * pageStride + chunk * 128);
                Buffer.BlockCopy(ecc, 0, image, spare + chunk * 3, 3);
            }
            for (int i = 12; i < 16; i++)
            {
                image[spare + i] = 0;
            }
        }

        private static readonly int[] eccMasks = { 0x55, 0x33, 0x0F, 0x00, 0xAA, 0xCC, 0xF0 };

        private static int Parity(int b)
        {
            // Folds the value so bit 0 ends as the XOR of its eight low bits, e.g. 0x07 gives 1.
            // Only meaningful for values up to 0xFF.
            b ^= b >> 4;
            b ^= b >> 2;
            b ^= b >> 1;
            return b & 1;
        }

        private static byte[] ChunkECC(byte[] data, int offset)
        {
            int cp = 0x77, lp0 = 0x7F, lp1 = 0x7F;
            for (int i = 0; i < 128; i++)
            {
                int b = data[offset + i];
                int c = 0;
                for (int k = 0; k < 7; k++)
                {
                    // Mask 0x00 makes bit 3 of c always 0, so starting from 0x77, bits 3 and 7 of
                    // cp are never set.
                    c |= Parity(b & eccMasks[k]) << k;
                }
                cp ^= c;
                if (Parity(b) == 1)
                {
                    // ~i is negative, but only its low 7 bits are kept on return. Since i < 128,
                    // lp1 stays within 7 bits.
                    lp0 ^= ~i;
                    lp1 ^= i;
                }
            }
            return new byte[] { (byte)cp, (byte)(lp0 & 0x7F), (byte)lp1 };
        }

        private int FatCluster(int n)
        {
            byte[] sb = ReadCluster(0);
            // Each indirect cluster lists 256 FAT clusters of 256 entries, so one superblock slot
            // at 0x50 covers 65536 entries. For n = 1000 the FAT cluster is at index 3 and the
            // entry is 232 in it. Every lookup reads the superblock and the indirect cluster
            // again, so one GetFat costs three cluster reads.
            int indirect = BitConverter.ToInt32(sb, 0x50 + (n / 65536) * 4);
            return BitConverter.ToInt32(ReadCluster(indirect), ((n / 256) % 256) * 4);
        }

        private uint GetFat(int n)
        {
            return BitConverter.ToUInt32(ReadCluster(FatCluster(n)), (n % 256) * 4);
        }

        private void SetFat(int n, uint value)
        {
            int fatCluster = FatCluster(n);
            byte[] fat = ReadCluster(fatCluster);
            Buffer.BlockCopy(BitConverter.GetBytes(value), 0, fat, (n % 256) * 4, 4);
            WriteCluster(fatCluster, fat, 0);
        }

        private int AllocEnd()
        {
            return BitConverter.ToInt32(ReadCluster(0), 0x38);
        }

        private List<int> Chain(int start)
        {
            List<int> chain = new List<int>();
            int n = start;
            // The range test keeps a damaged FAT from pointing off the card, and the count limit
            // stops a looped chain after 8192 clusters. The start cluster is always added, even
            // when its own entry is free.
            while (n >= 0 && n < constClustersPerCard && chain.Count < constClustersPerCard)
            {
                chain.Add(n);
                uint next = GetFat(n);
                // The end marker also has bit 31 set, so it is tested before the bit. A clear bit
                // 31 ends the chain as well.
                if (next == constFatLast || (next & 0x80000000) == 0)
                {
                    break;
                }
                n = (int)(next & 0x7FFFFFFF);
            }
            return chain;
        }

        private byte[] ReadChainData(int start, int length)
        {
            byte[] data = new byte[length];
            int offset = 0;
            foreach (int n in Chain(start))
            {
                if (offset >= length)
                {
                    break;
                }
                byte[] c = ReadCluster(n + constAllocOffset);
                // Copying stops at length, so the last cluster may be copied only in part. A chain
                // shorter than length leaves the rest zero.
                Buffer.BlockCopy(c, 0, data, offset, Math.Min(constClusterSize, length - offset));
                offset += constClusterSize;
            }
            return data;
        }

        private List<int> FreeClusters()
        {
            List<int> free = new List<int>();
            int end = AllocEnd();
            for (int n = 0; n < end; n++)
            {
                // Only clusters below the superblock's allocation end are scanned; each one costs
                // three cluster reads.
                if ((GetFat(n) & 0x80000000) == 0)
                {
                    free.Add(n);
                }
            }
            return free;
        }

        /// <summary>
        /// Takes count clusters from free, chains them in the FAT and writes data into them.
        /// Gives the first cluster, or -1 (0xFFFFFFFF in an entry) when count is 0.
        /// </summary>
        private int WriteChain(List<int> free, byte[] data, int count)
        {
            if (count == 0)
            {
                return -1;
            }
            // GetRange throws when free holds fewer than count clusters; importSaveFile checks the
            // total first. FreeClusters lists clusters in ascending order, so the lowest are used
            // first.
            List<int> chain = free.GetRange(0, count);
            free.RemoveRange(0, count);
            for (int i = 0; i < count; i++)
            {
                // Each link carries bit 31 so that Chain follows it.
                SetFat(chain[i], i + 1 < count ? (uint)chain[i + 1] | 0x80000000 : constFatLast);
                WriteCluster(chain[i] + constAllocOffset, data, i * constClusterSize);
            }
            return chain[0];
        }

        private void FreeChain(int start)
        {
            // Skips the -1 stored for an empty file.
            if (start < 0)
            {
                return;
            }
            foreach (int n in Chain(start))
            {
                SetFat(n, constFatFree);
            }
        }

        private static int ClustersFor(int bytes)
        {
            // Rounds up: 0 gives 0, 1 gives 1, 1025 gives 2.
            return (bytes + constClusterSize - 1) / constClusterSize;
        }

        private static byte[] NowTod()
        {
            // Times are kept in Japan time, UTC+9. Byte 0 stays 0, and the year is stored
            // little-endian in bytes 6 and 7.
            DateTime jst = DateTime.UtcNow.AddHours(9);
            byte[] tod = new byte[8];
            tod[1] = (byte)jst.Second;
            tod[2] = (byte)jst.Minute;
            tod[3] = (byte)jst.Hour;
            tod[4] = (byte)jst.Day;
            tod[5] = (byte)jst.Month;
            tod[6] = (byte)(jst.Year & 0xFF);
            tod[7] = (byte)(jst.Year >> 8);
            return tod;
        }

        private static byte[] MakeEntry(ushort mode, int length, byte[] created, int cluster, byte[] modified, string name)
        {
            byte[] e = new byte[constEntrySize];
            Buffer.BlockCopy(BitConverter.GetBytes(mode), 0, e, 0x00, 2);
            // For a directory this is its number of entries, "." and ".." included; for a file it
            // is the size in bytes.
            Buffer.BlockCopy(BitConverter.GetBytes(length), 0, e, 0x04, 4);
            Buffer.BlockCopy(created, 0, e, 0x08, 8);
            Buffer.BlockCopy(BitConverter.GetBytes(cluster), 0, e, 0x10, 4);
            Buffer.BlockCopy(modified, 0, e, 0x18, 8);
            // ASCII encoding turns any non-ASCII character into '?'. At most 31 bytes are copied,
            // so a NUL always ends the 32-byte field.
            byte[] n = Encoding.ASCII.GetBytes(name);
            Buffer.BlockCopy(n, 0, e, 0x40, Math.Min(n.Length, 31));
            return e;
        }

        private static string EntryName(byte[] data, int offset, int max)
        {
            int len = 0;
            while (len < max && data[offset + len] != 0)
            {
                len++;
            }
            return Encoding.ASCII.GetString(data, offset, len);
        }

        private static byte[] Slice(byte[] data, int offset, int length)
        {
            byte[] r = new byte[length];
            Buffer.BlockCopy(data, offset, r, 0, length);
            return r;
        }

        private byte[] RootData(out int count)
        {
            byte[] first = ReadCluster(constAllocOffset);
            count = BitConverter.ToInt32(first, 0x04);
            return ReadChainData(0, count * constEntrySize);
        }

        #endregion

        /// <summary>
        /// Makes the image an empty formatted card: superblock, indirect FAT, FAT and a root
        /// directory holding "." and "..", with ECC on every page.
        /// </summary>
        public void formatMemcard()
        {
            if (!IsValid)
            {
                return;
            }
            byte[] blank = new byte[constClusterSize];
            for (int i = 0; i < blank.Length; i++)
            {
                blank[i] = 0xFF;
            }
            // Every cluster, including the tail past the allocatable area, is first set to 0xFF
            // with fresh ECC. The structures below then overwrite their own clusters.
            for (int c = 0; c < constClustersPerCard; c++)
            {
                WriteCluster(c, blank, 0);
            }

            byte[] sb = new byte[constClusterSize];
            Encoding.ASCII.GetBytes(constMagic).CopyTo(sb, 0x00);
            Encoding.ASCII.GetBytes("1.2.0.0").CopyTo(sb, 0x1C);
            BitConverter.GetBytes((ushort)constPageSize).CopyTo(sb, 0x28);
            BitConverter.GetBytes((ushort)2).CopyTo(sb, 0x2A);
            BitConverter.GetBytes((ushort)16).CopyTo(sb, 0x2C);
            BitConverter.GetBytes((ushort)0xFF00).CopyTo(sb, 0x2E);
            BitConverter.GetBytes(constClustersPerCard).CopyTo(sb, 0x30);
            BitConverter.GetBytes(constAllocOffset).CopyTo(sb, 0x34);
            BitConverter.GetBytes(constAllocEnd).CopyTo(sb, 0x38);
            BitConverter.GetBytes(0).CopyTo(sb, 0x3C);
            BitConverter.GetBytes(1023).CopyTo(sb, 0x40);
            BitConverter.GetBytes(1022).CopyTo(sb, 0x44);
            BitConverter.GetBytes(constIndirectCluster).CopyTo(sb, 0x50);
            for (int i = 0; i < 32; i++)
            {
                BitConverter.GetBytes(0xFFFFFFFF).CopyTo(sb, 0xD0 + i * 4);
            }
            sb[0x150] = 2;
            sb[0x151] = 0x52;
            WriteCluster(0, sb, 0);

            byte[] indirect = new byte[constClusterSize];
            for (int i = 0; i < 32; i++)
            {
                // Lists FAT clusters 9 to 40; 32 × 256 = 8192 entries, one per card cluster.
                BitConverter.GetBytes(constIndirectCluster + 1 + i).CopyTo(indirect, i * 4);
            }
            WriteCluster(constIndirectCluster, indirect, 0);

            for (int f = 0; f < 32; f++)
            {
                byte[] fat = new byte[constClusterSize];
                for (int i = 0; i < 256; i++)
                {
                    int n = f * 256 + i;
                    // Entry 0 holds the root's single cluster. Entries from 8135 on lie past the
                    // allocatable area and are marked used, so they never count as free.
                    uint value = (n == 0 || n >= constAllocEnd) ? constFatLast : constFatFree;
                    BitConverter.GetBytes(value).CopyTo(fat, i * 4);
                }
                WriteCluster(constIndirectCluster + 1 + f, fat, 0);
            }

            byte[] now = NowTod();
            byte[] root = new byte[constClusterSize];
            // The root's "." length is its entry count, 2 here; importSaveFile reads and raises
            // it.
            MakeEntry(constModeDir, 2, now, 0, now, ".").CopyTo(root, 0);
            MakeEntry(0xA426, 0, now, 0, now, "..").CopyTo(root, constEntrySize);
            WriteCluster(constAllocOffset, root, 0);
        }

        /// <summary>
        /// Imports the save in file into the card's root. A save of the same directory name is
        /// replaced, after asking when IsOverwriteMsg is set (%s in overwriteMessage stands for
        /// the save). On false, MsgStatus says why.
        /// </summary>
        public bool importSaveFile(string file, string overwriteMessage)
        {
            MsgStatus = "";
            if (!IsFormatted())
            {
                MsgStatus = "The memory card is not formatted.";
                return false;
            }
            SaveEntry dir;
            List<SaveEntry> files;
            try
            {
                byte[] data = File.ReadAllBytes(file);
                if (!ReadSaveFile(Path.GetExtension(file).ToLower(), data, out dir, out files))
                {
                    // A message already set by a reader is kept.
                    if (MsgStatus == "")
                    {
                        MsgStatus = "Unknown save file format.";
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Also reports out-of-range reads of short files by readers that have no catch of
                // their own.
                MsgStatus = "The save file can't be read: " + ex.Message;
                return false;
            }
            // The name must fit the 31 bytes MakeEntry copies, and a save without files is
            // refused.
            if (dir.Name.Length == 0 || dir.Name.Length > 31 || files.Count == 0)
            {
                MsgStatus = "The save file can't be read: no save directory in it.";
                return false;
            }

            int rootCount;
            byte[] rootData = RootData(out rootCount);
            int existing = -1;
            int freeSlot = -1;
            // Indexes 0 and 1 are "." and "..". The first entry without the exists bit becomes the
            // reuse slot, and if a name occurs twice, the last match is replaced.
            for (int i = 2; i < rootCount; i++)
            {
                ushort mode = BitConverter.ToUInt16(rootData, i * constEntrySize);
                if ((mode & constModeExists) == 0)
                {
                    if (freeSlot < 0)
                    {
                        freeSlot = i;
                    }
                }
                else if (EntryName(rootData, i * constEntrySize + 0x40, 32) == dir.Name)
                {
                    existing = i;
                }
            }

            List<int> free = FreeClusters();
            // The folder holds its files plus "." and "..". For example, 3 files make 5 entries,
            // which is 2560 bytes, or 3 clusters.
            int needed = ClustersFor((files.Count + 2) * constEntrySize);
            foreach (SaveEntry f in files)
            {
                needed += ClustersFor(f.Data.Length);
            }
            int slot = existing >= 0 ? existing : (freeSlot >= 0 ? freeSlot : rootCount);
            List<int> rootChain = Chain(0);
            // Two entries fit in a cluster, so slot s needs (s + 1) × 512 bytes of root chain.
            // With 3 root clusters (6 entries), slot 6 needs 3584 > 3072 bytes, and one cluster is
            // added.
            bool growRoot = (slot + 1) * constEntrySize > rootChain.Count * constClusterSize;
            // The clusters the replaced save will give back are counted before anything is freed.
            // A replacement that does not fit is refused while the old save is still intact.
            int reclaimable = 0;
            if (existing >= 0)
            {
                int oldCluster = BitConverter.ToInt32(rootData, existing * constEntrySize + 0x10);
                int oldCount = BitConverter.ToInt32(rootData, existing * constEntrySize + 0x04);
                byte[] oldDir = ReadChainData(oldCluster, oldCount * constEntrySize);
                reclaimable += Chain(oldCluster).Count;
                for (int i = 2; i < oldCount; i++)
                {
                    int c = BitConverter.ToInt32(oldDir, i * constEntrySize + 0x10);
                    if (BitConverter.ToInt32(oldDir, i * constEntrySize + 0x04) > 0)
                    {
                        reclaimable += Chain(c).Count;
                    }
                }
            }
            // Every check and the overwrite question come before the first write to the image, so
            // any false return leaves the card unchanged.
            if (free.Count + reclaimable < needed + (growRoot ? 1 : 0))
            {
                MsgStatus = "Not enough free space on the memory card.";
                return false;
            }
            if (existing >= 0 && IsOverwriteMsg)
            {
                if (MessageBox.Show(overwriteMessage.Replace("%s", dir.Name), dir.Name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    MsgStatus = "The user chose not to overwrite " + dir.Name + ".";
                    return false;
                }
            }

            if (existing >= 0)
            {
                DeleteSave(rootData, existing);
                // Recomputed because DeleteSave has returned the old clusters to the FAT.
                free = FreeClusters();
            }
            if (growRoot)
            {
                int added = free[0];
                free.RemoveAt(0);
                SetFat(rootChain[rootChain.Count - 1], (uint)added | 0x80000000);
                SetFat(added, constFatLast);
                // Zeroed so the unused second entry of the new cluster reads as not existing.
                WriteCluster(added + constAllocOffset, new byte[constClusterSize], 0);
                rootChain.Add(added);
            }

            // "." names where the folder stands: its parent's first cluster (the root's, 0) and
            // its slot in the parent.
            byte[] dirData = new byte[(files.Count + 2) * constEntrySize];
            MakeEntry(constModeDir, 0, dir.Created, 0, dir.Modified, ".").CopyTo(dirData, 0);
            BitConverter.GetBytes(slot).CopyTo(dirData, 0x14);
            MakeEntry(constModeDir, 0, dir.Created, 0, dir.Modified, "..").CopyTo(dirData, constEntrySize);
            for (int i = 0; i < files.Count; i++)
            {
                // File chains are written before the directory chain because the directory's
                // entries carry each file's first cluster. An empty file gets -1.
                int first = WriteChain(free, files[i].Data, ClustersFor(files[i].Data.Length));
                MakeEntry(files[i].Mode, files[i].Data.Length, files[i].Created, first, files[i].Modified, files[i].Name).CopyTo(dirData, (i + 2) * constEntrySize);
            }
            int dirCluster = WriteChain(free, dirData, ClustersFor(dirData.Length));

            byte[] entry = MakeEntry(dir.Mode, files.Count + 2, dir.Created, dirCluster, dir.Modified, dir.Name);
            // Entry s lies in root cluster s / 2 at byte (s % 2) × 512; slot 5 is the second half
            // of the third root cluster.
            int rootCluster = rootChain[slot * constEntrySize / constClusterSize] + constAllocOffset;
            byte[] cl = ReadCluster(rootCluster);
            entry.CopyTo(cl, (slot * constEntrySize) % constClusterSize);
            WriteCluster(rootCluster, cl, 0);
            // Only an appended entry (slot equals rootCount) raises the count in the root's "."
            // entry. Replacing a save or reusing a deleted slot keeps the count.
            if (slot >= rootCount)
            {
                byte[] first = ReadCluster(constAllocOffset);
                BitConverter.GetBytes(slot + 1).CopyTo(first, 0x04);
                WriteCluster(constAllocOffset, first, 0);
            }
            return true;
        }

        /// <summary>
        /// Frees the clusters of the save at root entry index and marks the entry deleted.
        /// </summary>
        private void DeleteSave(byte[] rootData, int index)
        {
            int dirCluster = BitConverter.ToInt32(rootData, index * constEntrySize + 0x10);
            int count = BitConverter.ToInt32(rootData, index * constEntrySize + 0x04);
            byte[] dirData = ReadChainData(dirCluster, count * constEntrySize);
            for (int i = 2; i < count; i++)
            {
                // An empty file owns no clusters, so its cluster field is not followed.
                if (BitConverter.ToInt32(dirData, i * constEntrySize + 0x04) > 0)
                {
                    FreeChain(BitConverter.ToInt32(dirData, i * constEntrySize + 0x10));
                }
            }
            FreeChain(dirCluster);
            int rootCluster = Chain(0)[index * constEntrySize / constClusterSize] + constAllocOffset;
            byte[] cl = ReadCluster(rootCluster);
            int at = (index * constEntrySize) % constClusterSize;
            // Only the exists bit is cleared. The rest of the entry and the root's entry count
            // stay, so importSaveFile can reuse the slot.
            ushort mode = (ushort)(BitConverter.ToUInt16(cl, at) & ~constModeExists);
            BitConverter.GetBytes(mode).CopyTo(cl, at);
            WriteCluster(rootCluster, cl, 0);
        }

        /// <summary>
        /// Writes each save directory on the card as a .psu into folder, named from its title.
        /// </summary>
        public void exportAllPSU(string folder)
        {
            if (!IsFormatted())
            {
                return;
            }
            int rootCount;
            byte[] rootData = RootData(out rootCount);
            // Read before any export is written. It is the time of the card file on disk, not of
            // unsaved changes in memory.
            DateTime cardTime = File.GetLastWriteTime(memcardPath);
            for (int i = 2; i < rootCount; i++)
            {
                int at = i * constEntrySize;
                ushort mode = BitConverter.ToUInt16(rootData, at);
                // Deleted entries and plain files in the root are skipped.
                if ((mode & constModeExists) == 0 || (mode & constModeDirectory) == 0)
                {
                    continue;
                }
                string dirName = EntryName(rootData, at + 0x40, 32);
                int dirCluster = BitConverter.ToInt32(rootData, at + 0x10);
                int count = BitConverter.ToInt32(rootData, at + 0x04);
                byte[] dirData = ReadChainData(dirCluster, count * constEntrySize);

                MemoryStream psu = new MemoryStream();
                // The save's own root entry heads the file, including its entry count.
                byte[] head = Slice(rootData, at, constEntrySize);
                psu.Write(head, 0, head.Length);
                psu.Write(dirData, 0, 2 * constEntrySize);
                string title = "";
                for (int j = 2; j < count; j++)
                {
                    int e = j * constEntrySize;
                    if ((BitConverter.ToUInt16(dirData, e) & constModeExists) == 0)
                    {
                        continue;
                    }
                    int length = BitConverter.ToInt32(dirData, e + 0x04);
                    byte[] fileData = length > 0 ? ReadChainData(BitConverter.ToInt32(dirData, e + 0x10), length) : new byte[0];
                    psu.Write(dirData, e, constEntrySize);
                    psu.Write(fileData, 0, fileData.Length);
                    // Pads the data to whole clusters as the .psu layout requires: 1500 bytes get
                    // 548 zero bytes, and 0 bytes get none.
                    psu.Write(new byte[ClustersFor(length) * constClusterSize - length], 0, ClustersFor(length) * constClusterSize - length);
                    if (EntryName(dirData, e + 0x40, 32) == "icon.sys")
                    {
                        title = IconSysTitle(fileData);
                    }
                }

                // Falls back to the directory name when icon.sys is missing or has no title.
                string fileName = ExportName(title.Length > 0 ? title : dirName);
                string target = Path.Combine(folder, fileName + ".psu");
                byte[] bytes = psu.ToArray();
                if (IsExportOverwriteCheck)
                {
                    // A unique name keeps a different earlier export; the same save exported
                    // before keeps its file.
                    for (int n = 2; File.Exists(target) && !Enumerable.SequenceEqual(File.ReadAllBytes(target), bytes); n++)
                    {
                        target = Path.Combine(folder, fileName + " (" + n.ToString() + ").psu");
                    }
                }
                File.WriteAllBytes(target, bytes);
                // No newer than the card it came from, so the next start's import of save files
                // newer than the card passes it over.
                File.SetCreationTime(target, cardTime);
                File.SetLastWriteTime(target, cardTime);
            }
        }

        private static Encoding ShiftJIS()
        {
            return Encoding.GetEncoding(932);
        }

        /// <summary>
        /// The title in icon.sys: two lines of Shift-JIS at 0xC0, the second starting at the byte
        /// offset held at 6.
        /// </summary>
        private static string IconSysTitle(byte[] iconSys)
        {
            // Needs the "PS2D" mark and the whole 68-byte title field at 0xC0; otherwise there is
            // no title.
            if (iconSys.Length < 0xC0 + 68 || Encoding.ASCII.GetString(iconSys, 0, 4) != "PS2D")
            {
                return "";
            }
            int len = 0;
            while (len < 68 && iconSys[0xC0 + len] != 0)
            {
                len++;
            }
            // Clamped so the split can't pass the title's end. With offset 16 and a 40-byte title,
            // line one is bytes 0–15 and line two is bytes 16–39.
            int split = Math.Min(BitConverter.ToUInt16(iconSys, 6), len);
            string line1 = ShiftJIS().GetString(iconSys, 0xC0, split).Trim();
            string line2 = ShiftJIS().GetString(iconSys, 0xC0 + split, len - split).Trim();
            return (line1 + " " + line2).Trim();
        }

        /// <summary>
        /// constKanaFull and constKanaHalf are parallel, 63 characters each: every full-width
        /// character's half-width form sits at the same index, running U+FF61 to U+FF9F in order.
        /// </summary>
        private const string constKanaFull = "。「」、・ヲァィゥェォャュョッーアイウエオカキクケコサシスセソタチツテトナニヌネノハヒフヘホマミムメモヤユヨラリルレロワン゛゜";
        private const string constKanaHalf = "｡｢｣､･ｦｧｨｩｪｫｬｭｮｯｰｱｲｳｴｵｶｷｸｹｺｻｼｽｾｿﾀﾁﾂﾃﾄﾅﾆﾇﾈﾉﾊﾋﾌﾍﾎﾏﾐﾑﾒﾓﾔﾕﾖﾗﾘﾙﾚﾛﾜﾝﾞﾟ";
        /// <summary>
        /// Each voiced or semi-voiced kana sits at the same index as its base. The base is written
        /// half-width, followed by the separate voicing mark: ガ gives ｶﾞ and パ gives ﾊﾟ.
        /// </summary>
        private const string constKanaVoiced = "ガギグゲゴザジズゼゾダヂヅデドバビブベボヴ";
        private const string constKanaVoicedBase = "カキクケコサシスセソタチツテトハヒフヘホウ";
        private const string constKanaSemiVoiced = "パピプペポ";
        private const string constKanaSemiVoicedBase = "ハヒフヘホ";

        /// <summary>
        /// Full-width letters, digits, signs and katakana to their single-byte (ANK) forms.
        /// </summary>
        private static string ToANK(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s)
            {
                int k;
                if (c >= '\uFF01' && c <= '\uFF5E')
                {
                    // U+FF01 to U+FF5E map to ASCII 0x21 to 0x7E by subtracting 0xFEE0, so 'Ａ'
                    // (U+FF21) becomes 'A'. Hiragana and kanji pass through unchanged.
                    sb.Append((char)(c - 0xFEE0));
                }
                else if (c == '\u3000')
                {
                    sb.Append(' ');
                }
                else if ((k = constKanaVoiced.IndexOf(c)) >= 0)
                {
                    sb.Append(constKanaHalf[constKanaFull.IndexOf(constKanaVoicedBase[k])]).Append('ﾞ');
                }
                else if ((k = constKanaSemiVoiced.IndexOf(c)) >= 0)
                {
                    sb.Append(constKanaHalf[constKanaFull.IndexOf(constKanaSemiVoicedBase[k])]).Append('ﾟ');
                }
                else if ((k = constKanaFull.IndexOf(c)) >= 0)
                {
                    sb.Append(constKanaHalf[k]);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        private string ExportName(string title)
        {
            string name = title;
            if (IsTranslateWithGoogleAPI && IsJapanese(title))
            {
                // A failed or empty translation keeps the title.
                name = Translate(title) ?? title;
            }
            if (IsTranslateJPWin)
            {
                name = ToANK(name);
            }
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            // The Windows-reserved characters are replaced here as well, since
            // GetInvalidFileNameChars returns fewer characters on other systems.
            foreach (char c in "\\/:*?\"<>|")
            {
                name = name.Replace(c, '_');
            }
            return name.Trim();
        }

        private static bool IsJapanese(string s)
        {
            foreach (char c in s)
            {
                // Hiragana and katakana, CJK unified ideographs, and half-width katakana.
                if ((c >= '\u3040' && c <= '\u30FF') || (c >= '\u4E00' && c <= '\u9FFF') || (c >= '\uFF66' && c <= '\uFF9F'))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends text to the translation service at TranslateURL and gives its answer: the
        /// translated pieces are the first strings of the answer's first array. Null when the
        /// service can't be reached or answers nothing.
        /// </summary>
        private string Translate(string text)
        {
            try
            {
                // The escaped text is appended as it is, so TranslateURL must end where the query
                // value goes.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(TranslateURL + Uri.EscapeDataString(text));
                request.Timeout = 5000;
                string answer;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    answer = reader.ReadToEnd();
                }
                StringBuilder sb = new StringBuilder();
                foreach (Match m in Regex.Matches(answer, "\\[\"((?:[^\"\\\\]|\\\\.)*)\",\\s*\"(?:[^\"\\\\]|\\\\.)*\""))
                {
                    sb.Append(Regex.Unescape(m.Groups[1].Value));
                }
                string translated = sb.ToString().Trim();
                return translated.Length > 0 ? translated : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #region save file formats

        private bool ReadSaveFile(string extension, byte[] data, out SaveEntry dir, out List<SaveEntry> files)
        {
            dir = null;
            files = new List<SaveEntry>();
            switch (extension)
            {
                case ".psu":
                    return ReadPSU(data, out dir, files);
                case ".max":
                    return ReadMAX(data, out dir, files);
                case ".cbs":
                    return ReadCBS(data, out dir, files);
                case ".sps":
                case ".xps":
                    return ReadSPS(data, out dir, files);
                case ".psv":
                    return ReadPSV(data, out dir, files);
                default:
                    MsgStatus = "Import of " + extension + " files is not supported.";
                    return false;
            }
        }

        private static SaveEntry EntryFromCard(byte[] data, int at)
        {
            SaveEntry e = new SaveEntry();
            e.Mode = BitConverter.ToUInt16(data, at);
            e.Created = Slice(data, at + 0x08, 8);
            e.Modified = Slice(data, at + 0x18, 8);
            e.Name = EntryName(data, at + 0x40, 32);
            return e;
        }

        /// <summary>
        /// .psu: the directory's entry, "." and "..", then each file's entry and its data padded
        /// to a multiple of 1024 bytes.
        /// </summary>
        private bool ReadPSU(byte[] data, out SaveEntry dir, List<SaveEntry> files)
        {
            dir = null;
            if (data.Length < 3 * constEntrySize || (BitConverter.ToUInt16(data, 0) & constModeDirectory) == 0)
            {
                MsgStatus = "The .psu file is damaged.";
                return false;
            }
            dir = EntryFromCard(data, 0);
            // The directory's length counts "." and "..". Files start after the three leading
            // entries, at 1536 bytes. A count of 2 or less gives no files, which importSaveFile
            // refuses.
            int count = BitConverter.ToInt32(data, 0x04) - 2;
            int at = 3 * constEntrySize;
            for (int i = 0; i < count; i++)
            {
                SaveEntry f = EntryFromCard(data, at);
                int length = BitConverter.ToInt32(data, at + 0x04);
                at += constEntrySize;
                if (length < 0 || at + length > data.Length)
                {
                    MsgStatus = "The .psu file is damaged.";
                    return false;
                }
                f.Data = Slice(data, at, length);
                // Skips the padding: 1500 bytes advance 2048.
                at += ClustersFor(length) * constClusterSize;
                files.Add(f);
            }
            return true;
        }

        /// <summary>
        /// .max (Action Replay Max): a 92-byte header, then LZARI data holding per file its
        /// length, name and data, each file starting where the offset + 8 is a multiple of 16.
        /// </summary>
        private bool ReadMAX(byte[] data, out SaveEntry dir, List<SaveEntry> files)
        {
            dir = null;
            byte[] plain = null;
            if (data.Length >= 92 && Encoding.ASCII.GetString(data, 0, 12) == "Ps2PowerSave")
            {
                using (MaxDriveLZARI lzari = new MaxDriveLZARI())
                {
                    plain = lzari.decompressMaxDriveLZARI(data);
                }
            }
            if (plain == null)
            {
                MsgStatus = "The .max file is damaged.";
                return false;
            }
            dir = new SaveEntry();
            dir.Name = EntryName(data, 16, 32);
            dir.Mode = constModeDir;
            int count = BitConverter.ToInt32(data, 84);
            int at = 0;
            for (int i = 0; i < count; i++)
            {
                if (at + 36 > plain.Length)
                {
                    MsgStatus = "The .max file is damaged.";
                    return false;
                }
                SaveEntry f = new SaveEntry();
                int length = BitConverter.ToInt32(plain, at);
                f.Name = EntryName(plain, at + 4, 32);
                // .max keeps no modes or times, so files get plain-file mode and the current time.
                f.Mode = constModeFile;
                at += 36;
                if (length < 0 || at + length > plain.Length)
                {
                    MsgStatus = "The .max file is damaged.";
                    return false;
                }
                f.Data = Slice(plain, at, length);
                at += length;
                // Aligns so that at + 8 is a multiple of 16. For example, at 137 gets 15 bytes of
                // padding and reaches 152.
                at += (16 - (at + 8) % 16) % 16;
                files.Add(f);
            }
            return true;
        }

        /// <summary>
        /// .cbs (CodeBreaker): a header, then RC4-encrypted zlib data holding per file a 64-byte
        /// header (times, size, mode, name) and its data.
        /// </summary>
        private bool ReadCBS(byte[] data, out SaveEntry dir, List<SaveEntry> files)
        {
            dir = null;
            if (data.Length < 92 || Encoding.ASCII.GetString(data, 0, 4) != "CFU\0")
            {
                MsgStatus = "The .cbs file is damaged.";
                return false;
            }
            int headerLength = BitConverter.ToInt32(data, 8);
            int compressedLength = BitConverter.ToInt32(data, 16);
            // The header must cover the fields read below at offsets up to 92, and the compressed
            // block must lie inside the file.
            if (headerLength < 92 || compressedLength <= 0 || headerLength + compressedLength > data.Length)
            {
                MsgStatus = "The .cbs file is damaged.";
                return false;
            }
            byte[] plain;
            using (CodeBreakerRC4 rc4 = new CodeBreakerRC4())
            {
                plain = new CodeBreakerRFC1950().decompressRFC1950(rc4.decryptRC4(Slice(data, headerLength, compressedLength)));
            }
            if (plain == null)
            {
                MsgStatus = "The .cbs file is damaged.";
                return false;
            }
            dir = new SaveEntry();
            dir.Name = EntryName(data, 20, 32);
            // A header may leave the folder's mode and times at 0: then an ordinary save folder,
            // made now.
            dir.Mode = (ushort)BitConverter.ToUInt32(data, 76);
            if ((dir.Mode & constModeExists) == 0 || (dir.Mode & constModeDirectory) == 0)
            {
                dir.Mode = constModeDir;
            }
            if (BitConverter.ToInt64(data, 52) != 0)
            {
                dir.Created = Slice(data, 52, 8);
            }
            if (BitConverter.ToInt64(data, 60) != 0)
            {
                dir.Modified = Slice(data, 60, 8);
            }
            int at = 0;
            // Runs until fewer than 64 bytes remain; a shorter tail is ignored.
            while (at + 64 <= plain.Length)
            {
                SaveEntry f = new SaveEntry();
                f.Created = Slice(plain, at, 8);
                f.Modified = Slice(plain, at + 8, 8);
                int length = BitConverter.ToInt32(plain, at + 16);
                f.Mode = BitConverter.ToUInt16(plain, at + 20);
                f.Name = EntryName(plain, at + 32, 32);
                at += 64;
                if (length < 0 || at + length > plain.Length)
                {
                    MsgStatus = "The .cbs file is damaged.";
                    return false;
                }
                f.Data = Slice(plain, at, length);
                at += length;
                files.Add(f);
            }
            return true;
        }

        /// <summary>
        /// .sps / .xps (SharkPort / X-Port): a header with three strings, the directory's header
        /// and per file a header followed by its data.
        /// </summary>
        private bool ReadSPS(byte[] data, out SaveEntry dir, List<SaveEntry> files)
        {
            dir = null;
            try
            {
                // 13 is the length of "SharkPortSave", stored just before it.
                if (BitConverter.ToInt32(data, 0) != 13 || Encoding.ASCII.GetString(data, 4, 13) != "SharkPortSave")
                {
                    MsgStatus = "The SharkPort file is damaged.";
                    return false;
                }
                int at = 17 + 4;
                for (int i = 0; i < 3; i++)
                {
                    // Skips three strings, each a 4-byte length followed by that many bytes.
                    at += 4 + BitConverter.ToInt32(data, at);
                }
                at += 4;
                int count;
                dir = SharkPortEntry(data, ref at, out count);
                // The directory's length field counts "." and "..".
                for (int i = 0; i < count - 2; i++)
                {
                    int length;
                    SaveEntry f = SharkPortEntry(data, ref at, out length);
                    if (length < 0 || at + length > data.Length)
                    {
                        MsgStatus = "The SharkPort file is damaged.";
                        return false;
                    }
                    f.Data = Slice(data, at, length);
                    at += length;
                    files.Add(f);
                }
                return true;
            }
            catch (ArgumentException)
            {
                // Out-of-range BitConverter and BlockCopy reads throw ArgumentException or a
                // subclass of it. An IndexOutOfRangeException from EntryName reaches
                // importSaveFile's catch instead.
                MsgStatus = "The SharkPort file is damaged.";
                return false;
            }
        }

        private static SaveEntry SharkPortEntry(byte[] data, ref int at, out int length)
        {
            int headerLength = BitConverter.ToUInt16(data, at);
            SaveEntry e = new SaveEntry();
            e.Name = EntryName(data, at + 2, 64);
            length = BitConverter.ToInt32(data, at + 66);
            // The mode is read high byte first, unlike the other fields.
            e.Mode = (ushort)((data[at + 78] << 8) | data[at + 79]);
            e.Created = Slice(data, at + 82, 8);
            e.Modified = Slice(data, at + 90, 8);
            // Moves past the header by its stored length, not by a fixed size.
            at += headerLength;
            return e;
        }

        /// <summary>
        /// .psv (a PS2 save exported by a PS3): a header, the directory's info, then per file
        /// its info and the offset of its data.
        /// </summary>
        private bool ReadPSV(byte[] data, out SaveEntry dir, List<SaveEntry> files)
        {
            dir = null;
            try
            {
                if (Encoding.ASCII.GetString(data, 0, 4) != "\0VSP" || BitConverter.ToInt32(data, 60) != 2)
                {
                    MsgStatus = "The .psv file is damaged or not a PS2 save.";
                    return false;
                }
                int count = BitConverter.ToInt32(data, 64 + 36);
                int at = 104;
                dir = PsvEntry(data, at);
                // The directory info is 56 bytes. Each file's info is 60 bytes, ending with the
                // absolute offset of its data.
                at += 56;
                for (int i = 0; i < count; i++)
                {
                    SaveEntry f = PsvEntry(data, at);
                    int length = BitConverter.ToInt32(data, at + 16);
                    int offset = BitConverter.ToInt32(data, at + 56);
                    if (length < 0 || offset < 0 || offset + length > data.Length)
                    {
                        MsgStatus = "The .psv file is damaged.";
                        return false;
                    }
                    f.Data = Slice(data, offset, length);
                    at += 60;
                    files.Add(f);
                }
                return true;
            }
            catch (ArgumentException)
            {
                MsgStatus = "The .psv file is damaged.";
                return false;
            }
        }

        private static SaveEntry PsvEntry(byte[] data, int at)
        {
            SaveEntry e = new SaveEntry();
            e.Created = Slice(data, at, 8);
            e.Modified = Slice(data, at + 8, 8);
            e.Mode = (ushort)BitConverter.ToUInt32(data, at + 20);
            e.Name = EntryName(data, at + 24, 32);
            return e;
        }

        #endregion
    }
}
