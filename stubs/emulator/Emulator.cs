// Stand-in for the PS2 emulator (pcsx2.exe) that the launcher starts with Process.Start. It is
// no emulator: it runs for a moment (PCSX2_STANDIN_SECONDS, default 2) and leaves what a game
// leaves behind in the emulator's folders: it rewrites the memory card that its ini files name
// (the keys the launcher's getMemcards reads, in <exe folder>\inis and ~/PCSX2/inis), writes a
// save state into sstates\ and a screenshot into snaps\ beside the exe, records its last run in
// the plugins' registry key (HKCU\Software\PS2Eplugin\GS), then exits.
// Like a set-up emulator it keeps its plugins' settings in HKCU\Software\PS2Eplugin: the CDVD
// plugin's image settings (CDVD\CDVDiso, IsoFile and CurrentWorkingFolder, 256-byte paths) are
// made where missing and kept otherwise. "pcsx2.exe --setup" does that and, where inis\ beside
// the exe holds no ini file yet, writes inis\pcsx2_ui.ini (the image lines CurrentIso and RunIso,
// and memory card memcards\Mcd001.ps2), as the emulator's first-run setup would; the start
// command runs it when it lays out the emulator.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;

static class Emulator
{
    static string Value(string[] lines, string section, string key)
    {
        bool inSection = false;
        foreach (string raw in lines)
        {
            string line = raw.Trim();
            if (line.StartsWith("["))
            {
                inSection = string.Equals(line.Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase);
                continue;
            }
            int eq = line.IndexOf('=');
            if (inSection && eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
            {
                return line.Substring(eq + 1).Trim().Replace("\\\\", "\\");
            }
        }
        return "";
    }

    static string Local(string path, string baseFolder)
    {
        path = path.Replace('\\', '/');
        return Path.IsPathRooted(path) ? path : Path.Combine(baseFolder, path);
    }

    static void RewriteCard(string card)
    {
        if (File.Exists(card))
        {
            File.WriteAllBytes(card, File.ReadAllBytes(card));
            Console.WriteLine("memory card written: " + card);
        }
    }

    static void KeepPluginSettings()
    {
        using (Microsoft.Win32.RegistryKey iso = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PS2Eplugin\\CDVD\\CDVDiso"))
        {
            foreach (string name in new[] { "IsoFile", "CurrentWorkingFolder" })
            {
                if (iso.GetValue(name) == null) iso.SetValue(name, new byte[256], Microsoft.Win32.RegistryValueKind.Binary);
            }
        }
    }

    static void Main(string[] args)
    {
        KeepPluginSettings();
        string exeFolder = Path.GetDirectoryName(Path.GetFullPath(System.Reflection.Assembly.GetExecutingAssembly().Location));
        if (args.Length > 0 && args[0] == "--setup")
        {
            string inis = Directory.CreateDirectory(Path.Combine(exeFolder, "inis")).FullName;
            Directory.CreateDirectory(Path.Combine(exeFolder, "memcards"));
            if (Directory.GetFiles(inis, "*.ini").Length == 0)
            {
                File.WriteAllText(Path.Combine(inis, "pcsx2_ui.ini"), "CurrentIso=\nRunIso=\n[Folders]\nMemoryCards=" + Path.Combine(exeFolder, "memcards") + "\n[MemoryCards]\nSlot1_Filename=Mcd001.ps2\n");
            }
            return;
        }
        int seconds;
        if (!int.TryParse(Environment.GetEnvironmentVariable("PCSX2_STANDIN_SECONDS"), out seconds)) seconds = 2;
        Thread.Sleep(seconds * 1000);

        string home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PCSX2");
        foreach (string inis in new[] { Path.Combine(exeFolder, "inis"), Path.Combine(home, "inis") })
        {
            if (!Directory.Exists(inis)) continue;
            string root = Path.GetDirectoryName(inis);
            foreach (string ini in Directory.GetFiles(inis, "*.ini"))
            {
                string[] lines = File.ReadAllLines(ini);
                string slot1 = Value(lines, "MemoryCards", "Slot1_Filename");
                if (slot1.Length > 0)
                {
                    string folder = Value(lines, "Folders", "MemoryCards");
                    RewriteCard(Local(Path.Combine(Local(folder.Length > 0 ? folder : ".", root), slot1.Replace('\\', '/')), root));
                }
                foreach (string path in new[] { Value(lines, "MemoryCards", "Slot1_Path"), Value(lines, "Console", "Memorycard1") })
                {
                    if (path.Length > 0) RewriteCard(Local(path, root));
                }
            }
        }

        string stamp = DateTime.Now.ToString("yyyyMMddHHmmss");
        using (Microsoft.Win32.RegistryKey gs = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PS2Eplugin\\GS"))
        {
            gs.SetValue("LastRun", stamp);
        }
        Directory.CreateDirectory(Path.Combine(exeFolder, "sstates"));
        File.WriteAllText(Path.Combine(exeFolder, "sstates", "SLUS-00000 (00000000).00.p2s"), "save state " + stamp);
        Directory.CreateDirectory(Path.Combine(exeFolder, "snaps"));
        using (Bitmap shot = new Bitmap(320, 240))
        {
            using (Graphics g = Graphics.FromImage(shot))
            {
                g.Clear(Color.DarkBlue);
                g.FillRectangle(Brushes.Orange, 40, 40, 240, 160);
            }
            shot.Save(Path.Combine(exeFolder, "snaps", "gsdx_" + stamp + ".png"), ImageFormat.Png);
        }
    }
}
