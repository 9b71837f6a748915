/*
 * Runs the start, setup and export jobs of the main window against the emulator built under
 * stubs/.build, in a scratch folder that Launcher lays out. The folder holds the kill helper and
 * the emulator executable, a PCSX2_ui.ini naming the memory card folder, a setting.ini with the
 * test's settings ahead of the defaults, and one profile, Game1. Environment variables set the
 * emulator's run length and where display changes are logged. These variables are process-wide, so
 * tests that raise PCSX2_STANDIN_SECONDS set it back to 1 as soon as the start returns. Window
 * opens the form with the first item selected, and each test then calls private handlers and
 * checks the files the job leaves behind.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PS2Lunch.Tests
{
    /// <summary>
    /// The start jobs, run against the emulator stand-in (stubs/emulator) in a scratch folder
    /// laid out as the start command lays it out.
    /// </summary>
    public class StartJobTests
    {
        /// <summary>
        /// This is the folder five levels above the test assembly, which holds stubs/.build.
        /// </summary>
        static readonly string Top = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(StartJobTests).Assembly.Location), "../../../../.."));

        static ScratchFolder Launcher(params string[] settings)
        {
            // The emulator runs for one second unless a test raises this value.
            Environment.SetEnvironmentVariable("PCSX2_STANDIN_SECONDS", "1");
            ScratchFolder dir = new ScratchFolder();
            // Points the display-change log into this scratch folder, and the normal-start test
            // reads the calls back from it.
            Environment.SetEnvironmentVariable("PS2LUNCH_USER32_LOG", dir.Combine("user32.log"));
            string bin = Path.GetDirectoryName(typeof(StartJobTests).Assembly.Location);
            File.Copy(Path.Combine(bin, "PS2LunchKill.exe"), dir.Combine("PS2LunchKill.exe"));
            Directory.CreateDirectory(dir.Combine("PCSX2", "inis"));
            File.Copy(Path.Combine(Top, "stubs", ".build", "pcsx2.exe"), dir.Combine("PCSX2", "pcsx2.exe"));
            Directory.CreateDirectory(dir.Combine("PCSX2", "memcards"));
            // The emulator's own ini points its memory cards into the scratch folder, with slot 1
            // using Mcd001.ps2. The normal-start test checks that this file reads the same
            // afterwards.
            File.WriteAllText(dir.Combine("PCSX2", "inis", "PCSX2_ui.ini"), "[Folders]\nMemoryCards=" + dir.Combine("PCSX2", "memcards") + "\n[MemoryCards]\nSlot1_Filename=Mcd001.ps2\n");
            // The first of two equal keys counts: the settings given come before the defaults.
            File.WriteAllText(dir.Combine("setting.ini"), "[Setting]\n" + string.Join("\n", settings) + "\nPcsx2Path=" + dir.Combine("PCSX2", "pcsx2.exe") + "\nCDVDFastStart=0\nUseKillPCSX2=0\n");
            // Game1 carries the serial that the save-state, screenshot and command-line checks
            // look for, and an old LastStart that a start must replace.
            dir.Profile("Game1", "Title", "Game One", "Serial", "SLUS-12345", "LastStart", "2026/01/01 10:00:00");
            return dir;
        }

        static Form1 Window()
        {
            Form1 form = new Form1(new string[0]);
            ListView view = Priv.Get<ListView>(form, "View1");
            // Selects the first list item, which is Game1 unless another profile was added before
            // the form was built.
            view.Items[0].Selected = true;
            return form;
        }

        [Fact]
        public void NormalStartSwapsEverythingInAndCollectsWhatTheGameLeft()
        {
            using (ScratchFolder dir = Launcher("SaveMemory=1", "MemorycardAutoImport=1", "MemorycardAutoExport=1", "SavedataOverwriteCheck=0",
                "ExportOverwriteCheck=0", "Savestate=1", "SavestateSort=1", "SavestateAutoSlot=1", "ScreenShotSave=1", "ChangeResolution=1", "ResWidth=800", "ResHeight=600", "ResFrequency=60", "ResBitsPerPel=32", "BackupInis=1"))
            {
                // The card goes into the profile's memcards folder dated a day back, so the check
                // after the game shows that the card was written back.
                string card = MemcardTests.FormattedCard(Directory.CreateDirectory(dir.Combine("Setting", "Game1", "memcards")).FullName);
                File.SetLastWriteTime(card, DateTime.Now.AddDays(-1));
                Directory.CreateDirectory(dir.Combine("Setting", "Game1", "savefiles"));
                // This .psu in savefiles has no icon.sys, and after the game it is expected back
                // under its directory name.
                File.WriteAllBytes(dir.Combine("Setting", "Game1", "savefiles", "in.psu"), MemcardTests.Psu("BASLUS-12345A", Tuple.Create("DATA", MemcardTests.Bytes(1500, 5))));
                // The emulator ini is kept for comparison, because the assertion at the end
                // expects it unchanged once the form is disposed.
                string iniBefore = File.ReadAllText(dir.Combine("PCSX2", "inis", "PCSX2_ui.ini"));
                using (Form1 form = Window())
                {
                    Priv.Call(form, "btNormalStart_Click", null, EventArgs.Empty);

                    // A later backup takes the newest save state past a changed file with a shorter name.
                    string sstates = Directory.CreateDirectory(dir.Combine("sstates2")).FullName;
                    File.WriteAllText(Path.Combine(sstates, "a.txt"), "");
                    File.WriteAllText(Path.Combine(sstates, "SLUS-12345 (00000000).01.p2s"), "");
                    File.SetLastWriteTime(Path.Combine(sstates, "SLUS-12345 (00000000).01.p2s"), DateTime.Now.AddMinutes(1));
                    string backup = Directory.CreateDirectory(dir.Combine("backup")).FullName;
                    Priv.Call(form, "getSavestate", sstates, backup, DateTime.Now.AddMinutes(-1));
                    // The cut-off is a minute before now and the .p2s is dated a minute ahead, so
                    // the .p2s counts as changed.
                    Assert.Single(Directory.GetFiles(backup, "*.p2s"));

                    // A save with all ten temps there moves each one up a step.
                    for (int i = 0; i < 10; i++) File.WriteAllText(Path.Combine(sstates, "PS2LunchSavestateTemp." + i), "t" + i);
                    // The save state's content, empty here, becomes temp 0, and each older temp
                    // moves up a number: temp 1 holds t0, temp 9 holds t8, and t9 is gone.
                    Priv.Call(form, "savestateChanged", Path.Combine(sstates, "SLUS-12345 (00000000).01.p2s"));
                    Assert.Equal(new[] { "", "t0", "t8" }, new[] { 0, 1, 9 }.Select(i => File.ReadAllText(Path.Combine(sstates, "PS2LunchSavestateTemp." + i))));
                }
                // These checks run after the form is disposed: the card, the exported save, one
                // backed-up state in p_sstates, a screenshot named by serial and number, and the
                // logged display changes.
                Assert.True(File.GetLastWriteTime(card) > DateTime.Now.AddMinutes(-1));
                Assert.True(File.Exists(dir.Combine("Setting", "Game1", "savefiles", "BASLUS-12345A.psu")));
                Assert.Single(Directory.GetFiles(dir.Combine("Setting", "Game1", "p_sstates"), "*.p2s"));
                Assert.True(File.Exists(dir.Combine("ImageCatalogue", "SLUS-12345_01.jpg")));
                // The log expects the requested 800x600 mode with flags 2 and then 1, followed by
                // a change to 1280x1024.
                Assert.Equal(new[] { "ChangeDisplaySettingsEx 800x600@60 32bit flags=2 OK", "ChangeDisplaySettingsEx 800x600@60 32bit flags=1 OK", "ChangeDisplaySettingsEx 1280x1024@60 32bit flags=1 OK" },
                    File.ReadAllLines(dir.Combine("user32.log")));
                // BackupInis leaves the emulator ini and the registry export under last/, while
                // the live ini is back as it was.
                Assert.True(File.Exists(dir.Combine("last", "p_inis", "PCSX2_ui.ini")));
                Assert.True(File.Exists(dir.Combine("last", "PS2Eplugin.reg")));
                Assert.Equal(iniBefore, File.ReadAllText(dir.Combine("PCSX2", "inis", "PCSX2_ui.ini")));
                Assert.NotEqual("2026/01/01 10:00:00", new cIni(dir.Combine("Setting", "Game1", "setting.ini")).GetIniString("Setting", "LastStart"));
            }
        }

        [Fact]
        public void ConfigSaveStartAndSaveLastConfigCopyTheInisIntoTheProfile()
        {
            using (ScratchFolder dir = Launcher())
            using (Form1 form = Window())
            {
                // OK on the message box saves the emulator's inis and a registry export into the
                // profile. The export is read as UTF-16 and must name LastRun.
                using (new Answers().Then("MessageBoxForm", Answers.Press(DialogResult.OK)))
                {
                    Priv.Call(form, "btUpdateStart_Click", null, EventArgs.Empty);
                }
                Assert.True(File.Exists(dir.Combine("Setting", "Game1", "p_inis", "PCSX2_ui.ini")));
                Assert.Contains("LastRun", File.ReadAllText(dir.Combine("Setting", "Game1", "PS2Eplugin.reg"), System.Text.Encoding.Unicode));

                Directory.Delete(dir.Combine("Setting", "Game1", "p_inis"), true);
                using (new Answers().Then("MessageBoxForm", Answers.Press(DialogResult.Cancel)))
                {
                    // With p_inis removed, answering Cancel does not create it again.
                    Priv.Call(form, "btUpdateStart_Click", null, EventArgs.Empty);
                }
                Assert.False(Directory.Exists(dir.Combine("Setting", "Game1", "p_inis")));
                // The live registry is the backup restored after the game; the last game's own
                // export is what goes into the profile.
                using (Microsoft.Win32.RegistryKey gs = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PS2Eplugin\\GS"))
                {
                    gs.SetValue("LastRun", "restored backup");
                }
                using (new Answers().Then("MessageBoxForm", Answers.Press(DialogResult.OK)))
                {
                    // The profile's PS2Eplugin.reg must then equal the file under last/, byte for
                    // byte, even after the live value was changed.
                    Priv.Call(form, "saveLastConfigToolStripMenuItem_Click", null, EventArgs.Empty);
                }
                Assert.True(File.Exists(dir.Combine("Setting", "Game1", "p_inis", "PCSX2_ui.ini")));
                Assert.Equal(File.ReadAllBytes(dir.Combine("last", "PS2Eplugin.reg")), File.ReadAllBytes(dir.Combine("Setting", "Game1", "PS2Eplugin.reg")));
            }
        }

        [Fact]
        public void TheJoypadExitButtonsEndTheGame()
        {
            using (ScratchFolder dir = Launcher("JoypadExitButtons=4,5,6"))
            using (Form1 form = Window())
            {
                // The game runs for 60 seconds, so only the exit buttons can end it within the 20
                // seconds allowed.
                Environment.SetEnvironmentVariable("PCSX2_STANDIN_SECONDS", "60");
                // joypad.txt holds the same three buttons as JoypadExitButtons, in a different
                // order.
                File.WriteAllText(dir.Combine("joypad.txt"), "6,5,4");
                Stopwatch game = Stopwatch.StartNew();
                Priv.Call(form, "btNormalStart_Click", null, EventArgs.Empty);
                // Reset straight away so later tests get short runs again.
                Environment.SetEnvironmentVariable("PCSX2_STANDIN_SECONDS", "1");
                Assert.True(game.Elapsed.TotalSeconds < 20, game.Elapsed.ToString());
            }
        }

        [Fact]
        public void TheHotKeyEndsTheGameAndAnotherKeyDoesNot()
        {
            // UseKillPCSX2=2 comes before the default 0 in setting.ini, so it is the value read.
            using (ScratchFolder dir = Launcher("UseKillPCSX2=2", "KillPCSX2HotKey=196684"))
            using (Form1 form = Window())
            {
                Environment.SetEnvironmentVariable("PCSX2_STANDIN_SECONDS", "60");
                // Pressed while the game runs, as from another window: Shift + Ctrl + K at 4 s,
                // then the hot key, Shift + Ctrl + L, at 6 s.
                System.Threading.Thread keys = new System.Threading.Thread(() =>
                {
                    foreach (string key in new[] { "ctrl+shift+k", "ctrl+shift+l" })
                    {
                        // The K press comes at about 4 s and must not end the game; the L press
                        // comes 2 s later and must.
                        System.Threading.Thread.Sleep(key.EndsWith("k") ? 4000 : 2000);
                        Process.Start(new ProcessStartInfo("xdotool", "key " + key) { UseShellExecute = false }).WaitForExit();
                    }
                });
                Stopwatch game = Stopwatch.StartNew();
                keys.Start();
                Priv.Call(form, "btNormalStart_Click", null, EventArgs.Empty);
                Environment.SetEnvironmentVariable("PCSX2_STANDIN_SECONDS", "1");
                // Waits until both key presses have been sent before the time is checked.
                keys.Join();
                // An end before 6 s would mean the first key stopped the game; the upper bound of
                // 12 s leaves room for the shutdown.
                Assert.InRange(game.Elapsed.TotalSeconds, 6, 12);
            }
        }

        [Fact]
        public void CommandLineStartRunsTheGameHiddenAndExits()
        {
            using (ScratchFolder dir = Launcher("ScreenShotSave=1", "ScreenShotResize=0", "ScreenShotExtension=.png"))
            {
                using (Form1 form = Window())
                using (new Answers().Then("MessageBoxForm", Answers.Press(DialogResult.OK)))
                {
                    form.Show();
                    Priv.Call(form, "btExit_Click", null, EventArgs.Empty);
                }
                string exe = Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "PS2Lunch.exe");
                // Starts the built launcher under mono in the scratch folder, with the serial as
                // its only argument.
                ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" SLUS-12345") { UseShellExecute = false, WorkingDirectory = dir.Path };
                using (Process launcher = Process.Start(start))
                {
                    // The launcher must finish and exit within a minute with no window to answer.
                    // The .png screenshot shows that the game ran and that ScreenShotExtension
                    // applied.
                    Assert.True(launcher.WaitForExit(60000));
                }
                Assert.True(File.Exists(dir.Combine("ImageCatalogue", "SLUS-12345_01.png")));
            }
        }

        [Fact]
        public void SetupCreatesTheDefaultProfileAndTheFolderAndExecutableJobsReport()
        {
            using (ScratchFolder dir = Launcher())
            using (Form1 form = Window())
            {
                // A PCSX2.ini and an SPU2 registry value give the default profile something to
                // copy; 80 comes out as dword:00000050, its hex form.
                File.WriteAllText(dir.Combine("PCSX2", "inis", "PCSX2.ini"), "[Core]\n");
                using (Microsoft.Win32.RegistryKey spu2 = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PS2Eplugin\\SPU2"))
                {
                    spu2.SetValue("Volume", 80);
                }
                using (new Answers().Then("Form2", f =>
                {
                    // A joypad button released in the exit-buttons box sets the exit buttons.
                    TextBox exitButtons = Priv.Get<TextBox>(f, "tJoypadExitButtons");
                    // Entering the box, setting the last released button to 7 and leaving the box
                    // acts out pressing button 7 there; OK then stores the value.
                    Priv.Call(exitButtons, "OnEnter", EventArgs.Empty);
                    CommonConfig.lastReleasebutton = 7;
                    Priv.Call(exitButtons, "OnLeave", EventArgs.Empty);
                    Priv.Call(f, "btOK_Click", null, EventArgs.Empty);
                }).Then("MessageBoxForm", Answers.Press(DialogResult.OK)))
                {
                    Priv.Call(form, "btDefaultProfile_Click", null, EventArgs.Empty);
                }
                Assert.True(File.Exists(dir.Combine("Setting", "Default", "p_inis", "PCSX2.ini")));
                Assert.Contains("\"Volume\"=dword:00000050", File.ReadAllText(dir.Combine("Setting", "Default", "PS2Eplugin.reg"), System.Text.Encoding.Unicode));
                Assert.Equal(dir.Combine("PCSX2", "pcsx2.exe"), new cIni(dir.Combine("setting.ini")).GetIniString("Setting", "Pcsx2Path"));
                Assert.Equal("7", CommonConfig.JoypadExitButtons);
                // JoypadShiftTabKey was not set and stays at -1.
                Assert.Equal(-1, CommonConfig.JoypadShiftTabKey);

                ListView view = Priv.Get<ListView>(form, "View1");
                // Selects Game One by its text, since the Default profile now also sits in the
                // list.
                foreach (ListViewItem item in view.Items) item.Selected = item.Text == "Game One";
                Priv.Call(form, "btOpenExplorer_Click", null, EventArgs.Empty);
                Priv.Call(form, "btCreateExefile_Click", null, EventArgs.Empty);
                // Polls in 100 ms steps while explorer.log is missing or has fewer than two lines.
                // There is one line per folder opened: the profile folder first, then ExeFolder.
                for (int i = 0; i < 50 && !File.Exists(dir.Combine("explorer.log")) || File.ReadAllLines(dir.Combine("explorer.log")).Length < 2; i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                Assert.Equal(new[] { dir.Combine("Setting", "Game1"), dir.Combine("ExeFolder") }, File.ReadAllLines(dir.Combine("explorer.log")));
                // The created shell script starts the launcher with the profile's serial.
                Assert.Contains("PS2Lunch.exe SLUS-12345", File.ReadAllText(dir.Combine("ExeFolder", "Game One.sh")));
            }
        }
    }
}
