// Stand-in for PS2LunchCDVD.exe, the disc scanner the launcher runs beside itself as
//   PS2LunchCDVD.exe "<emulator path>" "<folder or file>" <start> [-R]
// It lists the disc images in the folder (and its subfolders with -R), or the one file, in
// path order, reads each image's SYSTEM.CNF from its ISO 9660 file system (2048-byte sectors, or
// raw 2352-byte ones) and appends to PS2LunchCDVD.txt in the current folder one line
// "SERIAL<TAB>path" for each image from number <start>, at most 100 a call, then "END" once all
// are done. The serial comes from the BOOT2 line (cdrom0:\SLUS_123.45;1 gives SLUS-12345); an
// image without one gets UNKNOWN.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

static class PS2LunchCDVD
{
    static readonly string[] Extensions = { ".iso", ".bin", ".img", ".mdf", ".nrg", ".bz2", ".z2", ".z" };

    class Disc
    {
        readonly FileStream stream;
        readonly int sectorSize, dataOffset;

        public Disc(FileStream s)
        {
            stream = s;
            foreach (int[] layout in new[] { new[] { 2048, 0 }, new[] { 2352, 24 }, new[] { 2352, 16 } })
            {
                sectorSize = layout[0];
                dataOffset = layout[1];
                byte[] pvd = Sector(16);
                if (pvd != null && pvd[0] == 1 && Encoding.ASCII.GetString(pvd, 1, 5) == "CD001") return;
            }
            sectorSize = 0;
        }

        public bool IsIso9660 { get { return sectorSize != 0; } }

        public byte[] Sector(long lba)
        {
            long at = lba * sectorSize + dataOffset;
            if (at + 2048 > stream.Length) return null;
            byte[] b = new byte[2048];
            stream.Position = at;
            stream.Read(b, 0, 2048);
            return b;
        }

        public byte[] Read(long lba, int length)
        {
            byte[] data = new byte[length];
            for (int done = 0; done < length; done += 2048, lba++)
            {
                byte[] s = Sector(lba);
                if (s == null) return null;
                Array.Copy(s, 0, data, done, Math.Min(2048, length - done));
            }
            return data;
        }
    }

    static string Serial(string image)
    {
        try
        {
            using (FileStream fs = File.OpenRead(image))
            {
                Disc disc = new Disc(fs);
                if (!disc.IsIso9660) return "UNKNOWN";
                byte[] pvd = disc.Sector(16);
                byte[] root = disc.Read(BitConverter.ToUInt32(pvd, 156 + 2), (int)BitConverter.ToUInt32(pvd, 156 + 10));
                for (int at = 0; root != null && at < root.Length; )
                {
                    int len = root[at];
                    if (len == 0)
                    {
                        at = (at / 2048 + 1) * 2048;
                        continue;
                    }
                    string name = Encoding.ASCII.GetString(root, at + 33, root[at + 32]);
                    if (name.Split(';')[0].Equals("SYSTEM.CNF", StringComparison.OrdinalIgnoreCase))
                    {
                        byte[] cnf = disc.Read(BitConverter.ToUInt32(root, at + 2), (int)BitConverter.ToUInt32(root, at + 10));
                        Match m = Regex.Match(Encoding.ASCII.GetString(cnf ?? new byte[0]), @"BOOT2\s*=\s*cdrom0:\\?([A-Za-z]{4})_(\d{3})\.(\d{2})");
                        return m.Success ? m.Groups[1].Value.ToUpper() + "-" + m.Groups[2].Value + m.Groups[3].Value : "UNKNOWN";
                    }
                    at += len;
                }
            }
        }
        catch (IOException)
        {
        }
        return "UNKNOWN";
    }

    static int Main(string[] args)
    {
        if (args.Length < 3) return 1;
        string target = args[1];
        int start = int.Parse(args[2]);
        bool recurse = args.Length > 3 && args[3] == "-R";
        string[] images = File.Exists(target) ? new[] { Path.GetFullPath(target) }
            : !Directory.Exists(target) ? new string[0]
            : Directory.GetFiles(target, "*", recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .Where(f => Extensions.Contains(Path.GetExtension(f).ToLower()))
                .Select(Path.GetFullPath).OrderBy(f => f, StringComparer.Ordinal).ToArray();
        using (StreamWriter sw = new StreamWriter("PS2LunchCDVD.txt", true))
        {
            for (int i = start; i < images.Length && i < start + 100; i++)
            {
                sw.WriteLine(Serial(images[i]) + "\t" + images[i]);
            }
            if (start + 100 >= images.Length) sw.WriteLine("END");
        }
        return 0;
    }
}
