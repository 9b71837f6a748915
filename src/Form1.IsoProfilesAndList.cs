/*
 * Turns disc images found by an external scanner into new game profiles, and runs the main list's
 * sorting, deletion, view modes, selection preview and category-tree context menu.
 * CreateProfileWithISO runs PS2LunchCDVD.exe until its output file shows the end marker, then
 * reads each "serial TAB path" line, finds a title, creates a profile with setProfile, and
 * rewrites that profile's ini files and registry snapshot. The methods share parallel lists
 * (listTitle, listSerial, listSettingDir, listTree and others), all indexed by the number kept as
 * text in each list item's first-subitem Tag. ProfileNo is the index the next new profile gets.
 * Selection changes are debounced through timer3, whose tick loads cover images into a ring of
 * picture boxes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Threading;

namespace PS2Lunch
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// In folder mode (isISOFolder true) each scan target is a folder; in file mode it is an
        /// image file. The Form6 result can hold several targets separated by "|", and the outer
        /// loop handles them one at a time. Before any scan, the method requires a PCSX2 path that
        /// is set and exists, the helper exe in the current directory, and a default profile that
        /// is not flagged deleted; otherwise it shows an error and returns.
        /// </summary>
        private void CreateProfileWithISO(bool isISOFolder)
        {
            // pStart is reused in turn as the scanner's start offset, as a list index when a
            // duplicate serial is reported, and as a plain loop counter while writing ini lines
            // and searching the view.
            int pStart = 0;
            int count = 0;
            string isofile = "";
            string workFolder = "";
            string name = "";
            string memcard2 = "";
            string memo = "";
            string dirname = "";
            string ini = "";
            string tmpPath = "";
            bool Subfolder = false;

            // An empty path and a path to a missing file get the same message.
            if (CommonConfig.PCSX2Path.Length <= 0)
            {
                MessageBox.Show(LocalizedMsg.msgInvalidDefaultPCSX2EXE, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), constEnumError));
                return;
            }
            if (File.Exists(CommonConfig.PCSX2Path) == false)
            {
                MessageBox.Show(LocalizedMsg.msgInvalidDefaultPCSX2EXE, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), constEnumError));
                return;
            }
            if (File.Exists(".\\\\PS2LunchCDVD.exe") == false)
            {
                MessageBox.Show(LocalizedMsg.msgPS2LunchCDVDDoesNotExist, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), constEnumError));
                return;
            }

            // Deleted profiles keep their slot with listDelFG set to "1", so only a default-titled
            // entry with flag "0" counts.
            bool haveDefaultProfile = false;
            for (pStart = 0; pStart < ProfileNo; pStart++)
            {
                if (listTitle[pStart] == constDefaultProfile)
                {
                    if (listDelFG[pStart] == "0")
                    {
                        haveDefaultProfile = true;
                    }
                }
            }
            if (haveDefaultProfile == false)
            {
                MessageBox.Show(LocalizedMsg.msgNotExistDefaultProfile, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), constEnumError));
                return;
            }

            // If the dialog is cancelled, isofile stays "", workFolder comes out empty and the
            // loop below breaks at once, so nothing happens.
            Form6 f6 = new Form6();
            f6.isISOFolder = isISOFolder;
            f6.ShowDialog();
            if (f6.OK)
            {
                isofile = f6.ISOFolder;
                Subfolder = f6.Subfolder;
            }
            f6.Dispose();

            // Each pass handles the text before the first "|". At the bottom, the pass either
            // returns when no "|" is left or drops the first segment and loops again. For example,
            // "A|B" handles A, then B, then returns.
            while (true)
            {
                if (isISOFolder)
                {
                    workFolder = isofile;
                }
                else
                {
                    if (isofile.IndexOf("|") < 0)
                    {
                        workFolder = isofile;
                    }
                    else
                    {
                        workFolder = isofile.Substring(0, isofile.IndexOf("|"));
                    }
                }
                // Empty input, or an empty segment such as the one before a leading "|", ends the
                // method with the form still visible.
                if (workFolder == "")
                {
                    break;
                }

                // The main form stays hidden while Form5 shows progress text. Every exit path
                // below disposes Form5 and shows the main form again, except the empty-segment
                // break above.
                this.Visible = false;
                Form5 f5 = new Form5();
                f5.Visible = true;
                f5.labelINI = LocalizedMsg.msgISOChecking;
                f5.Refresh();

                string buf;

                pStart = 0;
                // The old output file is removed first, so the reads below see only what this scan
                // writes.
                if (File.Exists(".\\\\PS2LunchCDVD.txt"))
                {
                    File.Delete(".\\\\PS2LunchCDVD.txt");
                }
                // Each run passes the offset pStart. The whole output file is then reread, but
                // only lines past the first pStart are shown as progress. A line starting with
                // constEND stops the loop; otherwise the offset grows by 100 and the helper runs
                // again. For example, runs go with offsets 0, 100, 200 and so on until the end
                // marker appears.
                while (workFolder != "")
                {
                    // Arguments are: the emulator path, the target, the start offset and,
                    // optionally, "-R" to recurse into subfolders.
                    // Named from nowDirectory (the current folder here): Mono starts a program by a
                    // path with "\" only when the path is absolute.
                    System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo(nowDirectory + "\\\\PS2LunchCDVD.exe", "\"" + Path.GetFullPath(CommonConfig.PCSX2Path) + "\" \"" + workFolder + "\" " + pStart.ToString() + (Subfolder ? " -R" : ""));
                    // CreateNoWindow only takes effect when UseShellExecute is false, so both
                    // settings are needed to keep a console window from appearing.
                    p.CreateNoWindow = true;
                    p.UseShellExecute = false;

                    System.Diagnostics.Process proc = System.Diagnostics.Process.Start(p);
                    // The UI thread blocks here, which is why Form5 is refreshed by hand rather
                    // than through the message loop.
                    proc.WaitForExit();
                    proc.Dispose();

                    // If the output file cannot be opened or read, the scan is abandoned: the
                    // progress form closes, the main form returns, and no profiles are made for
                    // this or any later segment.
                    try
                    {
                        count = 0;
                        using (StreamReader sr = new StreamReader(".\\\\PS2LunchCDVD.txt"))
                        {
                            while ((buf = sr.ReadLine()) != null)
                            {
                                count++;
                                if (pStart < count)
                                {
                                    f5.labelINI = buf.Replace("\t", " ");
                                    f5.Refresh();
                                }

                                if (buf.IndexOf(constEND) == 0)
                                {
                                    workFolder = "";
                                    break;
                                }
                            }
                            sr.Close();
                        }
                    }
                    catch
                    {
                        f5.Dispose();
                        this.Visible = true;
                        return;
                    }

                    pStart = pStart + 100;
                }

                // Second pass over the complete output: every line before the end marker is
                // "serial TAB image path". An exception anywhere in this block is swallowed. That
                // ends processing for this segment, but profiles already created stay, and the
                // next "|" segment still runs.
                try
                {
                    count = 0;
                    using (StreamReader sr = new StreamReader(".\\\\PS2LunchCDVD.txt"))
                    {
                        while ((buf = sr.ReadLine()) != null)
                        {
                            if (buf.IndexOf(constEND) == 0)
                            {
                                break;
                            }

                            name = "";
                            memcard2 = "";
                            memo = "";
                            dirname = "";
                            ini = "";

                            string fn = "";

                            f5.labelINI = buf.Replace("\t", " ");
                            f5.Refresh();

                            // A line without a tab makes IndexOf return -1, so Substring throws
                            // and the catch below ends the segment.
                            fn = buf.Substring(0, buf.IndexOf("\t"));
                            dirname = buf.Substring(buf.IndexOf("\t") + 1);

                            // In file mode an unknown serial or constSerialPBPX95201 is cleared to
                            // "", so the profile is still made and named from the file. In folder
                            // mode the check below skips such entries entirely.
                            if (!isISOFolder)
                            {
                                if ((fn == constSerialUnknown) || (fn == constSerialPBPX95201))
                                {
                                    fn = "";
                                }
                            }

                            if ((fn != constSerialUnknown && fn != constSerialPBPX95201) || !isISOFolder)
                            {
                                bool serialAlreadyExist;
                                // An empty serial never counts as a duplicate. A known serial that
                                // already exists is skipped silently in folder mode. In file mode
                                // the user is asked, with Cancel as the default button, and OK
                                // creates a second profile with the same serial.
                                if (fn != "")
                                {
                                    serialAlreadyExist = listSerial.Contains(fn);
                                    if (serialAlreadyExist)
                                    {
                                        if (!isISOFolder)
                                        {
                                            // Finds the first profile with this serial so its
                                            // title can be shown. This relies on listSerial and
                                            // listTitle sharing indexes.
                                            for (pStart = 0; pStart < listSerial.Count; pStart++)
                                            {
                                                if (listSerial[pStart] == fn) break;
                                            }
                                            DialogResult cancelSearch = MessageBox.Show(LocalizedMsg.msgAlreadyExistSerial.Replace("%s1", fn).Replace("%s2", listTitle[pStart]), LocalizedMsg.msgAlreadyExistSerial.Replace("%s1", fn).Replace("%s2", listTitle[pStart]), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                                            if (cancelSearch == DialogResult.OK)
                                            {
                                                serialAlreadyExist = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    serialAlreadyExist = false;
                                }
                                if (!serialAlreadyExist)
                                {
                                    name = "";
                                    if (fn != "")
                                    {
                                        // A title is looked for first in catalogue.txt, then in
                                        // the emulator's GameIndex.dbf, and last taken from the
                                        // image file name.
                                        if (File.Exists(".\\\\catalogue.txt"))
                                        {
                                            StreamReader sr2 = new StreamReader(".\\\\catalogue.txt", System.Text.Encoding.UTF8);

                                            // 文字コード判別
                                            Boolean mUTFFlag = false;
                                            // A first line of exactly "UTF-8" marks the file as
                                            // UTF-8 and is consumed as a header. Any other file is
                                            // reopened as Shift_JIS and read from its first line.
                                            string mLine = sr2.ReadLine();
                                            if (mLine != null)
                                            {
                                                if (mLine == "UTF-8")
                                                {
                                                    mUTFFlag = true;
                                                }

                                            }
                                            // Shift-JISで開き直す
                                            if (!mUTFFlag)
                                            {
                                                sr2.Close();
                                                sr2 = new StreamReader(".\\\\catalogue.txt", System.Text.Encoding.GetEncoding("Shift_JIS"));
                                            }

                                            while ((mLine = sr2.ReadLine()) != null)
                                            {
                                                // A line matches when it begins with the serial. Its
                                                // layout is serial TAB title TAB memcard2 TAB memo.
                                                // A matching line with fewer tabs throws in the
                                                // Substring calls, and the outer catch ends the
                                                // segment.
                                                if (mLine.IndexOf(fn) == 0)
                                                {
                                                    name = mLine.Substring(mLine.IndexOf("\t") + 1);
                                                    memcard2 = name.Substring(name.IndexOf("\t") + 1);
                                                    memo = memcard2.Substring(memcard2.IndexOf("\t") + 1);

                                                    name = name.Substring(0, name.IndexOf("\t"));
                                                    memcard2 = memcard2.Substring(0, memcard2.IndexOf("\t"));
                                                    if (memo.IndexOf("\n") >= 0)
                                                    {
                                                        memo = memo.Substring(0, memo.IndexOf("\n"));
                                                    }

                                                    if (Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja"))
                                                    {
                                                        // 〜(U+301C=Japanese WAVE DASH)を～(U+FF5E=Fullwidth Tilde)に、
                                                        // −(U+2212=Minus Sign)と—(U+2014=EM DASH)を－(U+FF0D=Fullwidth Hyphen-Minus)に変換
                                                        name = name.Replace("〜", "～").Replace("−", "－").Replace("—", "－");
                                                    }

                                                    break;
                                                }
                                            }
                                            sr2.Close();
                                        }
                                        if (name == "")
                                        {
                                            Boolean goodFound = false;
                                            // GameIndex.dbf is read from the folder holding the
                                            // PCSX2 executable, as "Serial" and "Name" lines. Each
                                            // Serial line sets goodFound according to whether it
                                            // contains fn. A Name line with "=" that follows a
                                            // match gives the title. A matched Name line without
                                            // "=" stops the search with no title.
                                            string gi = Path.GetDirectoryName(Path.GetFullPath(CommonConfig.PCSX2Path)) + constSlashSlash + "GameIndex.dbf";
                                            if (File.Exists(gi))
                                            {
                                                StreamReader sr2 = new StreamReader(gi, System.Text.Encoding.Default);

                                                while ((tmpPath = sr2.ReadLine()) != null)
                                                {
                                                    if (tmpPath.ToUpper().IndexOf("SERIAL") == 0)
                                                    {
                                                        goodFound = false;
                                                        if (tmpPath.ToUpper().IndexOf(fn) >= 0)
                                                        {
                                                            goodFound = true;
                                                        }
                                                    }
                                                    else if (tmpPath.ToUpper().IndexOf("NAME") == 0)
                                                    {
                                                        if (goodFound)
                                                        {
                                                            if (tmpPath.IndexOf("=") < 0) break;

                                                            name = tmpPath.Substring(tmpPath.IndexOf("=") + 1);
                                                            if (name.IndexOf("\n") >= 0)
                                                            {
                                                                name = name.Substring(0, name.IndexOf("\n"));
                                                            }

                                                            name = name.Trim();

                                                            break;
                                                        }
                                                    }
                                                }

                                                sr2.Close();
                                            }
                                        }
                                    }
                                    // The fallback uses the file name, stripping known extensions
                                    // in repeated passes until a pass removes nothing. For
                                    // example, "game.iso.bz2" becomes "game.iso" and then "game".
                                    // The length test keeps a bare ".iso" from being reduced to an
                                    // empty name.
                                    if (name == "")
                                    {
                                        name = Path.GetFileName(dirname);
                                        Boolean removed = false;

                                        while (!removed)
                                        {
                                            removed = true;
                                            string[] removeExts = { ".iso", ".bin", ".img", ".mdf", ".bz2", ".z2", ".z", ".nrg" };
                                            foreach (string removeExt in removeExts)
                                            {
                                                if (name.Length > removeExt.Length && name.Substring(name.Length - removeExt.Length).ToLower() == removeExt)
                                                {
                                                    name = name.Substring(0, name.Length - removeExt.Length);
                                                    removed = false;
                                                }
                                            }
                                        }
                                    }

                                    // setProfile registers the profile at index ProfileNo. The
                                    // steps below use listSettingDir[ProfileNo], so they must
                                    // follow it.
                                    if (name != "")
                                    {
                                        setProfile(name, "", "", "", memo, memcard2, fn, "", "", "", "", ProfileNo, true, "0", false, 0, 0, 0, 0);

                                        // dirname becomes the absolute image path and ini the
                                        // folder that contains it. These two values feed both the
                                        // ini rewrite and the registry values.
                                        dirname = Path.GetFullPath(dirname);
                                        ini = Path.GetDirectoryName(dirname);

                                        // Each of these files that exists in the profile's setting
                                        // folder is read and rewritten in UTF-8. CurrentIso is set
                                        // to the image path and RunIso to its folder, with
                                        // backslashes replaced by constSlashSlash. Every other
                                        // line is kept as it was.
                                        string[] rewriteFiles = {
                                            "\\p_inis\\pcsx2.ini",
                                            "\\p_inis\\pcsx2_ui.ini",
                                            "\\m_inis\\pcsx2.ini",
                                            "\\m_inis\\pcsx2_ui.ini",
                                        };

                                        // CurrentIsoとRunIso書き換え
                                        for (int i = 0; i < rewriteFiles.Length; i++)
                                        {
                                            string rewriteFile = rewriteFiles[i];
                                            if (File.Exists(nowDirectory + "\\" + listSettingDir[ProfileNo] + rewriteFile))
                                            {
                                                ArrayList ar = new ArrayList();
                                                StreamReader sr2 = new StreamReader(nowDirectory + "\\" + listSettingDir[ProfileNo] + rewriteFile, System.Text.Encoding.UTF8);
                                                while ((buf = sr2.ReadLine()) != null)
                                                {
                                                    if (buf.IndexOf("CurrentIso=") == 0)
                                                    {
                                                        buf = "CurrentIso=" + dirname.Replace("\\", constSlashSlash);
                                                    }
                                                    else if (buf.IndexOf("RunIso=") == 0)
                                                    {
                                                        buf = "RunIso=" + ini.Replace("\\", constSlashSlash);
                                                    }
                                                    ar.Add(buf);
                                                }
                                                sr2.Close();
                                                StreamWriter sw = new StreamWriter(nowDirectory + "\\" + listSettingDir[ProfileNo] + rewriteFile, false, System.Text.Encoding.UTF8);
                                                for (pStart = 0; pStart < ar.Count; pStart++)
                                                {
                                                    sw.WriteLine(ar[pStart].ToString());
                                                }
                                                sw.Close();
                                            }
                                        }

                                        // The registry steps run in a fixed order: save the live
                                        // settings to the backup folder, load the profile's
                                        // snapshot, set the values, export the snapshot back to
                                        // the profile folder, and finally reload the backup.
                                        // Without the last step the live registry would keep the
                                        // new profile's values.
                                        if (!Directory.Exists(nowDirectory + constbkpFolder)) Directory.CreateDirectory(nowDirectory + constbkpFolder);
                                        regExport(nowDirectory + constbkpFolder);
                                        regImport(nowDirectory + "\\" + listSettingDir[ProfileNo]);

                                        // Made where the snapshot has no such key yet, so the
                                        // image is written and the live registry put back.
                                        Microsoft.Win32.RegistryKey skRegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\PS2Eplugin\\CDVD\\CDVDiso");

                                        // Each value is stored as a fixed 256-byte binary block,
                                        // zero-padded after the system-default-encoded path. When
                                        // the image path needs more than 256 bytes, nothing is set
                                        // and the profile snapshot is not re-exported.
                                        byte[] hexValue1 = new byte[256];
                                        byte[] hexValue2 = new byte[256];
                                        byte[] tmpValue1 = System.Text.Encoding.Default.GetBytes(dirname);
                                        byte[] tmpValue2 = System.Text.Encoding.Default.GetBytes(ini);

                                        if (tmpValue1.Length <= 256)
                                        {
                                            Buffer.BlockCopy(tmpValue1, 0, hexValue1, 0, tmpValue1.Length);
                                            Buffer.BlockCopy(tmpValue2, 0, hexValue2, 0, tmpValue2.Length);

                                            skRegKey.SetValue("IsoFile", hexValue1, Microsoft.Win32.RegistryValueKind.Binary);
                                            skRegKey.SetValue("CurrentWorkingFolder", hexValue2, Microsoft.Win32.RegistryValueKind.Binary);
                                            // Written out now, so the export in another process sees both values.
                                            skRegKey.Flush();
                                            regExport(nowDirectory + "\\" + listSettingDir[ProfileNo]);
                                        }

                                        skRegKey.Close();

                                        regImport(nowDirectory + constbkpFolder);

                                        // Finds the list item whose Tag holds the new profile's
                                        // index and makes it the only selected, focused row.
                                        for (pStart = View1.Items.Count - 1; pStart >= 0; pStart--)
                                        {
                                            ListViewItem vi = View1.Items[pStart];
                                            if (vi.SubItems[0].Tag.ToString() == ProfileNo.ToString())
                                            {
                                                while (View1.SelectedItems.Count > 0)
                                                {
                                                    View1.SelectedItems[0].Selected = false;
                                                }
                                                vi.Focused = true;
                                                vi.Selected = true;
                                                break;
                                            }
                                        }

                                        // ProfileNo advances only when a profile was actually
                                        // created, so skipped entries use no index.
                                        ProfileNo++;
                                    }
                                }
                            }
                        }

                        sr.Close();
                    }
                }
                catch
                {
                }

                f5.Dispose();

                if (isofile.IndexOf("|") < 0)
                {
                    this.Visible = true;
                    // Mono restacked the list's header below its rows while the window was hidden;
                    // laying the list out again now that it is shown brings the header back on top.
                    if (Type.GetType("Mono.Runtime") != null) { View1.BeginUpdate(); View1.EndUpdate(); }
                    return;
                }
                else
                {
                    isofile = isofile.Substring(isofile.IndexOf("|") + 1);
                }
            }
        }

        /// <summary>
        /// Writes one "title TAB settingDir TAB serial" line for each selected row to
        /// PS2LunchCompileList.txt. It then starts PS2LunchExeCreator without waiting for it and
        /// opens ExeFolder in Explorer. Any exception along the way shows the generic error
        /// message.
        /// </summary>
        private void CreateExefile()
        {
            if (View1.SelectedItems.Count >= 0)
            {
                try
                {
                    StreamWriter sw = new StreamWriter("PS2LunchCompileList.txt", false);
                    for (int i = 0; i < View1.Items.Count; i++)
                    {
                        if (View1.Items[i].Selected)
                        {
                            int n = int.Parse(View1.Items[i].SubItems[0].Tag.ToString());
                            sw.WriteLine(listTitle[n] + "\t" + listSettingDir[n] + "\t" + listSerial[n]);
                        }
                    }
                    sw.Close();

                    System.Diagnostics.ProcessStartInfo p = new System.Diagnostics.ProcessStartInfo("PS2LunchExeCreator");
                    p.CreateNoWindow = true;
                    p.UseShellExecute = false;

                    System.Diagnostics.Process.Start(p);

                    // A fixed one-second pause before Explorer opens; it does not wait for the
                    // creator to finish.
                    System.Threading.Thread.Sleep(1000);

                    System.Diagnostics.Process.Start("Explorer.exe", nowDirectory + "\\ExeFolder");
                }
                catch
                {
                    MessageBox.Show(LocalizedMsg.msgCannotCreateExefile, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), constEnumError));
                }
            }
        }

        /// <summary>
        /// Starts with the fast-start setting from the common config, then hands focus back to the
        /// list.
        /// </summary>
        private void btNormalStart_Click(object sender, EventArgs e)
        {
            startPCSX2(CommonConfig.isCDVDFastStart, false);
            View1.Focus();
        }

        /// <summary>
        /// Asks once, with Cancel as the default button, then handles selected rows until none
        /// remain. Each vi.Remove() also drops the row from SelectedItems, which is what ends the
        /// loop. With isDeleteConfig the profile is flagged deleted, its setting folder is removed
        /// recursively and its icon image disposed; otherwise only its membership in the selected
        /// tree category is removed.
        /// </summary>
        private void DeleteRow(bool isDeleteConfig)
        {
            DialogResult result = MessageBox.Show(LocalizedMsg.msgDelete, LocalizedMsg.msgDelete, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.OK)
            {
                while (View1.SelectedItems.Count > 0)
                {
                    ListViewItem vi = View1.SelectedItems[0];
                    int n = int.Parse(vi.SubItems[0].Tag.ToString());

                    if (isDeleteConfig)
                    {
                        listDelFG[n] = "1";
                        Directory.Delete(nowDirectory + "\\" + listSettingDir[n], true);
                        imageListLarge.Images[vi.ImageIndex].Dispose();
                    }
                    else
                    {
                        // sep is the three-backslash marker plus the top-level name of the
                        // selected tree path, so choosing a child node removes the profile from
                        // its whole top-level category.
                        string sep;
                        if (TView1.SelectedNode.FullPath.IndexOf("\\") == -1)
                        {
                            sep = "\\\\\\" + TView1.SelectedNode.FullPath;
                        }
                        else
                        {
                            sep = "\\\\\\" + TView1.SelectedNode.FullPath.Substring(0, TView1.SelectedNode.FullPath.IndexOf("\\"));
                        }

                        string tp = listTree[n];
                        string loopStr = "";
                        // listTree holds segments that each begin with the three-backslash marker.
                        // Each segment returned by getFirstNodePath is peeled off tp and dropped
                        // when it, with "\" appended, contains sep plus "\". For example, with sep
                        // for "Action", the segment for "Action\Racing" is dropped while
                        // "Actionable" is kept.
                        while (tp.IndexOf("\\\\\\") != -1)
                        {
                            string nowStr = getFirstNodePath(tp);

                            tp = tp.Substring(nowStr.Length);

                            if ((nowStr + "\\").IndexOf(sep + "\\") != -1)
                            {
                                nowStr = "";
                            }

                            loopStr = loopStr + nowStr;
                        }
                        listTree[n] = loopStr;
                        // The reduced category string is saved to the profile's settings file
                        // right away.
                        WriteSubSettingINI(n);
                    }

                    vi.Remove();
                }
                buttonOnOff();
                View1.Focus();
            }
        }

        private void btDeleteProfile_Click(object sender, EventArgs e)
        {
            DeleteRow(true);
        }

        private void btDeleteTree_Click(object sender, EventArgs e)
        {
            DeleteRow(false);
        }

        private void View1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            View1_Sort(e.Column);
        }

        /// <summary>
        /// Clicking the column that is already sorted flips its order; any other column starts
        /// ascending. For example, clicking column 2 twice gives ascending, then descending. The
        /// sorter object is reassigned before Sort so that it uses the updated column and order.
        /// </summary>
        private void View1_Sort(int SortColumn)
        {
            if (SortColumn == view1Sorter.columnIndex)
            {
                if (View1.Sorting == SortOrder.Ascending)
                {
                    View1.Sorting = SortOrder.Descending;
                    view1Sorter.sortOrder = SortOrder.Descending;
                }
                else
                {
                    View1.Sorting = SortOrder.Ascending;
                    view1Sorter.sortOrder = SortOrder.Ascending;
                }
            }
            else
            {
                View1.Sorting = SortOrder.Ascending;
                view1Sorter.sortOrder = SortOrder.Ascending;
            }
            view1Sorter.columnIndex = SortColumn;
            View1.ListViewItemSorter = view1Sorter;
            View1.Sort();

            // After the reorder, the selected row is scrolled back into view and focused.
            if (View1.SelectedItems.Count > 0)
            {
                View1.SelectedItems[0].EnsureVisible();
                View1.SelectedItems[0].Focused = true;
            }

            View1.Focus();
        }

        /// <summary>
        /// Each selection change restarts timer3, so a burst of changes, such as a shift-click
        /// range, runs the tick handler only once.
        /// </summary>
        private void View1_SelectedIndexChanged(object sender, EventArgs e)
        {
            timer3.Stop();
            timer3.Start();
        }

        /// <summary>
        /// Picks the focused row among the selected ones, or else the first selected; k stays -1
        /// when nothing is selected. Images are reloaded only when that row differs from
        /// lastSelectedRow and its serial is not null.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            timer3.Stop();
            int k = -1;
            if (View1.SelectedItems.Count > 0)
            {
                for (int i = 0; i < View1.SelectedItems.Count; i++)
                {
                    if (View1.SelectedItems[i].Focused)
                    {
                        k = View1.SelectedItems[i].Index;
                        break;
                    }
                }
                if (k == -1)
                {
                    k = View1.SelectedItems[0].Index;
                }
            }

            if (lastSelectedRow != k && k >= 0)
            {
                ListViewItem vi = View1.Items[k];
                int index = int.Parse(vi.SubItems[0].Tag.ToString());

                if (listSerial[index] != null)
                {
                    lastSelectedRow = k;
                    // All boxes are hidden first and moved to the left edge just below Panel1, so
                    // a row with fewer images shows no leftovers from the last one.
                    for (int i = 0; i < pbImages.Length; i++)
                    {
                        pbImages[i].Visible = false;
                        pbImages[i].Location = new System.Drawing.Point(2, Panel1.Location.Y + Panel1.Size.Height + 4);
                    }

                    if (Directory.Exists(nowDirectory + constImageCatalogueFolder) && listSerial[index].Length > 0)
                    {
                        // Uses files in the image catalogue whose names start with the serial,
                        // sorted by name. At most pbImages.Length of them are shown, and only
                        // those with the extensions listed below.
                        string[] f = Directory.GetFiles(nowDirectory + constImageCatalogueFolder, listSerial[index] + "*.*");
                        Array.Sort(f);

                        int j = 0;
                        int count = 0;
                        for (j = 0; (j < f.Length && count < pbImages.Length); j++)
                        {
                            if (
                                Path.GetExtension(f[j].ToLower()) == ".jpg" ||
                                Path.GetExtension(f[j].ToLower()) == ".jpeg" ||
                                Path.GetExtension(f[j].ToLower()) == ".gif" ||
                                Path.GetExtension(f[j].ToLower()) == ".bmp" ||
                                Path.GetExtension(f[j].ToLower()) == ".png"
                             )
                            {
                                try
                                {
                                    // Backslash paths are converted to the platform's separator
                                    // before loading.
                                    bitmap1 = new Bitmap(f[j].Replace('\\', Path.DirectorySeparatorChar));
                                    bitmap1.SetResolution(90, 90);
                                    // bitmap2 is scaled to height constImageSizeY with the aspect
                                    // kept, using integer math. An image twice as wide as it is
                                    // tall gets width 2 × constImageSizeY. Only its size is used;
                                    // the box shows a copy of bitmap1 zoomed to fit.
                                    bitmap2 = new Bitmap(bitmap1, new Size(bitmap1.Size.Width * constImageSizeY / bitmap1.Height, constImageSizeY));
                                    // Boxes are used as a ring starting at pbIndex. With 4 boxes
                                    // and pbIndex 3, the first image goes to box 3 and the second
                                    // to box 0.
                                    pbImages[(count + pbIndex) % pbImages.Length].Size = new System.Drawing.Size(bitmap2.Width, bitmap2.Height);
                                    pbImages[(count + pbIndex) % pbImages.Length].SizeMode = PictureBoxSizeMode.Zoom;
                                    pbImages[(count + pbIndex) % pbImages.Length].Image = new Bitmap(bitmap1);
                                    // Every image after the first is placed to the right of the
                                    // previous box, with a 5-pixel gap.
                                    if (count > 0)
                                    {
                                        pbImages[(count + pbIndex) % pbImages.Length].Location = new Point(pbImages[(count + pbIndex + pbImages.Length - 1) % pbImages.Length].Location.X + pbImages[(count + pbIndex - 1) % pbImages.Length].Size.Width + 5, Panel1.Location.Y + Panel1.Size.Height + 4);
                                    }

                                    // A box is shown only if it fits within the form's width.
                                    // Otherwise count does not advance, so the next file tries the
                                    // same box.
                                    if (pbImages[(count + pbIndex) % pbImages.Length].Location.X + pbImages[(count + pbIndex) % pbImages.Length].Size.Width + 5 <= this.Size.Width)
                                    {
                                        pbImages[(count + pbIndex) % pbImages.Length].Visible = true;
                                        count++;
                                    }

                                    bitmap2.Dispose();
                                    bitmap1.Dispose();
                                }
                                catch
                                {
                                }
                            }
                        }
                        // pbIndex moves past the boxes filled this time, so the next row starts in
                        // the box after them.
                        pbIndex = (pbIndex + count) % pbImages.Length;
                    }
                }
            }

            // The box just before pbIndex is the last one filled. Whether it is visible sets
            // vOpen, and View1SizeSetting receives the previous value for comparison.
            if (!pbImages[(pbIndex + pbImages.Length - 1) % pbImages.Length].Visible)
            {
                bool lastSetting = vOpen;
                vOpen = false;
                View1SizeSetting(lastSetting);
            }
            else
            {
                bool lastSetting = vOpen;
                vOpen = true;
                View1SizeSetting(lastSetting);
            }

            buttonOnOff();

            // Keeps the chosen row scrolled into view and focused after the layout change.
            if (k >= 0)
            {
                View1.EnsureVisible(k);
                View1.Items[k].Focused = true;
            }
            // A match selected while the user types in the search box leaves the focus there.
            if (!searchTextBox.Focused)
            {
                View1.Focus();
            }

            dummyPictureBox_Hide();
        }

        /// <summary>
        /// Copies title, memo, genre, serial and last-start text from the profile lists into
        /// columns 0 and 2–7. UseItemStyleForSubItems is turned off so that the per-subitem font
        /// and colour set in SetView take effect.
        /// </summary>
        private void SetViewItems()
        {
            for (int i = 0; i < View1.Items.Count; i++)
            {
                ListViewItem vi = View1.Items[i];
                int index = int.Parse(vi.SubItems[0].Tag.ToString());

                vi.UseItemStyleForSubItems = false;
                vi.SubItems[0].Text = listTitle[index];
                vi.SubItems[2].Text = listMemo1[index];
                vi.SubItems[3].Text = listMemo2[index];
                vi.SubItems[4].Text = listMemo3[index];
                vi.SubItems[5].Text = listGenre[index];
                vi.SubItems[6].Text = listSerial[index];
                vi.SubItems[7].Text = listLastStart[index];
            }
        }

        /// <summary>
        /// Large icon and details views fill columns 1, 8 and 9 from the profile lists and use a
        /// regular title font in the configured colour. Tile view clears those columns and shows a
        /// bold blue title. The font is built from the first item, and when the list is empty f
        /// stays null and the loops do nothing.
        /// </summary>
        private void SetView(View v)
        {
            Font f = null;

            switch (v)
            {
                case View.LargeIcon:
                    if (View1.Items.Count > 0)
                    {
                        f = new Font(View1.Items[0].Font.Name, View1.Items[0].SubItems[0].Font.Size, FontStyle.Regular);
                    }
                    for (int i = 0; i < View1.Items.Count; i++)
                    {
                        ListViewItem vi = View1.Items[i];
                        int index = int.Parse(vi.SubItems[0].Tag.ToString());
                        vi.SubItems[9].Text = listMemcardGroup[index];
                        vi.SubItems[1].Text = listPCSX2Path[index];
                        vi.SubItems[8].Text = listSettingDir[index];

                        vi.SubItems[0].ForeColor = CommonConfig.Foreground;
                        vi.SubItems[0].Font = f;
                    }
                    break;
                case View.Tile:
                    if (View1.Items.Count > 0)
                    {
                        f = new Font(View1.Items[0].Font.Name, View1.Items[0].SubItems[0].Font.Size, FontStyle.Bold);
                    }
                    for (int i = 0; i < View1.Items.Count; i++)
                    {
                        ListViewItem vi = View1.Items[i];
                        int index = int.Parse(vi.SubItems[0].Tag.ToString());
                        vi.SubItems[9].Text = "";
                        vi.SubItems[1].Text = "";
                        vi.SubItems[8].Text = "";

                        vi.SubItems[0].ForeColor = Color.Blue;
                        vi.SubItems[0].Font = f;
                    }
                    break;
                case View.Details:
                    if (View1.Items.Count > 0)
                    {
                        f = new Font(View1.Items[0].Font.Name, View1.Items[0].SubItems[0].Font.Size, FontStyle.Regular);
                    }
                    for (int i = 0; i < View1.Items.Count; i++)
                    {
                        ListViewItem vi = View1.Items[i];
                        int index = int.Parse(vi.SubItems[0].Tag.ToString());
                        vi.SubItems[9].Text = listMemcardGroup[index];
                        vi.SubItems[1].Text = listPCSX2Path[index];
                        vi.SubItems[8].Text = listSettingDir[index];

                        vi.SubItems[0].ForeColor = CommonConfig.Foreground;
                        vi.SubItems[0].Font = f;
                    }
                    break;
                default:
                    break;
            }

            View1.View = v;
            View1.Focus();

            dummyPictureBox_Hide();
        }

        /// <summary>
        /// Cycles Details, LargeIcon, Tile and back to Details; any other view is left unchanged.
        /// </summary>
        private void btChangeForm_Click(object sender, EventArgs e)
        {
            switch (View1.View)
            {
                case View.Details:
                    SetView(View.LargeIcon);
                    break;

                case View.LargeIcon:
                    SetView(View.Tile);
                    break;

                case View.Tile:
                    SetView(View.Details);
                    break;
            }
        }

        private void View1_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {

        }

        /// <summary>
        /// Re-lays out the list and image strip with the current vOpen state.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            dummyPictureBox_Hide();

            View1SizeSetting(vOpen);
        }

        private void Form1_ResizeEnd(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Settings are saved on close only when the program was not started with an argument.
        /// </summary>
        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (RunWithArgument == false)
            {
                WriteMainSettingINI();
            }
        }

        /// <summary>
        /// With the double-click action enabled, Enter or a click starts with the fast-start
        /// setting; otherwise startPCSX2 is called with false and true.
        /// </summary>
        private void StartWithKeyOrClick()
        {
            if (CommonConfig.isDoubleClickAction)
            {
                startPCSX2(CommonConfig.isCDVDFastStart, false);
            }
            else
            {
                startPCSX2(false, true);
            }
        }

        private void View1_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                StartWithKeyOrClick();
            }
            dummyPictureBox_Hide();
        }

        /// <summary>
        /// The tooltip and the placeholder picture box are always hidden together.
        /// </summary>
        private void dummyPictureBox_Hide()
        {
            toolTip1.Hide(dummyPictureBox);
            dummyPictureBox.Visible = false;
        }

        private void dummyPictureBox_MouseLeave(object sender, EventArgs e)
        {
            dummyPictureBox_Hide();
        }

        /// <summary>
        /// Label editing is turned off for the all-games root, which is recognised by its full path
        /// equalling the localized name. The clicked node is selected before the context menu
        /// opens. On a right click with no node or on the root, menu items 1–3 are hidden.
        /// Otherwise they are shown, item 2's text gets the node name in place of %s, and the node
        /// is kept in nowSelectedNode for the menu handlers.
        /// </summary>
        private void TView1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            TreeNode tn = TView1.GetNodeAt(e.X, e.Y);

            if (tn != null)
            {
                if (tn.FullPath == LocalizedMsg.treeAllGames)
                {
                    TView1.LabelEdit = false;
                }
                else
                {
                    TView1.LabelEdit = true;
                }
            }

            if (tn != null)
            {
                TView1.SelectedNode = tn;
            }
            
            if (e.Button == MouseButtons.Right)
            {
                nowSelectedNode = TView1.GetNodeAt(e.X, e.Y);

                if (nowSelectedNode == null)
                {
                    TView1.ContextMenuStrip.Items[1].Visible = false;
                    TView1.ContextMenuStrip.Items[2].Visible = false;
                    TView1.ContextMenuStrip.Items[3].Visible = false;
                    return;
                }

                if (nowSelectedNode.FullPath == LocalizedMsg.treeAllGames)
                {
                    TView1.ContextMenuStrip.Items[1].Visible = false;
                    TView1.ContextMenuStrip.Items[2].Visible = false;
                    TView1.ContextMenuStrip.Items[3].Visible = false;
                    return;
                }

                TView1.ContextMenuStrip.Items[1].Visible = true;
                TView1.ContextMenuStrip.Items[2].Visible = true;
                TView1.ContextMenuStrip.Items[3].Visible = true;

                TView1.ContextMenuStrip.Items[2].Text = LocalizedMsg.treeMenuAddUncategorized.Replace("%s", nowSelectedNode.Text);
            }
        }

    }
}
