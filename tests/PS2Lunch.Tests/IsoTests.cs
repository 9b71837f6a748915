using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace PS2Lunch.Tests
{
    public class IsoTests
    {
        /// <summary>
        /// A small ISO 9660 image: the volume descriptor at sector 16, the root directory at 18
        /// and, when given, SYSTEM.CNF at 19.
        /// </summary>
        static byte[] Iso(string systemCnf)
        {
            // 21 sectors of 2048 bytes, enough to reach sector 19, which holds SYSTEM.CNF.
            byte[] iso = new byte[2048 * 21];
            int pvd = 16 * 2048;
            // Primary volume descriptor: type 1, "CD001", version 1, and at offset 156 the root
            // directory record pointing at sector 18.
            iso[pvd] = 1;
            Encoding.ASCII.GetBytes("CD001").CopyTo(iso, pvd + 1);
            iso[pvd + 6] = 1;
            Record(iso, pvd + 156, 18, 2048, "\0", true);
            // Type 255 is the volume descriptor set terminator, which ends the descriptor list.
            iso[17 * 2048] = 255;
            Encoding.ASCII.GetBytes("CD001").CopyTo(iso, 17 * 2048 + 1);
            int at = 18 * 2048;
            // The root directory starts with the "." entry (name byte 0) and the ".." entry (name
            // byte 1), both pointing back at sector 18.
            at += Record(iso, at, 18, 2048, "\0", true);
            at += Record(iso, at, 18, 2048, "\u0001", true);
            // With no SYSTEM.CNF the image has no boot line to give a serial, as used for c.iso
            // and e.iso.
            if (systemCnf != null)
            {
                byte[] cnf = Encoding.ASCII.GetBytes(systemCnf);
                Record(iso, at, 19, cnf.Length, "SYSTEM.CNF;1", false);
                cnf.CopyTo(iso, 19 * 2048);
            }
            return iso;
        }

        static int Record(byte[] iso, int at, int lba, int size, string name, bool dir)
        {
            // The record is 33 fixed bytes plus the name, plus one pad byte when the name length
            // is even, so the total stays even. For example, "\0" gives 33+1 = 34, and
            // "SYSTEM.CNF;1" (12 chars) gives 33+12+1 = 46.
            int length = 33 + name.Length + (name.Length % 2 == 0 ? 1 : 0);
            iso[at] = (byte)length;
            // Extent LBA at +2 and data size at +10 are written in machine byte order
            // (little-endian on x86); the big-endian halves that follow stay zero.
            BitConverter.GetBytes(lba).CopyTo(iso, at + 2);
            BitConverter.GetBytes(size).CopyTo(iso, at + 10);
            // Flag bit 2 marks a directory.
            iso[at + 25] = (byte)(dir ? 2 : 0);
            iso[at + 32] = (byte)name.Length;
            Encoding.ASCII.GetBytes(name).CopyTo(iso, at + 33);
            return length;
        }

        [System.Runtime.InteropServices.DllImport("libX11")]
        static extern IntPtr XOpenDisplay(IntPtr name);

        [System.Runtime.InteropServices.DllImport("libX11")]
        static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

        static IntPtr Parent(IntPtr display, IntPtr window)
        {
            IntPtr root, parent, children;
            int count;
            // Only the parent is used; the other outputs are discarded.
            XQueryTree(display, window, out root, out parent, out children, out count);
            return parent;
        }

        /// <summary>
        /// The list's column headers are drawn: among the list's X windows, in stacking order
        /// (bottom first), the header's outer window is above the rows'.
        /// </summary>
        static void AssertHeaderShown(ListView view)
        {
            // Lets pending layout and paint messages run before the X window tree is read.
            Application.DoEvents();
            IntPtr display = XOpenDisplay(IntPtr.Zero), root, parent, children;
            // Control.Handle is used as an X window id here. Each control's outer window is its X
            // parent.
            IntPtr header = Parent(display, Priv.Get<Control>(view, "header_control").Handle);
            IntPtr rows = Parent(display, Priv.Get<Control>(view, "item_control").Handle);
            int count;
            // XQueryTree lists children bottom to top, so a higher index means stacked above.
            XQueryTree(display, Parent(display, header), out root, out parent, out children, out count);
            IntPtr[] stack = new IntPtr[count];
            System.Runtime.InteropServices.Marshal.Copy(children, stack, 0, count);
            Assert.True(Array.IndexOf(stack, rows) >= 0 && Array.IndexOf(stack, header) > Array.IndexOf(stack, rows));
        }

        [Fact]
        public void ProfilesFromAnIsoFolderAndFromChosenFiles()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                string bin = Path.GetDirectoryName(typeof(IsoTests).Assembly.Location);
                File.Copy(Path.Combine(bin, "PS2LunchCDVD.exe"), dir.Combine("PS2LunchCDVD.exe"));
                // A new machine's emulator, set up as the start command lays it out.
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\PS2Eplugin", false);
                Directory.CreateDirectory(dir.Combine("PCSX2"));
                File.Copy(Path.GetFullPath(Path.Combine(bin, "../../../../../stubs/.build/pcsx2.exe")), dir.Combine("PCSX2", "pcsx2.exe"));
                using (System.Diagnostics.Process setup = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("mono", "\"" + dir.Combine("PCSX2", "pcsx2.exe") + "\" --setup") { UseShellExecute = false }))
                {
                    Assert.True(setup.WaitForExit(30000));
                }
                // The game index names SLES-50001 "Beta Quest" and the catalogue names SLUS-12345
                // "Alpha Saga" with genre RPG; the two disc serials below are looked up in these.
                File.WriteAllText(dir.Combine("PCSX2", "GameIndex.dbf"), "Serial = SLES-50001\nName   = Beta Quest\nRegion = PAL-E\n");
                File.WriteAllText(dir.Combine("setting.ini"), "[Setting]\nPcsx2Path=" + dir.Combine("PCSX2", "pcsx2.exe") + "\n");
                File.WriteAllText(dir.Combine("catalogue.txt"), "UTF-8\nSLUS-12345\tAlpha Saga\tRPG\t2003/01/01\n");
                dir.Profile("Default", "Title", "Default");
                Directory.CreateDirectory(dir.Combine("Setting", "Default", "p_inis"));
                File.WriteAllText(dir.Combine("Setting", "Default", "p_inis", "pcsx2_ui.ini"), "[GameISO]\nCurrentIso=\nRunIso=\n");

                string isos = Directory.CreateDirectory(dir.Combine("isos")).FullName;
                // The boot path SLUS_123.45 is expected to give serial SLUS-12345, as the
                // setting.ini check below shows.
                File.WriteAllBytes(Path.Combine(isos, "a.iso"), Iso("BOOT2 = cdrom0:\\SLUS_123.45;1\r\nVER = 1.00\r\n"));
                File.WriteAllBytes(Path.Combine(isos, "b.iso"), Iso("BOOT2 = cdrom0:\\SLES_500.01;1\r\n"));
                File.WriteAllBytes(Path.Combine(isos, "c.iso"), Iso(null));

                using (Form1 form = new Form1(new string[0]))
                {
                    ListView view = Priv.Get<ListView>(form, "View1");
                    // The first Form6 answer gives a folder that does not exist. The message box
                    // that follows is answered OK, and Form6 opens again and gets the real folder.
                    // Answers matches only its queue head, so this order must match the order of
                    // the dialogs.
                    using (new Answers().Then("Form6", f => { Priv.Get<TextBox>(f, "textIso").Text = dir.Combine("missing"); Priv.Call(f, "btOK_Click", null, EventArgs.Empty); })
                        .Then("MessageBoxForm", Answers.Press(DialogResult.OK))
                        .Then("Form6", f => { Priv.Get<TextBox>(f, "textIso").Text = isos; Priv.Call(f, "btOK_Click", null, EventArgs.Empty); }))
                    {
                        Priv.Call(form, "btCreateProfilesFromIsoFolder_Click", null, EventArgs.Empty);
                    }
                    AssertHeaderShown(view);
                    // Only a.iso and b.iso give profiles in the folder run; c.iso, with no
                    // SYSTEM.CNF, adds none.
                    Assert.Equal(new[] { "Alpha Saga", "Beta Quest", "Default" }, view.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t));
                    string alpha = Directory.GetDirectories(dir.Combine("Setting"), "Alpha*").Single();
                    Assert.Equal("SLUS-12345", new cIni(Path.Combine(alpha, "setting.ini")).GetIniString("Setting", "Serial"));
                    Assert.Equal("RPG", new cIni(Path.Combine(alpha, "setting.ini")).GetIniString("Setting", "Genre"));
                    Assert.Contains("CurrentIso=" + Path.Combine(isos, "a.iso"), File.ReadAllText(Path.Combine(alpha, "p_inis", "pcsx2_ui.ini")));
                    // The exported .reg holds IsoFile as the ISO path's bytes in Encoding.Default,
                    // written as hex. It is read as UTF-16 because Reg export writes
                    // Encoding.Unicode.
                    Assert.Contains("\"IsoFile\"=hex:" + string.Join(",", Encoding.Default.GetBytes(Path.Combine(isos, "a.iso")).Select(b => b.ToString("x2"))),
                        File.ReadAllText(Path.Combine(alpha, "PS2Eplugin.reg"), Encoding.Unicode));

                    // Several files are passed joined by "|". The one message box in this run is
                    // answered Cancel, and afterwards the list has gained only "c" and no second
                    // Alpha Saga.
                    using (new Answers().Then("Form6", f => { Priv.Get<TextBox>(f, "textIso").Text = Path.Combine(isos, "c.iso") + "|" + Path.Combine(isos, "a.iso"); Priv.Call(f, "btOK_Click", null, EventArgs.Empty); })
                        .Then("MessageBoxForm", Answers.Press(DialogResult.Cancel)))
                    {
                        Priv.Call(form, "btCreateProfilesFromIsoFile_Click", null, EventArgs.Empty);
                    }
                    AssertHeaderShown(view);
                    // The comparer ignores case so that "c" sorts between "Beta Quest" and
                    // "Default".
                    Assert.Equal(new[] { "Alpha Saga", "Beta Quest", "c", "Default" }, view.Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t, StringComparer.OrdinalIgnoreCase));
                    // The live registry is put back after each profile, though no game made bkp\ yet.
                    Assert.Equal(new byte[256], Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\PS2Eplugin\\CDVD\\CDVDiso").GetValue("IsoFile"));

                    // With no CDVDiso key yet, the new profile's registry still gets its image.
                    Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree("Software\\PS2Eplugin\\CDVD\\CDVDiso");
                    File.WriteAllBytes(Path.Combine(isos, "e.iso"), Iso(null));
                    using (new Answers().Then("Form6", f => { Priv.Get<TextBox>(f, "textIso").Text = Path.Combine(isos, "e.iso"); Priv.Call(f, "btOK_Click", null, EventArgs.Empty); }))
                    {
                        Priv.Call(form, "btCreateProfilesFromIsoFile_Click", null, EventArgs.Empty);
                    }
                    // The profile folder for e.iso is found by its leading "e".
                    Assert.Contains("\"IsoFile\"=hex:", File.ReadAllText(Path.Combine(Directory.GetDirectories(dir.Combine("Setting"), "e*").Single(), "PS2Eplugin.reg"), Encoding.Unicode));
                }
            }
        }
    }
}
