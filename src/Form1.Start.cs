/*
 * Launches one game profile in the emulator and then brings the results of the run back into that
 * profile. startPCSX2 copies the profile's ini files, registry settings, memory cards and save
 * states into the emulator's folders, can change the display mode, and starts a kill helper. It
 * then polls once a second until the emulator exits, watching save states and reading the game
 * serial from window titles. Afterwards it copies cards, states and screenshots back, saves the
 * run's config to a last folder, and undoes the ini, registry, display and portable-ini changes.
 * savestateCheck, GetSerial and backupMemorycard serve that poll and the card steps, and GetSerial
 * keeps wkSerial and wkSerialCnt between calls.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Threading;
using Microsoft.Win32;
using Microsoft.VisualBasic.FileIO;
using System.Management;

namespace PS2Lunch {
    public partial class Form1 : Form {
        /// <summary>
        /// Runs a whole launch cycle on the UI thread and returns only after the emulator has
        /// exited. noGUIFlg drives the emulator's config window with simulated keystrokes and can
        /// enable auto shutdown. isUpdateStart offers, after the run, to save the emulator's
        /// resulting config into the profile. The setup steps before the launch are matched by
        /// restore steps after it, so the order of the two halves must stay paired.
        /// </summary>
        private void startPCSX2(bool noGUIFlg, bool isUpdateStart) {
            bool wkPortableIniFlg1, wkPortableIniFlg2;
            wkPortableIniFlg1 = false;
            wkPortableIniFlg2 = false;
            bool wkResolutionFlg = false;
            bool wkBackupMcdFlg = false;
            int wkCurWidth = 0;
            int wkCurHeight = 0;
            int wkCurFrequency = 0;
            int wkCurBitsPerPel = 0;
            DEVMODE wkInitDevMode;
            DEVMODE wkDevMode;
            wkInitDevMode = new DEVMODE();
            wkDevMode = new DEVMODE();
            // Win32 reads dmSize to learn which DEVMODE layout it is given, so both structs need
            // it set before EnumDisplaySettings fills them.
            wkInitDevMode.dmSize = wkDevMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            // The timers are paused for the whole run and switched back on at the very end, and
            // only when the program was not started with an argument.
            timer1.Enabled = false;
            timer2.Enabled = false;

            // Clears the card bookkeeping left from an earlier run before any card is chosen for
            // this one.
            memcardsClear();

            // In window mode exactly one list row must be selected. When started with an argument,
            // at least one title must be loaded, and the first list item is used.
            if ((View1.SelectedItems.Count == 1 && !RunWithArgument) || (RunWithArgument && listTitle.Count > 0)) {
                ListViewItem listItem;
                if (!RunWithArgument) {
                    // tno below comes from this item's first subitem tag and indexes every
                    // per-profile list (listSettingDir, listPCSX2Path, listSerial and the others).
                    listItem = View1.SelectedItems[0];
                    btNormalStart.HideDropDown();
                    this.Visible = false;
                    // A start by mouse runs inside the click, and Mono keeps the pointer grabbed
                    // until the click handler returns: taking the capture and letting it go frees
                    // the pointer for the emulator's and the kill helper's windows.
                    Capture = true;
                    Capture = false;
                } else {
                    listItem = View1.Items[0];
                }
                int tno = int.Parse(listItem.SubItems[0].Tag.ToString());

                Thread.Sleep(100);

                //Memory Cardの自動取出し情報取得
                CommonConfig.isAutoExportThisGame = false;
                // A per-game value of "1" forces auto export on and "0" defers to the global
                // setting. Any other value leaves it off.
                if (listMemorycardAutoExport[tno] == "1"
                    || (listMemorycardAutoExport[tno] == "0" && CommonConfig.isMemorycardAutoExport)
                    ) {
                    CommonConfig.isAutoExportThisGame = true;
                }

                //最終起動日時の更新
                listLastStart[tno] = DateTime.Now.ToLocalTime().ToString(@"yyyy/MM/dd HH:mm:ss");
                listItem.SubItems[7].Text = listLastStart[tno];
                WriteSubSettingINI(tno);

                //作業ディレクトリ設定
                settingDirectory = nowDirectory + "\\" + listSettingDir[tno];

                //Portable設定
                string wkEXE;
                // A profile whose emulator path equals constDefault uses the global emulator path,
                // and exeDirectory is derived from whichever path is chosen.
                if (listPCSX2Path[tno] == constDefault) wkEXE = CommonConfig.PCSX2Path;
                else wkEXE = listPCSX2Path[tno];
                exeDirectory = Path.GetDirectoryName(wkEXE);
                StreamWriter iniSW;
                // Mode 1 creates the portable ini (with RunWizard=0) only when it is missing and
                // records that in wkPortableIniFlg1, so the cleanup after the run deletes only a
                // file this run made.
                if (CommonConfig.PortableIniNo.ToString() == "1") {
                    if (!File.Exists(exeDirectory + constPortableIniFile)) {
                        iniSW = new StreamWriter(exeDirectory + constPortableIniFile, false, Encoding.Default);
                        iniSW.WriteLine("RunWizard=0");
                        iniSW.Close();
                        wkPortableIniFlg1 = true;
                    } else {
                        wkPortableIniFlg1 = false;
                    }
                } else if (CommonConfig.PortableIniNo.ToString() == "2") {
                    // Mode 2 moves an existing portable ini aside to the backup name, replacing
                    // any older backup, so the emulator runs without it. wkPortableIniFlg2 tells
                    // the cleanup to move it back.
                    if (File.Exists(exeDirectory + constPortableIniFile)) {
                        wkPortableIniFlg2 = true;
                        if (File.Exists(exeDirectory + constPortableIniFileBK)) {
                            File.Delete(exeDirectory + constPortableIniFileBK);
                        }
                        File.Move(exeDirectory + constPortableIniFile, exeDirectory + constPortableIniFileBK);
                    } else {
                        wkPortableIniFlg2 = false;
                    }
                }

                //Backup of exe *.inis
                if (CommonConfig.isBackupInis) {
                    // With ini backup on, the emulator's current inis from both folders and its
                    // registry settings are saved to bkp before the profile's copies overwrite
                    // them. The same bkp folder is copied back after the run.
                    if (!Directory.Exists(nowDirectory + constbkpFolder)) Directory.CreateDirectory(nowDirectory + constbkpFolder);
                    copyIniFiles(exeDirectory + constInisFolder, nowDirectory + @"\bkp\p_inis", true, true);
                    copyIniFiles(constMyDocuments + constInisFolder, nowDirectory + @"\bkp\m_inis", true, true);
                    regExport(nowDirectory + constbkpFolder);
                }

                //copy *.inis to exe directory
                copyIniFiles(settingDirectory + constP_inisFolder, exeDirectory + constInisFolder, false, false);
                copyIniFiles(settingDirectory + constM_inisFolder, constMyDocuments + constInisFolder, false, false);
                regImport(settingDirectory);

                //change current directory(exe)
                if (Directory.Exists(exeDirectory)) Directory.SetCurrentDirectory(exeDirectory);

                //Save Memory
                if (CommonConfig.isSaveMemory && listMemcardGroup[tno].Length > 0) {
                    DateTime wkNewDt = DateTime.Now;
                    // Starting a hundred years back lets any existing card beat the initial value.
                    DateTime wkLatestDt = wkNewDt.AddYears(-100);
                    string wkLatestMemcard = "";
                    int wkLastTno = -1;
                    for (int i = 0; i < ProfileNo; i++) {
                        if (listMemcardGroup[i] == listMemcardGroup[tno]   //同一メモリカードグループ
                            && Directory.Exists(nowDirectory + "\\" + listSettingDir[i] + constMemcardsFolder)
                            ) {
                            //最終の更新日時からメモリカードを決定
                            string[] entries = Directory.GetFiles(nowDirectory + "\\" + listSettingDir[i] + constMemcardsFolder, "*.ps2");
                            for (int j = 0; j < entries.Length; j++) {
                                DateTime wkfdt = File.GetLastWriteTime(entries[j]);
                                // On an equal timestamp the current profile wins, so a tie never
                                // causes a copy. Example: profiles 0 and 2 share a group, tno is
                                // 0, profile 0's card was written at 10:00 and profile 2's at
                                // 10:05. wkLastTno ends as 2 and that card is copied into profile
                                // 0.
                                if (wkfdt > wkLatestDt || (wkfdt == wkLatestDt && i == tno)) {
                                    wkLastTno = i;
                                    wkLatestMemcard = entries[j];
                                    wkLatestDt = wkfdt;
                                }
                            }
                        }
                    }

                    //メモリカードの同期
                    if ((wkLatestMemcard.Length > 0) && (wkLastTno != tno)) {
                        // A newly made memcards folder gets NTFS compression through the WMI
                        // Win32_Directory Compress method. Any failure there is ignored and the
                        // folder stays uncompressed.
                        if (!Directory.Exists(settingDirectory + constMemcardsFolder)) {
                            Directory.CreateDirectory(settingDirectory + constMemcardsFolder);
                            try {
                                ManagementObject dirObj = new ManagementObject("Win32_Directory.Name='" + (settingDirectory + @"\memcards").Replace(@"\", @"\\") + "'");
                                dirObj.InvokeMethod("Compress", null, null);
                            } catch {
                            }
                        }
                        //Backup Memorycard
                        if (CommonConfig.isMemorycardBackup && CommonConfig.isSaveMemory && !wkBackupMcdFlg) {
                            wkBackupMcdFlg = backupMemorycard(settingDirectory + "\\memcards\\" + Path.GetFileName(wkLatestMemcard));
                        }
                        File.Copy(wkLatestMemcard, settingDirectory + "\\memcards\\" + Path.GetFileName(wkLatestMemcard), true);
                    }
                }

                //Save Memory:Check create new memorycard
                if (CommonConfig.isSaveMemory && CommonConfig.isNewSaveMemory && !Directory.Exists(settingDirectory + constMemcardsFolder)) {
                    DialogResult boxAnswer = MessageBox.Show(LocalizedMsg.msgAskCreateNewMemoryCard + "\n" + LocalizedMsg.msgAttentionCreateNewMemoryCard,
                        LocalizedMsg.msgAskCreateNewMemoryCard, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (boxAnswer == DialogResult.OK) {
                        // The second existence check repeats the first one after the dialog and
                        // creates and compresses the folder the same way as the sync step.
                        if (!Directory.Exists(settingDirectory + constMemcardsFolder)) {
                            Directory.CreateDirectory(settingDirectory + constMemcardsFolder);
                            try {
                                ManagementObject dirObj = new ManagementObject("Win32_Directory.Name='" + (settingDirectory + @"\memcards").Replace(@"\", @"\\") + "'");
                                dirObj.InvokeMethod("Compress", null, null);
                            } catch {
                            }
                        }

                        // A template card in the program folder is preferred. Otherwise a raw
                        // 0xFF-filled image is written, and it is formatted through PS2MML only if
                        // the format option is on and the class accepts the file.
                        if (File.Exists(nowDirectory + constEmptyMemcardFile)) {
                            File.Copy(nowDirectory + constEmptyMemcardFile, settingDirectory + @"\memcards\memcard1.ps2", true);
                        } else {
                            byte[] bData = Enumerable.Repeat((byte)0xff, 1024 * 1024 * 8 + 262144).ToArray();     //size 8,650,752
                            File.WriteAllBytes(settingDirectory + @"\memcards\memcard1.ps2", bData);
                            if (CommonConfig.isMemorycardFormat) {
                                PS2MML memClass = new PS2MML(settingDirectory + @"\memcards\memcard1.ps2");
                                if (memClass.IsValid) {
                                    memClass.formatMemcard();
                                    memClass.writeMemecard();
                                }
                                memClass.Dispose();
                            }
                        }
                    }
                }

                //Save Memory:Import .psu files
                if (CommonConfig.isSaveMemory && Directory.Exists(settingDirectory + constMemcardsFolder)) {
                    //最終の更新日時のメモリカードを決定
                    DateTime wkNewDt = DateTime.Now;
                    DateTime wkLatestDt = wkNewDt.AddYears(-100);
                    string wkLatestMemcard = "";
                    string[] entries = Directory.GetFiles(settingDirectory + constMemcardsFolder, "*.ps2");
                    // Sorting first and comparing with a strict greater-than means that among
                    // cards with equal write times the first path in sort order is chosen.
                    Array.Sort(entries);
                    int i;
                    for (i = 0; i < entries.Length; i++) {
                        DateTime wkfdt = File.GetLastWriteTime(entries[i]);
                        if (wkfdt > wkLatestDt) {
                            wkLatestMemcard = entries[i];
                            wkLatestDt = wkfdt;
                        }
                    }
                    // After the loop i equals entries.Length, so this is true only when the folder
                    // holds at least one .ps2 card.
                    if (i > 0) {
                        if (CommonConfig.isMemorycardAutoImport) {
                            //PS2MMLに基づいて.psuファイルのインポートとメモリーカードの更新
                            PS2MML psclass = new PS2MML(wkLatestMemcard);
                            // Passes the overwrite-check setting on before any import takes place.
                            psclass.IsOverwriteMsg = CommonConfig.isSavedataOverwriteCheck;
                            if (psclass.IsValid && Directory.Exists(settingDirectory + constSavefilesFolder)) {
                                string[] fileEntries = Directory.GetFiles(settingDirectory + constSavefilesFolder, "*.*");
                                for (int j = 0; j < fileEntries.Length; j++) {
                                    // Only the listed save file extensions are offered to
                                    // importSaveFile. The extension check ignores case.
                                    if (Path.GetExtension(fileEntries[j]).ToLower() == ".psu"
                                        || Path.GetExtension(fileEntries[j]).ToLower() == ".max"
                                        || Path.GetExtension(fileEntries[j]).ToLower() == ".cbs"
                                        || Path.GetExtension(fileEntries[j]).ToLower() == ".sps"
                                        || Path.GetExtension(fileEntries[j]).ToLower() == ".xps"
                                        || Path.GetExtension(fileEntries[j]).ToLower() == ".psv" //DataSaver
                                        ) {
                                        // The && parts bind before the ||, so the test is write
                                        // time when isImportUseTimestamp is set and creation time
                                        // otherwise. Either one is compared with the card's
                                        // timestamp taken before any import, so rewriting the card
                                        // does not change the threshold for later files.
                                        if ((File.GetLastWriteTime(fileEntries[j]) > wkLatestDt) && CommonConfig.isImportUseTimestamp
                                            || (File.GetCreationTime(fileEntries[j]) > wkLatestDt) && !CommonConfig.isImportUseTimestamp) {
                                            // The card is backed up at most once per run, and only
                                            // just before the first file that will actually be
                                            // imported.
                                            if (CommonConfig.isMemorycardBackup && !wkBackupMcdFlg) {
                                                backupMemorycard(wkLatestMemcard);
                                                wkBackupMcdFlg = true;
                                            }
                                            // A failed import shows the file name with the class's
                                            // status text and skips the write-back. Each
                                            // successful import rewrites the card at once.
                                            if (!psclass.importSaveFile(fileEntries[j], LocalizedMsg.msgOverwriteSavefile)) {
                                                MessageBox.Show("File : " + fileEntries[j] + "\n" + psclass.MsgStatus);
                                            } else {
                                                psclass.writeMemecard();  //メモリーカードへ書き戻し
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        //PS2ML.iniに反映
                        changeIniMemcard(wkLatestMemcard);
                        //バックアップ
                        backupMemcards(wkLatestMemcard);
                    }
                }

                //Save State
                if (CommonConfig.isSavestate) {
                    sstateRestore(settingDirectory + constM_sstatesFolder, constMyDocuments + constSstatesFolder);
                    sstateRestore(settingDirectory + constP_sstatesFolder, exeDirectory + constSstatesFolder);
                }

                // dtStart is the cutoff used after the run to pick up cards, states and
                // screenshots made during it. dtStartMemo moves forward with each save state poll.
                DateTime dtStart = DateTime.Now;
                DateTime dtStartMemo = DateTime.Now;

                //start emulator
                EnumDisplaySettings(null, -2, ref wkInitDevMode); //ENUM_REGISTRY_SETTINGS
                // Reading the per-profile resolution lists can throw when they hold fewer entries
                // than tno needs. In that case the profile counts as having no resolution of its
                // own.
                try {
                    if (listChangeResolution[tno] == true) {
                        wkResolutionFlg = true;
                        wkCurWidth = listResWidth[tno];
                        wkCurHeight = listResHeight[tno];
                        wkCurFrequency = listResFrequency[tno];
                        wkCurBitsPerPel = listResBitsPerPel[tno];
                    }
                } catch {
                    wkResolutionFlg = false;
                }
                // Without a valid per-profile resolution, the global resolution setting is used if
                // it is enabled.
                if (!wkResolutionFlg && CommonConfig.isChangeResolution) {
                    wkResolutionFlg = true;
                    wkCurWidth = CommonConfig.ResWidth;
                    wkCurHeight = CommonConfig.ResHeight;
                    wkCurFrequency = CommonConfig.ResFrequency;
                    wkCurBitsPerPel = CommonConfig.ResBitsPerPel;
                }
                if (wkResolutionFlg) {
                    EnumDisplaySettings(null, -2, ref wkDevMode);      //ENUM_REGISTRY_SETTINGS
                    wkDevMode.dmPelsWidth = wkCurWidth;
                    wkDevMode.dmPelsHeight = wkCurHeight;
                    wkDevMode.dmDisplayFrequency = wkCurFrequency;
                    wkDevMode.dmBitsPerPel = wkCurBitsPerPel;
                    // Only the four fields being set are marked in dmFields, so Windows keeps the
                    // remaining registry values.
                    wkDevMode.dmFields = 0x00080000 | 0x00100000 | 0x00040000 | 0x00400000;  //DM_PELSWIDTH | DM_PELSHEIGHT | DM_BITSPERPEL | DM_DISPLAYFREQUENCY
                    // The mode is tested first and applied only if the test returns success (0). A
                    // mode the display refuses is skipped and the launch goes on at the current
                    // resolution.
                    if (ChangeDisplaySettingsEx(null, ref wkDevMode, IntPtr.Zero, 2, IntPtr.Zero) == 0) {     //CDS_TEST, DISP_CHANGE_SUCCESSFUL
                        ChangeDisplaySettingsEx(null, ref wkDevMode, IntPtr.Zero, 1, IntPtr.Zero);      //CDS_UPDATEREGISTRY
                        // Waits 1.5 s after the switch before the emulator is started.
                        Thread.Sleep(1500);
                    }
                }
                // With a missing emulator file nothing is launched and only an error box is shown.
                // The steps after this branch still run.
                if (File.Exists(wkEXE)) {
                    Process wkKillPCSX2;
                    // The kill helper gets the quoted emulator path, a mode word (Button, the
                    // configured hotkey text, or None) and the joypad exit buttons. Once the
                    // helper process exits, the polling loops below kill the emulator.
                    if (CommonConfig.isUseKillPCSX2 == 1) {
                        wkKillPCSX2 = Process.Start(nowDirectory + @"\\PS2LunchKill.exe", "\"" + wkEXE + "\"" + " Button " + CommonConfig.JoypadExitButtons);
                    } else if (CommonConfig.isUseKillPCSX2 == 2) {
                        wkKillPCSX2 = Process.Start(nowDirectory + @"\\PS2LunchKill.exe", "\"" + wkEXE + "\"" + " " + CommonConfig.KillPCSX2HotKey.ToString() + " " + CommonConfig.JoypadExitButtons);
                    } else {
                        wkKillPCSX2 = Process.Start(nowDirectory + @"\\PS2LunchKill.exe", "\"" + wkEXE + "\"" + " None " + CommonConfig.JoypadExitButtons);
                    }

                    Process emulator = Process.Start(wkEXE);
                    StringBuilder swk = new StringBuilder(100);
                    IntPtr mainWindow = IntPtr.Zero;
                    IntPtr subWindow = IntPtr.Zero;
                    int obtainCount = 0;
                    bool obtainFlg = true;
                    bool killPCSX2Flg = false;
                    int wkPid = 0;
                    bool ConfigGUIFlg090 = false;
                    WINDOWINFO wWinInfo = new WINDOWINFO();
                    bool bFlg = true;
                    // NoGUI path: find the emulator's config window and press its boot command by
                    // keystrokes.
                    if (noGUIFlg) {
                        //config windowが最前面に出てくるのを待つ
                        while (obtainFlg) {
                            // Windows are walked from the foreground window down the z-order. A
                            // window matches if it is the main window of a process whose module
                            // path equals the emulator path (ignoring case) and its title starts
                            // with "PCSX2 " without "Log".
                            mainWindow = GetForegroundWindow();
                            while (mainWindow != IntPtr.Zero) {
                                try {
                                    wkPid = 0;
                                    GetWindowThreadProcessId(mainWindow, out wkPid);
                                    Process pcsx2wk = Process.GetProcessById(wkPid);
                                    if (pcsx2wk.MainModule.FileName.ToUpper() == wkEXE.ToUpper() && pcsx2wk.MainWindowHandle == mainWindow) {
                                        GetWindowText(mainWindow, swk, swk.Capacity);
                                        if (swk.ToString().IndexOf("PCSX2 ") == 0 && swk.ToString().IndexOf("Log") < 0) {
                                            // A title naming versions 0.9.1 to 0.9.6 sets
                                            // ConfigGUIFlg090 so the shutdown code later uses the
                                            // matching key sequence.
                                            if (swk.ToString().IndexOf("0.9.6") != -1 || swk.ToString().IndexOf("0.9.5") != -1 || swk.ToString().IndexOf("0.9.4") != -1 || swk.ToString().IndexOf("0.9.3") != -1 || swk.ToString().IndexOf("0.9.2") != -1 || swk.ToString().IndexOf("0.9.1") != -1) {
                                                ConfigGUIFlg090 = true;
                                                SetForegroundWindow(mainWindow);
                                                // Each INPUT is a keyboard event (type 1). dwFlags 1
                                                // marks an extended key and 3 adds key-up, so the
                                                // sequence is Alt down, F down, F up, Alt up, then R
                                                // down and up.
                                                INPUT[] inputs = new INPUT[6];

                                                inputs[0].type = 1;
                                                inputs[0].ki.wVk = (short)VK.MENU;
                                                inputs[0].ki.wScan = (short)MapVirtualKey(inputs[0].ki.wVk, 0);
                                                inputs[0].ki.dwFlags = 1;
                                                inputs[0].ki.dwExtraInfo = 0;
                                                inputs[0].ki.time = 0;

                                                inputs[1].type = 1;
                                                inputs[1].ki.wVk = (short)VK.F;
                                                inputs[1].ki.wScan = (short)MapVirtualKey(inputs[1].ki.wVk, 0);
                                                inputs[1].ki.dwFlags = 1;
                                                inputs[1].ki.dwExtraInfo = 0;
                                                inputs[1].ki.time = 0;

                                                inputs[2].type = 1;
                                                inputs[2].ki.wVk = (short)VK.F;
                                                inputs[2].ki.wScan = (short)MapVirtualKey(inputs[2].ki.wVk, 0);
                                                inputs[2].ki.dwFlags = 3;
                                                inputs[2].ki.dwExtraInfo = 0;
                                                inputs[2].ki.time = 0;

                                                inputs[3].type = 1;
                                                inputs[3].ki.wVk = (short)VK.MENU;
                                                inputs[3].ki.wScan = (short)MapVirtualKey(inputs[3].ki.wVk, 0);
                                                inputs[3].ki.dwFlags = 3;
                                                inputs[3].ki.dwExtraInfo = 0;
                                                inputs[3].ki.time = 0;

                                                inputs[4].type = 1;
                                                inputs[4].ki.wVk = (short)VK.R;
                                                inputs[4].ki.wScan = (short)MapVirtualKey(inputs[4].ki.wVk, 0);
                                                inputs[4].ki.dwFlags = 1;
                                                inputs[4].ki.dwExtraInfo = 0;
                                                inputs[4].ki.time = 0;

                                                inputs[5].type = 1;
                                                inputs[5].ki.wVk = (short)VK.R;
                                                inputs[5].ki.wScan = (short)MapVirtualKey(inputs[5].ki.wVk, 0);
                                                inputs[5].ki.dwFlags = 3;
                                                inputs[5].ki.dwExtraInfo = 0;
                                                inputs[5].ki.time = 0;

                                                SendInput(6, ref inputs[0], Marshal.SizeOf(inputs[0]));
                                                obtainFlg = false;
                                                // The break leaves only the window walk. obtainFlg
                                                // being false ends the outer wait, so the SendKeys
                                                // branch below is skipped for these versions.
                                                break;
                                            }
                                        }
                                        // Newer titles get Alt+S, Down and Enter through SendKeys
                                        // instead.
                                        if (swk.ToString().IndexOf("PCSX2 ") == 0 && swk.ToString().IndexOf("Log") < 0) {
                                            //config windowをアクティブにする
                                            SetForegroundWindow(mainWindow);
                                            //boot cdを選択
                                            System.Windows.Forms.SendKeys.Send("%s{DOWN}{ENTER}");
                                            obtainFlg = false;
                                            break;
                                        }
                                    }
                                } catch {
                                }
                                // Moves to the next window below in the z-order.
                                mainWindow = GetWindow(mainWindow, 2);         //GW_HWNDNEXT = 2
                            }
                            if (obtainFlg) {
                                obtainCount++;
                                // Gives up after more than 300 rounds of about 100 ms each
                                // (roughly 30 s), or sooner if the emulator has already exited.
                                if (obtainCount > 300 || emulator.WaitForExit(1)) {
                                    obtainFlg = false;
                                }
                                Thread.Sleep(100);
                            }
                        }
                        // Waits for the emulator's main window handle to change away from the
                        // config window. The new handle is kept in subWindow so the shutdown check
                        // can watch its visibility.
                        if (CommonConfig.isAutoShutdown && CommonConfig.isCDVDFastStart) {
                            while (!emulator.WaitForExit(1000)) {
                                //CheckTitle
                                if (listSerial[tno] == "") GetSerial(wkEXE);
                                //CheckGUI before booting
                                try {
                                    // wkPid is still the process id found by the window walk. An
                                    // exited process throws here and the error is ignored.
                                    Process pcsx2wk = Process.GetProcessById(wkPid);
                                    if (pcsx2wk.MainWindowHandle != mainWindow) {
                                        subWindow = pcsx2wk.MainWindowHandle;
                                        break;
                                    }
                                } catch {
                                }
                                //Kill PCSX2 NoGUI
                                if (wkKillPCSX2 != null && wkKillPCSX2.WaitForExit(1) && !killPCSX2Flg) {
                                    try {
                                        emulator.Kill();
                                    } catch {
                                    }
                                    killPCSX2Flg = true;
                                }
                            }
                        }
                        // The main wait loop wakes about once a second until the emulator exits.
                        while (!emulator.WaitForExit(1000)) {
                            //Save State Change Check
                            if (CommonConfig.isSavestate && CommonConfig.isSavestateSort && CommonConfig.isSavestateAutoSlot) {
                                // The time is taken before the scan, so a state written during the
                                // scan is still newer than the cutoff on the next round.
                                DateTime dtSave = DateTime.Now;
                                savestateCheck(constMyDocuments + constSstatesFolder, "*.p2s", dtStartMemo);
                                savestateCheck(constMyDocuments + constSstatesFolder, "*.00?", dtStartMemo);
                                savestateCheck(exeDirectory + constSstatesFolder, "*.p2s", dtStartMemo);
                                savestateCheck(exeDirectory + constSstatesFolder, "*.00?", dtStartMemo);
                                dtStartMemo = dtSave;
                            }
                            //Check Game Title
                            if (listSerial[tno] == "") GetSerial(wkEXE);
                            //Auto Shut Down
                            if (CommonConfig.isAutoShutdown && CommonConfig.isCDVDFastStart) {
                                if (noGUIFlg) {
                                    try {
                                        // A missing subWindow counts as visible, so the shutdown
                                        // keys are sent only after the game window was found and
                                        // then lost WS_VISIBLE while the emulator still runs.
                                        if (subWindow != IntPtr.Zero) {
                                            GetWindowInfo(subWindow, ref wWinInfo);
                                            if ((wWinInfo.dwStyle & WS_VISIBLE) == 0) {
                                                bFlg = false;
                                            } else {
                                                bFlg = true;
                                            }
                                        } else {
                                            bFlg = true;
                                        }
                                        if (bFlg == false && !emulator.WaitForExit(1)) {
                                            //CheckTitle
                                            if (listSerial[tno] == "") GetSerial(wkEXE);

                                            //Do Shut Down
                                            SetForegroundWindow(mainWindow);
                                            if (!ConfigGUIFlg090) {
                                                System.Windows.Forms.SendKeys.Send("%s{UP}{ENTER}");
                                            } else {
                                                INPUT[] inputs = new INPUT[8];

                                                inputs[0].type = 1;
                                                inputs[0].ki.wVk = (short)VK.MENU;
                                                inputs[0].ki.wScan = (short)MapVirtualKey(inputs[0].ki.wVk, 0);
                                                inputs[0].ki.dwFlags = 1;
                                                inputs[0].ki.dwExtraInfo = 0;
                                                inputs[0].ki.time = 0;

                                                inputs[1].type = 1;
                                                inputs[1].ki.wVk = (short)VK.F;
                                                inputs[1].ki.wScan = (short)MapVirtualKey(inputs[1].ki.wVk, 0);
                                                inputs[1].ki.dwFlags = 1;
                                                inputs[1].ki.dwExtraInfo = 0;
                                                inputs[1].ki.time = 0;

                                                inputs[2].type = 1;
                                                inputs[2].ki.wVk = (short)VK.F;
                                                inputs[2].ki.wScan = (short)MapVirtualKey(inputs[2].ki.wVk, 0);
                                                inputs[2].ki.dwFlags = 3;
                                                inputs[2].ki.dwExtraInfo = 0;
                                                inputs[2].ki.time = 0;

                                                inputs[3].type = 1;
                                                inputs[3].ki.wVk = (short)VK.MENU;
                                                inputs[3].ki.wScan = (short)MapVirtualKey(inputs[3].ki.wVk, 0);
                                                inputs[3].ki.dwFlags = 3;
                                                inputs[3].ki.dwExtraInfo = 0;
                                                inputs[3].ki.time = 0;

                                                inputs[4].type = 1;
                                                inputs[4].ki.wVk = (short)VK.X;
                                                inputs[4].ki.wScan = (short)MapVirtualKey(inputs[4].ki.wVk, 0);
                                                inputs[4].ki.dwFlags = 1;
                                                inputs[4].ki.dwExtraInfo = 0;
                                                inputs[4].ki.time = 0;

                                                inputs[5].type = 1;
                                                inputs[5].ki.wVk = (short)VK.X;
                                                inputs[5].ki.wScan = (short)MapVirtualKey(inputs[5].ki.wVk, 0);
                                                inputs[5].ki.dwFlags = 3;
                                                inputs[5].ki.dwExtraInfo = 0;
                                                inputs[5].ki.time = 0;

                                                // Sends the first six entries: Alt+F as before, then
                                                // X down and up.
                                                SendInput(6, ref inputs[0], Marshal.SizeOf(inputs[0]));

                                            }
                                        }
                                    } catch {
                                    }
                                }
                            }
                            //Kill PCSX2 NoGUI
                            if (wkKillPCSX2 != null && wkKillPCSX2.WaitForExit(1) && !killPCSX2Flg) {
                                try {
                                    emulator.Kill();
                                } catch {
                                }
                                killPCSX2Flg = true;
                            }
                        }
                    } else {
                        // GUI path: no window automation, only save state tracking, serial lookup
                        // and the kill helper check.
                        while (!emulator.WaitForExit(1000)) {
                            //Save State Change Check
                            if (CommonConfig.isSavestate && CommonConfig.isSavestateSort && CommonConfig.isSavestateAutoSlot) {
                                DateTime dtSave = DateTime.Now;
                                savestateCheck(constMyDocuments + constSstatesFolder, "*.p2s", dtStartMemo);
                                savestateCheck(constMyDocuments + constSstatesFolder, "*.00?", dtStartMemo);
                                savestateCheck(exeDirectory + constSstatesFolder, "*.p2s", dtStartMemo);
                                savestateCheck(exeDirectory + constSstatesFolder, "*.00?", dtStartMemo);
                                dtStartMemo = dtSave;
                            }
                            //Check Game Title
                            if (listSerial[tno] == "") GetSerial(wkEXE);
                            //Kill PCSX2 GUI
                            if (wkKillPCSX2 != null && wkKillPCSX2.WaitForExit(1) && !killPCSX2Flg) {
                                try {
                                    emulator.Kill();
                                } catch {
                                }
                                killPCSX2Flg = true;
                            }
                        }
                    }
                    // A helper still running after the emulator has exited is stopped, so it does
                    // not outlive the game.
                    if (wkKillPCSX2 != null && !wkKillPCSX2.WaitForExit(1)) {
                        wkKillPCSX2.Kill();
                    }

                } else {
                    MessageBox.Show(LocalizedMsg.msgInvalidPCSX2EXE, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), constEnumError));
                }
                // A serial found during the run is saved only if auto lookup is on, the profile
                // has none yet and it is not the default profile.
                if (CommonConfig.isAutoGetSerial && wkSerial != "" && listSerial[tno] == "" && listTitle[tno] != constDefaultProfile) {
                    listSerial[tno] = wkSerial;
                    WriteSubSettingINI(tno);
                }

                //set regkey for resolution (not need wait for exit at x86.)
                if (wkResolutionFlg) {
                    wkInitDevMode.dmFields = 0x00080000 | 0x00100000 | 0x00040000 | 0x00400000;  //DM_PELSWIDTH | DM_PELSHEIGHT | DM_BITSPERPEL | DM_DISPLAYFREQUENCY
                    ChangeDisplaySettingsEx(null, ref wkInitDevMode, IntPtr.Zero, 1, IntPtr.Zero);      //CDS_UPDATEREGISTRY
                    Thread.Sleep(1500);
                }
                //Memory Card
                if (CommonConfig.isSaveMemory) {
                    // Cards changed since dtStart are collected from both ini folders, and then
                    // memcardRestore runs.
                    getMemcards(constMyDocuments + constInisFolder, dtStart);
                    getMemcards(exeDirectory + constInisFolder, dtStart);
                    memcardRestore();
                    //Memory Card Auto Export
                    if (CommonConfig.isSaveMemory
                        && CommonConfig.isAutoExportThisGame
                        && Directory.Exists(settingDirectory + constMemcardsFolder)
                        ) {
                        string[] entriesE = Directory.GetFiles(settingDirectory + constMemcardsFolder, "*.ps2");
                        if (entriesE.Length > 0) {
                            for (int i = 0; i < entriesE.Length; i++) {
                                // Each path gets its write time as a prefix so that sorting and
                                // then reversing puts the newest card first. Stripping the prefix
                                // by constSortYMDFormat.Length assumes the formatted date has
                                // exactly as many characters as the format string.
                                entriesE[i] = File.GetLastWriteTime(entriesE[i]).ToString(constSortYMDFormat) + entriesE[i];
                            }
                            Array.Sort(entriesE);
                            Array.Reverse(entriesE);
                            entriesE[0] = entriesE[0].Substring(constSortYMDFormat.Length);
                            // The savefiles folder is created and compressed the same way as the
                            // memcards folder.
                            if (!Directory.Exists(settingDirectory + constSavefilesFolder)) {
                                Directory.CreateDirectory(settingDirectory + constSavefilesFolder);
                                try {
                                    ManagementObject dirObj = new ManagementObject("Win32_Directory.Name='" + (settingDirectory + @"\savefiles").Replace(@"\", @"\\") + "'");
                                    dirObj.InvokeMethod("Compress", null, null);
                                } catch {
                                }
                            }

                            // Only the newest card is exported, with the configured translation,
                            // URL and overwrite-check options.
                            PS2MML psMMLclass = new PS2MML(entriesE[0]);
                            psMMLclass.IsTranslateJPWin = CommonConfig.isSavedataOutputANK;
                            psMMLclass.IsTranslateWithGoogleAPI = CommonConfig.isTranslateWithGoogle;
                            psMMLclass.TranslateURL = CommonConfig.TranslateURL;
                            psMMLclass.IsExportOverwriteCheck = CommonConfig.isExportOverwriteCheck;
                            if (psMMLclass.IsValid) {
                                psMMLclass.exportAllPSU(settingDirectory + constSavefilesFolder);
                            }
                            psMMLclass.Dispose();
                        }
                    }
                }
                //Save State
                if (CommonConfig.isSavestate) {
                    // States written since dtStart are copied from the emulator's folders back
                    // into the profile's m and p sstates folders.
                    getSavestate(constMyDocuments + constSstatesFolder, settingDirectory + constM_sstatesFolder, dtStart);
                    getSavestate(exeDirectory + constSstatesFolder, settingDirectory + constP_sstatesFolder, dtStart);
                }
                //ScreenShot
                if (CommonConfig.isScreenShotSave && listSerial[tno] != "" && listSerial[tno] != null) {
                    if (!Directory.Exists(nowDirectory + constImageCatalogueFolder)) Directory.CreateDirectory(nowDirectory + constImageCatalogueFolder);
                    screenShotSave(constMyDocuments + constSnapsFolder, listSerial[tno], dtStart, nowDirectory);
                    screenShotSave(constMyDocuments + constSnapFolder, listSerial[tno], dtStart, nowDirectory);
                    screenShotSave(exeDirectory + constSnapsFolder, listSerial[tno], dtStart, nowDirectory);
                    screenShotSave(exeDirectory + constSnapFolder, listSerial[tno], dtStart, nowDirectory);
                    getImageFiles(listSerial[tno], tno);
                }

                //create recent inis
                if (!Directory.Exists(nowDirectory + constlastFolder)) Directory.CreateDirectory(nowDirectory + constlastFolder);
                copyIniFiles(exeDirectory + constInisFolder, nowDirectory + @"\last\p_inis", true, true);
                copyIniFiles(constMyDocuments + constInisFolder, nowDirectory + @"\last\m_inis", true, true);
                regExport(nowDirectory + constlastFolder);
                lastDataExist = true;
                saveLastConfigToolStripMenuItem.Enabled = true;
                if (!RunWithArgument) View1.ContextMenuStrip.Items[2].Enabled = true;
                lastDataTno = tno;

                //Update Config of PCSX2
                if (isUpdateStart) {
                    DialogResult boxAnswer;
                    boxAnswer = MessageBox.Show(LocalizedMsg.msgAskConfigSave,
                        LocalizedMsg.msgAskConfigSave, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    // Accepting writes the run's config into the profile itself and clears the
                    // last-run state, because the profile now holds that config.
                    if (boxAnswer == DialogResult.OK) {
                        copyIniFiles(exeDirectory + constInisFolder, nowDirectory + @"\" + listSettingDir[tno] + constP_inisFolder, true, true);
                        copyIniFiles(constMyDocuments + constInisFolder, nowDirectory + @"\" + listSettingDir[tno] + constM_inisFolder, true, true);
                        regExport(nowDirectory + @"\" + listSettingDir[tno]);
                        WriteSubSettingINI(tno);
                        lastDataExist = false;
                        saveLastConfigToolStripMenuItem.Enabled = false;
                        if (!RunWithArgument) View1.ContextMenuStrip.Items[2].Enabled = false;
                        lastDataTno = 0;
                    }
                }

                //Restore exe ini
                if (CommonConfig.isBackupInis) {
                    // Copies the backup taken before the launch back over both ini folders and the
                    // registry, which undoes the profile's config.
                    copyIniFiles(nowDirectory + @"\bkp\p_inis", exeDirectory + constInisFolder, false, false);
                    copyIniFiles(nowDirectory + @"\bkp\m_inis", constMyDocuments + constInisFolder, false, false);
                    regImport(nowDirectory + constbkpFolder);
                }


                //Delete portable ini
                if (CommonConfig.PortableIniNo.ToString() == "1" && wkPortableIniFlg1 != false) {
                    File.Delete(exeDirectory + constPortableIniFile);
                } else if (CommonConfig.PortableIniNo.ToString() == "2") {
                    if (wkPortableIniFlg2) {
                        File.Delete(exeDirectory + constPortableIniFile);
                        File.Move(exeDirectory + constPortableIniFileBK, exeDirectory + constPortableIniFile);
                    }
                }

                //change current directory(myself)
                Directory.SetCurrentDirectory(nowDirectory);
                // Returns the working directory to the launcher's folder and shows the form again
                // only when it was hidden at the start.
                if (!RunWithArgument) this.Visible = true;
            }
            if (!RunWithArgument) {
                timer1.Enabled = true;
                timer2.Enabled = true;
            }
        }

        /// <summary>
        /// Reports at most one changed state per call: the first file in the folder listing that
        /// was written after vLastdate goes to savestateChanged.
        /// </summary>
        private void savestateCheck(string vPath, string vExtension, DateTime vLastdate) {
            // The emulator keeps its states in one of the two folders; the other may be missing.
            if (!Directory.Exists(vPath)) return;
            string[] entriesS = Directory.GetFiles(vPath, vExtension);
            for (int i = 0; i < entriesS.Length; i++) {
                if (File.GetLastWriteTime(entriesS[i]) > vLastdate) {
                    savestateChanged(entriesS[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Throttled lookup: while wkSerialCnt is positive each call only counts it down. Because
        /// the post-decrement also runs at zero, a scan leaves the counter at -1 before it is reset
        /// below.
        /// </summary>
        private void GetSerial(string PCSX2EXE) {
            if (wkSerialCnt-- > 0) return;
            StringBuilder swk = new StringBuilder(100);
            IntPtr mainWindow = IntPtr.Zero;
            int wkPid = 0;
            mainWindow = GetForegroundWindow();
            // Walks the z-order from the foreground window looking for any window of the emulator
            // process whose title has "[Status =" at index 12 or later, so the start index below
            // is never negative.
            while (mainWindow != IntPtr.Zero) {
                try {
                    wkPid = 0;
                    GetWindowThreadProcessId(mainWindow, out wkPid);
                    Process pcsx2wk = Process.GetProcessById(wkPid);
                    if (pcsx2wk.MainModule.FileName.ToUpper() == PCSX2EXE.ToUpper()) {
                        GetWindowText(mainWindow, swk, swk.Capacity);
                        if (swk.ToString().IndexOf("[Status =") >= 12) {
                            // Takes ten characters that begin twelve before the marker. If
                            // "[Status =" is at index 40, characters 28 to 37 are taken, and the
                            // text counts as a serial only when its fifth character is '-', as in
                            // "ABCD-12345".
                            string sToBe = swk.ToString().Substring(swk.ToString().IndexOf("[Status =") - 12, 10);
                            if (sToBe.Substring(4, 1) == "-") {
                                wkSerial = sToBe;
                                break;
                            }
                        }
                    }
                } catch {
                }
                mainWindow = GetWindow(mainWindow, 2);         //GW_HWNDNEXT = 2
            }
            // After a serial is found, the next 15 calls skip the scan. Otherwise the counter
            // returns to 0 and the next call scans again.
            if (wkSerial != "") {
                wkSerialCnt = 15;
            } else {
                wkSerialCnt = 0;
            }
        }

        /// <summary>
        /// Copies a card before it is overwritten. The first backup is path.bkp, and later ones
        /// take the first unused path.bkp.NNN. For example, with .bkp and .bkp.000 present the copy
        /// becomes .bkp.001. Returns false without copying when the card does not exist.
        /// </summary>
        private bool backupMemorycard(string path) {
            int wkBkp = -1;
            if (!File.Exists(path)) return false;
            if (File.Exists(path + ".bkp")) {
                for (wkBkp = 0; File.Exists(path + ".bkp." + wkBkp.ToString("D3")); wkBkp++) ;
                File.Copy(path, path + ".bkp." + wkBkp.ToString("D3"));
            } else {
                File.Copy(path, path + ".bkp");
            }
            return true;
        }
    }
}
