/*
 * Collects savestates and screenshots written since a start time out of the emulator-side folders,
 * and backs up the memory card files named in ini files and points those ini entries at a new
 * card. Every branch is steered by CommonConfig flags, and several methods rely on one trick: each
 * qualifying file path gets its last-write time prepended in constSortYMDFormat, the array is
 * sorted as plain strings, and Substring(14) later strips that prefix again. The bkpFolder list
 * and the bitmap1/bitmap2 fields are shared with the rest of Form1. The file also exports and
 * imports a registry key through reg.exe, copies ini folders and handles a few buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FormsTimer = System.Windows.Forms.Timer;
using System.Management;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Linq;

namespace PS2Lunch
{
	public partial class Form1 : Form
	{
		/// <summary>
		/// Gathers the savestate set of the newest file written after startDate from srcFolder into
		/// destFolder. A set is every file sharing a base name: for .p2s it is the part before the
		/// last two dots ("game.03.p2s" gives "game"), otherwise the part before the last dot. When
		/// destFolder is missing it is created and the whole set is moved or copied in. When it
		/// exists, only the newer matching files are taken, and older copies already there are
		/// shifted by renameSavestateFiles or moveSavestateFiles. With isSavestateMove, matching
		/// source files are deleted at the end.
		/// </summary>
		private void	getSavestate(string srcFolder, string destFolder, System.DateTime startDate)
		{
            // Holds the destination path built for each file in the existing-folder branch.
            string fileName = "";

            if (Directory.Exists(srcFolder))
			{
                //-- DeleteTempFiles --
                string[] delete = Directory.GetFiles(srcFolder, "PS2LunchSavestateTemp.*");
                // Removes the PS2LunchSavestateTemp.* files (the name pattern sstateRestore writes
                // as extra copies) so they are not taken for savestates below.
                for (int i = 0; i < delete.Length; i++)
                {
                    File.Delete(delete[i]);
                }

                //-- get files --
                string[] fs = Directory.GetFiles(srcFolder);
                // -------------------------------------------------------------------------------
                //      |target(order by desc)                      |result
                //      p2s                                          p2s
                //      |\_fileName(same name and order by desc)    |
                //      |\_fileName(same name and order by desc)    |
                //      |\_fileName(same name and order by desc)    |
                //      |\_fileName(same name and order by desc)    0000x
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    X   
                //      |\_fileName(same name and order by desc)    0004x
                //      |\_fileName(same name and order by desc)    0005x
                //      |\_fileName(same name and order by desc)    0006x
                //      |\_fileName(same name and order by desc)    0007x
                //      |\_fileName(same name and order by desc)    0008x
                //      |\_fileName(same name and order by desc)    0009x
                //      |\_fileName(same name and order by desc)    zzzzx
                //      |\_fileName(same name and order by desc)    zzzzx
                //      |\_fileName(same name and order by desc)    zzzzx
                //      |\_fileName(note order content)             zzzzx
                // ------------------------------------------------------------------------------- 

                Array.Sort(fs);
                Array.Reverse(fs);

                int i1 = 0;
                int i2 = 0;
                // Tags each file written after startDate with its last-write time as a prefix, so
                // the next string sort orders the files by time. Files not newer than startDate
                // become the constOrderFirst marker. i2 ends as the number of tagged files, and
                // the Substring(14) calls below assume the prefix is 14 characters long.
                for (i1 = 0; i1 < fs.Length; i1++)
                {
                    if (File.GetLastWriteTime(fs[i1]) > startDate)
                    {
                        fs[i1] = File.GetLastWriteTime(fs[i1]).ToString(constSortYMDFormat) + fs[i1];
                        i2++;
                    }
                    else
                    {
                        fs[i1] = constOrderFirst;
                    }
                }

                if (fs.Length > 0)
                {
                    Array.Sort(fs);
                    Array.Reverse(fs);
                    // If fs[0] is still the marker after the descending sort, no file counts and
                    // nothing is collected.
                    if (fs[0] != constOrderFirst)
                    {
                        // First collection for this destination: the whole set of the newest file
                        // is taken, including members older than startDate, because the search
                        // pattern below has no date test.
                        if (!Directory.Exists(destFolder))
                        {
                            Directory.CreateDirectory(destFolder);

                            // fs[0] still carries the time prefix, but the prefix sits in front of
                            // the folder part of the path, so GetFileNameWithoutExtension drops
                            // it. "...\game.02.p2s" becomes the pattern "game.*.p2s", and
                            // "...\game.000" becomes "game.*".
                            string getFile = fs[0];
                            if (Path.GetExtension(getFile).ToLower() == ".p2s")
                            {
                                getFile = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(getFile)) + ".*.p2s";
                            }
                            else
                            {
                                getFile = Path.GetFileNameWithoutExtension(getFile) + ".*";
                            }

                            string[] fs0 = Directory.GetFiles(srcFolder, getFile);
                            // isSavestateMove chooses File.Move over File.Copy. Apart from that,
                            // the two halves below do the same work.
                            if (CommonConfig.isSavestateMove == true)
                            {
                                // With isSavestateSort, the set is renumbered newest first: index
                                // 0 goes to the most recent file, as two hex digits before .p2s or
                                // as a three-hex-digit extension for other files. The third-newest
                                // "game.07.p2s" becomes "game.02.p2s". Without the flag, names are
                                // kept.
                                if (CommonConfig.isSavestateSort == true)
                                {
                                    for (i1 = 0; i1 < fs0.Length; i1++)
                                    {
                                        fs0[i1] = File.GetLastWriteTime(fs0[i1]).ToString(constSortYMDFormat) + fs0[i1];
                                    }
                                    Array.Sort(fs0);
                                    Array.Reverse(fs0);
                                    for (i1 = 0; i1 < fs0.Length; i1++)
                                    {
                                        // Strips the time prefix to get the real source path back
                                        // before the file is moved.
                                        fs0[i1] = fs0[i1].Substring(14);
                                        if (Path.GetExtension(fs0[i1]).ToLower() == ".p2s")
                                        {
                                            File.Move(fs0[i1], destFolder + @"\" + Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fs0[i1])) + "." + i1.ToString("x2") + ".p2s");
                                        }
                                        else
                                        {
                                            File.Move(fs0[i1], destFolder + @"\" + Path.GetFileNameWithoutExtension(fs0[i1]) + "." + i1.ToString("x3"));
                                        }
                                    }
                                }
                                else
                                {
                                    Array.Sort(fs0);
                                    for (i1 = 0; i1 < fs0.Length; i1++)
                                    {
                                        File.Move(fs0[i1], destFolder + @"\" + Path.GetFileName(fs0[i1]));
                                    }
                                }
                            }
                            else
                            {
                                // Copy counterpart of the branch above with the same numbering.
                                // File.Copy here does not overwrite, but destFolder has only just
                                // been created, so no target name exists yet.
                                if (CommonConfig.isSavestateSort == true)
                                {
                                    for (i1 = 0; i1 < fs0.Length; i1++)
                                    {
                                        fs0[i1] = File.GetLastWriteTime(fs0[i1]).ToString(constSortYMDFormat) + fs0[i1];
                                    }
                                    Array.Sort(fs0);
                                    Array.Reverse(fs0);
                                    for (i1 = 0; i1 < fs0.Length; i1++)
                                    {
                                        fs0[i1] = fs0[i1].Substring(14);
                                        if (Path.GetExtension(fs0[i1]).ToLower() == ".p2s")
                                        {
                                            File.Copy(fs0[i1], destFolder + @"\" + Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fs0[i1])) + "." + i1.ToString("x2") + ".p2s");
                                        }
                                        else
                                        {
                                            File.Copy(fs0[i1], destFolder + @"\" + Path.GetFileNameWithoutExtension(fs0[i1]) + "." + i1.ToString("x3"));
                                        }
                                    }
                                }
                                else
                                {
                                    Array.Sort(fs0);
                                    for (i1 = 0; i1 < fs0.Length; i1++)
                                    {
                                        File.Copy(fs0[i1], destFolder + @"\" + Path.GetFileName(fs0[i1]));
                                    }
                                }
                            }
                        }
                        else
                        {
                            // destFolder already exists, so only files newer than startDate whose
                            // names start with the newest file's base name are gathered, and
                            // earlier copies in destFolder are kept according to the rename and
                            // sort flags.
                            int i0 = 0;
                            string fileName2 = "";
                            // Base name of the newest file with its prefix removed, e.g. "game"
                            // from "game.05.p2s". It is used as an ordinal prefix test below, so
                            // "game2.01.p2s" matches "game" as well.
                            if (Path.GetExtension(fs[0].Substring(14)).ToLower() == ".p2s")
                            {
                                fileName2 = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fs[0].Substring(14)));
                            }
                            else
                            {
                                fileName2 = Path.GetFileNameWithoutExtension(fs[0].Substring(14));
                            }

                            i1 = 0; i0 = 0;
                            // Compacts the matches to the front of fs with their prefixes
                            // stripped, keeping the newest-first order, and overwrites every other
                            // slot with constOrderLast. The i1 < i2 test limits matching to the
                            // first i2 entries, the count of tagged files, and i0 ends as the
                            // number of matches.
                            for (i1 = 0; i1 < fs.Length; i1++)
                            {
                                if (i1 < i2 && Path.GetFileName(fs[i1]).StartsWith(fileName2, StringComparison.Ordinal))
                                {
                                    fs[i0] = fs[i1].Substring(14);
                                    // Clears the slot the entry came from so it is not handled
                                    // twice. When i0 equals i1 the entry already sits in place.
                                    if (i0 != i1) { fs[i1] = constOrderLast; }
                                    i0++;
                                }
                                else
                                {
                                    fs[i1] = constOrderLast;
                                }
                            }

                            // Without isSavestateSort the whole array, markers included, is
                            // re-sorted by plain string order, and the loop below takes its first
                            // i0 entries.
                            if (CommonConfig.isSavestateSort == false)
                            {
                                Array.Sort(fs);
                            }
                            if (i0 > 0)
                            {
                                //-- file Copy --
                                for (i1 = 0; i1 < i0; i1++)
                                {
                                    // Eight branches follow. isSavestateMove picks Move or Copy.
                                    // isSavestateRename picks how many older copies survive
                                    // (SavestateMaxCount against a fixed 9). isSavestateSort picks
                                    // a numbered target name (index i1 in hex) over the original
                                    // file name.
                                    fileName = destFolder + @"\";
                                    if (CommonConfig.isSavestateMove == true)
                                    {
                                        if (CommonConfig.isSavestateRename == true)
                                        {
                                            if (CommonConfig.isSavestateSort == true)
                                            {
                                                if (Path.GetExtension(fs[i1]) == ".p2s")
                                                {
                                                    fileName += (Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fs[i1])) + "." + i1.ToString("x2") + ".p2s");
                                                }
                                                else
                                                {
                                                    fileName += (Path.GetFileNameWithoutExtension(fs[i1]) + "." + i1.ToString("x3"));
                                                }
                                                // Shifts the numbered files already in destFolder up
                                                // by one, from this index to SavestateMaxCount (0
                                                // means the 999999 cap), so the new file can take
                                                // this number. The file at the cap index is
                                                // overwritten by the one below it.
                                                renameSavestateFiles(fileName, (CommonConfig.SavestateMaxCount == 0 ? 999999 : CommonConfig.SavestateMaxCount));
                                            }
                                            else
                                            {
                                                fileName += Path.GetFileName(fs[i1]);
                                                // Keeping original names, the file already at
                                                // fileName is moved to the first free number above
                                                // it, or onto the file at the cap, which frees the
                                                // name for the incoming file.
                                                moveSavestateFiles(fileName, (CommonConfig.SavestateMaxCount == 0 ? 999999 : CommonConfig.SavestateMaxCount), fileName);
                                            }
                                            File.Move(fs[i1], fileName);
                                        }
                                        else
                                        {
                                            if (CommonConfig.isSavestateSort == true)
                                            {
                                                if (Path.GetExtension(fs[i1]) == ".p2s")
                                                {
                                                    fileName += (Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fs[i1])) + "." + i1.ToString("x2") + ".p2s");
                                                }
                                                else
                                                {
                                                    fileName += (Path.GetFileNameWithoutExtension(fs[i1]) + "." + i1.ToString("x3"));
                                                }
                                                // Without isSavestateRename the shift stops at index
                                                // 9, so numbers 0 to 9 are kept. When i1 is 9 or
                                                // more the shift does nothing, and the File.Delete
                                                // below clears the target.
                                                renameSavestateFiles(fileName, 9);
                                            }
                                            else
                                            {
                                                fileName += Path.GetFileName(fs[i1]);
                                            }
                                            // File.Move with two arguments does not overwrite, so
                                            // any file left at the target name is deleted first.
                                            File.Delete(fileName);
                                            File.Move(fs[i1], fileName);
                                        }
                                    }
                                    else
                                    {
                                        if (CommonConfig.isSavestateRename == true)
                                        {
                                            if (CommonConfig.isSavestateSort == true)
                                            {
                                                if (Path.GetExtension(fs[i1]) == ".p2s")
                                                {
                                                    fileName += (Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fs[i1])) + "." + i1.ToString("x2") + ".p2s");
                                                }
                                                else
                                                {
                                                    fileName += (Path.GetFileNameWithoutExtension(fs[i1]) + "." + i1.ToString("x3"));
                                                }
                                                renameSavestateFiles(fileName, (CommonConfig.SavestateMaxCount == 0 ? 999999 : CommonConfig.SavestateMaxCount)); 
                                            }
                                            else
                                            {
                                                fileName += Path.GetFileName(fs[i1]);
                                                moveSavestateFiles(fileName, (CommonConfig.SavestateMaxCount == 0 ? 999999 : CommonConfig.SavestateMaxCount), fileName);
                                            }
                                            // Copy branch with the same naming and shifting as the
                                            // move branch. Here File.Copy overwrites and the
                                            // source stays in srcFolder.
                                            File.Copy(fs[i1], fileName, true);
                                        }
                                        else
                                        {
                                            if (CommonConfig.isSavestateSort == true)
                                            {
                                                if (Path.GetExtension(fs[i1]) == ".p2s")
                                                {
                                                    fileName += (Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fs[i1])) + "." + i1.ToString("x2") + ".p2s");
                                                }
                                                else
                                                {
                                                    fileName += (Path.GetFileNameWithoutExtension(fs[i1]) + "." + i1.ToString("x3"));
                                                }
                                                renameSavestateFiles(fileName, 9); 
                                            }
                                            else
                                            {
                                                fileName += Path.GetFileName(fs[i1]);
                                            }
                                            File.Copy(fs[i1], fileName, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // With isSavestateMove, every base name that has a .p2s file in destFolder is
                // cleared from srcFolder. This runs whether or not anything was collected above,
                // so it also covers names gathered in earlier runs.
                if (CommonConfig.isSavestateMove == true)
                {
                    string doFile = "";
                    if (Directory.Exists(destFolder))
                    {
                        string[] fs0 = Directory.GetFiles(destFolder);
                        Array.Sort(fs0);

                        for (i1 = 0; i1 < fs0.Length; i1++)
                        {
                            if (Path.GetExtension(fs0[i1]) == ".p2s")
                            {
                                if (Path.GetExtension(fs0[i1]) == ".p2s")
                                {
                                    // Strips two extensions, so "game.00.p2s" gives "game".
                                    doFile = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(fs0[i1]));
                                }
                                else
                                {
                                    doFile = Path.GetFileNameWithoutExtension(fs0[i1]);
                                }
                                // The pattern is the base name followed by anything, so "game*"
                                // also deletes other extensions of the set and names such as
                                // "game2.01.p2s".
                                string[] fs1 = Directory.GetFiles(srcFolder, doFile + "*");
                                for (i2 = 0; i2 < fs1.Length; i2++)
                                {
                                    File.Delete(fs1[i2]);
                                }
                            }
                        }
                    }
                }
            }
		}
		/// <summary>
		/// Copies the newest savestate set from srcFolder into destFolder. The file with the latest
		/// write time picks the base name. Every file of that set is copied by name order, at most
		/// ten, overwriting files of the same name.
		/// </summary>
		private void	sstateRestore(string srcFolder, string destFolder)
		{
            // Old PS2LunchSavestateTemp.* copies are removed from both folders first. The loop
            // below writes only as many temp copies as the new set has files, so without this a
            // shorter set would leave earlier copies behind.
            if (Directory.Exists(destFolder))
            {
                string[] dltFile = Directory.GetFiles(destFolder, "PS2LunchSavestateTemp.*");
                for (int i = 0; i < dltFile.Length; i++)
                {
                    File.Delete(dltFile[i]);
                }
            }
            if (Directory.Exists(srcFolder))
            {
                //-- Delete file --
                string[] fs = Directory.GetFiles(srcFolder, "PS2LunchSavestateTemp.*");
                for (int i = 0; i < fs.Length; i++)
                {
                    File.Delete(fs[i]);
                }
                //-- getfiles --
                fs = Directory.GetFiles(srcFolder);
                string getFile = "";
                DateTime minDate = DateTime.Now;
                // The search starts a hundred years back so any ordinary file beats it. The strict
                // > keeps the first of equally new files, and if no file passes, getFile stays
                // empty.
                DateTime writeDate = minDate.AddYears(-100);
                for (int i = 0; i < fs.Length; i++)
                {
                    if (File.GetLastWriteTime(fs[i]) > writeDate)
                    {
                        writeDate = File.GetLastWriteTime(fs[i]);
                        getFile = fs[i];
                    }
                }
                //-- restore file --
                if (fs.Length > 0)
                {
                    if (Path.GetExtension(getFile).ToLower() == ".p2s")
                    {
                        getFile = Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(getFile)) + ".*.p2s";
                    }
                    else
                    {
                        getFile = Path.GetFileNameWithoutExtension(getFile) + ".*";
                    }
                    string[] fs0 = Directory.GetFiles(srcFolder, getFile);
                    // Sorted by name, so in a numbered set the lowest numbers come first and the
                    // ten copied are game.00.p2s to game.09.p2s when those exist.
                    Array.Sort(fs0);
                    if (!Directory.Exists(destFolder))
                    {
                        Directory.CreateDirectory(destFolder);
                    }
                    for (int i = 0; i < fs0.Length && i < 10; i++)
                    {
                        File.Copy(fs0[i], destFolder + @"\" + Path.GetFileName(fs0[i]), true);
                        // When isSavestate, isSavestateSort and isSavestateAutoSlot are all set,
                        // each copied file also gets a PS2LunchSavestateTemp.<i> copy, with i in
                        // decimal from 0 in the name order above.
                        if (CommonConfig.isSavestate && CommonConfig.isSavestateSort && CommonConfig.isSavestateAutoSlot == true)
                        {
                            File.Copy(fs0[i], destFolder + @"\PS2LunchSavestateTemp." + i.ToString(), true);
                        }
                    }
                }
            }

		}

		/// <summary>
		/// Backs up one memory card file into settingDirectory + constMemcardsFolder, but only when
		/// the card was written after startDate and is newer than the backup copy already there.
		/// </summary>
		private void	chkMemcards( string memcardPath, DateTime startDate)
		{
            // GetFullPath resolves a relative ini value such as ".\card.ps2" against the process's
            // current directory, not the ini file's folder.
            string memcardPath2 = Path.GetFullPath(memcardPath);
            if (File.Exists(memcardPath2) && File.GetLastWriteTime(memcardPath2) > startDate)
            {
                //-- 存在確認 --
                if (!Directory.Exists(settingDirectory + constMemcardsFolder) )
                {
                    // When the folder is first created, it is NTFS-compressed through the WMI
                    // Win32_Directory Compress method on settingDirectory\memcards, whose object
                    // path needs every backslash doubled. Any failure is swallowed and the backup
                    // goes on uncompressed.
                    Directory.CreateDirectory(settingDirectory + constMemcardsFolder);
                    //-- NTFS圧縮 --
                    try
                    {
                        ManagementObject dir =
                        new ManagementObject(@"Win32_Directory.Name='" + (settingDirectory + @"\memcards").Replace(@"\", @"\\") + "'");
                        dir.InvokeMethod("Compress", null, null);
                    }
                    catch { }
                }
                //-- バックアップ --
                if (File.GetLastWriteTime(memcardPath2) > File.GetLastWriteTime(settingDirectory + constMemcardsFolder + @"\" + Path.GetFileName(memcardPath2)))
                {
                    File.Copy(memcardPath2, settingDirectory + constMemcardsFolder + @"\" + Path.GetFileName(memcardPath2), true);
                }
            }
            
		}
        
		/// <summary>
		/// Reads three memory-card settings from every *.ini in inisFolder and passes each
		/// non-empty one to chkMemcards. constIniSlot1_Filename is joined under the folder from the
		/// constIniFolders section (default "."), and the other two values are used as paths as
		/// they stand. Each value has constSlashSlash replaced by a single backslash first.
		/// </summary>
		private void	getMemcards(string inisFolder, DateTime startDate)
		{
            //-- 存在確認 --
            if (Directory.Exists(inisFolder))
            {
                string[] fs = Directory.GetFiles(inisFolder, "*.ini");
                foreach (string fileName in fs)
                {
                    cIni iniFile = new cIni(fileName);
                    // With the "." default, the joined path is ".\name", which chkMemcards then
                    // resolves against the current directory.
                    string iniKeyString = iniFile.GetIniString(constIniMemoryCards, constIniSlot1_Filename, "").Replace(constSlashSlash, @"\");
                    string iniKeyString2 = iniFile.GetIniString(constIniFolders, constIniMemoryCards, ".").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        chkMemcards( iniKeyString2 + @"\" + iniKeyString, startDate);
                    }
                    iniKeyString = iniFile.GetIniString(constIniMemoryCards, constIniSlot1_Path, "").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        chkMemcards( iniKeyString, startDate);
                    }
                    iniKeyString = iniFile.GetIniString(constIniConsole, constIniMemorycard1, "").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        chkMemcards(iniKeyString, startDate);
                    }
                }
            }
		}


        /// <summary>
        /// Records the folder of memcardFile in bkpFolder once, then hands the file to
        /// memcardBackup. Entries are matched by exact string, so the same folder written with
        /// different case or separators is added again.
        /// </summary>
        private void    backupMemcardsOneFolder(string memcardFile)
        {
            int i = 0;
            for (i = 0; i < bkpFolder.Count; i++)
            {
                if (bkpFolder[i].ToString() == Path.GetDirectoryName(memcardFile))
                {
                    break;
                }
            }
            // The loop runs to the end only when no entry matched.
            if (i >= bkpFolder.Count)
            {
                bkpFolder.Add(Path.GetDirectoryName(memcardFile));
            }
            memcardBackup(memcardFile);
        }
        /// <summary>
        /// Reads the same three memory-card keys as getMemcards from each *.ini in inisFolder and
        /// registers every non-empty path through backupMemcardsOneFolder. Unlike getMemcards, it
        /// applies no date test.
        /// </summary>
        private void    backupMemcardsOne(string inisFolder, string memcardPath)
        {
            string iniKeyString = "";
            string iniKeyString2 = "";
            if (Directory.Exists(inisFolder))
            {
                string[] fs = Directory.GetFiles(inisFolder, "*.ini");
                foreach (string fileName in fs)
                {
                    cIni iniFile = new cIni(fileName);
                    iniKeyString = iniFile.GetIniString(constIniMemoryCards, constIniSlot1_Filename, "").Replace(constSlashSlash, @"\");
                    iniKeyString2 = iniFile.GetIniString(constIniFolders, constIniMemoryCards, ".").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        backupMemcardsOneFolder(iniKeyString2 + @"\" + iniKeyString);
                    }
                    iniKeyString = iniFile.GetIniString(constIniMemoryCards, constIniSlot1_Path, "").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        backupMemcardsOneFolder(iniKeyString);
                    }
                    iniKeyString = iniFile.GetIniString(constIniConsole, constIniMemorycard1, "").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        backupMemcardsOneFolder(iniKeyString);
                    }
                }
            }
        }
        /// <summary>
        /// Collects card folders from the ini files under My Documents and the exe folder, then
        /// copies memcardPath into each folder in bkpFolder that still exists, overwriting a file
        /// of the same name. bkpFolder is not cleared here, so folders registered by earlier calls
        /// also receive the copy.
        /// </summary>
        private void	backupMemcards(string memcardPath)
        {
            backupMemcardsOne(constMyDocuments + constInisFolder, memcardPath);
            backupMemcardsOne(exeDirectory + constInisFolder, memcardPath);
            for (int i = 0; i < bkpFolder.Count; i++)
            {
                if (Directory.Exists(bkpFolder[i].ToString()))
                {
                    // The card keeps its file name in every backup folder.
                    File.Copy( memcardPath, bkpFolder[i].ToString() + @"\" + Path.GetFileName(memcardPath), true);
                }
            }
        }

        /// <summary>
        /// In every *.ini of inisFolder, each of the three memory-card keys that already has a
        /// value is pointed at the file name memcardPath, keeping the folder part of the old value.
        /// "cards\old.ps2" becomes "cards\new.ps2". A bare "old.ps2" has an empty folder part and
        /// becomes "new.ps2". Empty keys stay unset.
        /// </summary>
        private void    changeIniMemcardMain(string inisFolder, string memcardPath)
        {
            if (Directory.Exists(inisFolder))
            {
                string[] fs = Directory.GetFiles(inisFolder, "*.ini");
                foreach (string fileName in fs)
                {
                    string getFile;
                    cIni iniFile = new cIni(fileName);
                    //-- Slot1_Filename --
                    string iniKeyString = iniFile.GetIniString(constIniMemoryCards, constIniSlot1_Filename, "").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        //-- exist memorycard1 --
                        getFile = Path.GetDirectoryName(iniKeyString);
                        // GetDirectoryName returns an empty string for a value with no folder
                        // part, which picks the bare-name branch.
                        if (getFile.Length > 0)
                        {
                            iniFile.SetIniString(constIniMemoryCards, constIniSlot1_Filename, getFile + @"\" + memcardPath);
                        }
                        else
                        {
                            iniFile.SetIniString(constIniMemoryCards, constIniSlot1_Filename, memcardPath);
                        }
                    }
                    //-- Slot1_Path --
                    iniKeyString = iniFile.GetIniString(constIniMemoryCards, constIniSlot1_Path, "").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        //-- exist memorycard1 --
                        getFile = Path.GetDirectoryName(iniKeyString);
                        if (getFile.Length > 0)
                        {
                            iniFile.SetIniString(constIniMemoryCards, constIniSlot1_Path, getFile + @"\" + memcardPath);
                        }
                        else
                        {
                            iniFile.SetIniString(constIniMemoryCards, constIniSlot1_Path, memcardPath);
                        }
                    }
                    //-- Memorycard1 --
                    iniKeyString = iniFile.GetIniString(constIniConsole, constIniMemorycard1, "").Replace(constSlashSlash, @"\");
                    if (iniKeyString.Length > 0)
                    {
                        //-- exist memorycard1 --
                        getFile = Path.GetDirectoryName(iniKeyString);
                        if (getFile.Length > 0)
                        {
                            iniFile.SetIniString(constIniConsole, constIniMemorycard1, getFile + @"\" + memcardPath);
                        }
                        else
                        {
                            iniFile.SetIniString(constIniConsole, constIniMemorycard1, memcardPath);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Reduces memcardPath to its file name and applies it to the ini files in four folders:
        /// the exe's ini folder, the My Documents one and two under settingDirectory. Each ini
        /// keeps its own card folder.
        /// </summary>
        private void	changeIniMemcard(string memcardPath)
		{
			string getFile = Path.GetFileName(memcardPath);

            //-- Exe Folder --
            changeIniMemcardMain(exeDirectory + constInisFolder, getFile);
            //-- My Documents Folder --
            changeIniMemcardMain(constMyDocuments + constInisFolder, getFile);
            //-- Setting Folder --
            changeIniMemcardMain(settingDirectory + constM_inisFolder, getFile);
            changeIniMemcardMain(settingDirectory + constP_inisFolder, getFile);

		}

		/// <summary>
		/// Copies or moves every image in screenShotDirectory written at or after startDate into
		/// nowDirectory\ImageCatalogue as serial_NN plus ScreenShotExtension. Files are taken in
		/// the order of their time-prefixed sort. An image is re-encoded when its format differs,
		/// and with isScreenShotResize it is reshaped toward the configured size and aspect ratio.
		/// </summary>
		private void	screenShotSave(string screenShotDirectory, string serial, System.DateTime startDate, string nowDirectory)
		{
            System.Drawing.Imaging.ImageFormat imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg;
            // An extension not listed keeps the JPEG default for encoding, while the saved name
            // still ends in ScreenShotExtension.
            switch (CommonConfig.ScreenShotExtension)
            {
                case ".jpg": imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg; break;
                case ".jpeg": imgFormat = System.Drawing.Imaging.ImageFormat.Jpeg; break;
                case ".png": imgFormat = System.Drawing.Imaging.ImageFormat.Png; break;
                case ".bmp": imgFormat = System.Drawing.Imaging.ImageFormat.Bmp; break;
                case ".gif": imgFormat = System.Drawing.Imaging.ImageFormat.Gif; break;
            }
            //-- 存在確認 --
            if (Directory.Exists(screenShotDirectory))
            {
                string[] fs = Directory.GetFiles(screenShotDirectory);
                //-- ファイル有 --
                if (fs.Length > 0)
                {
                    int i = 0;
                    for (i = 0; i < fs.Length; i++)
                    {
                        // Files older than startDate, or without one of the five image extensions,
                        // become the constOrderLast marker. The rest get the time prefix. Unlike
                        // getSavestate, the test is <, so a file written exactly at startDate
                        // counts.
                        if (File.GetLastWriteTime(fs[i]) < startDate ||
                           (Path.GetExtension(fs[i]).ToLower() != ".jpg" &&
                            Path.GetExtension(fs[i]).ToLower() != ".jpeg" &&
                            Path.GetExtension(fs[i]).ToLower() != ".gif" &&
                            Path.GetExtension(fs[i]).ToLower() != ".bmp" &&
                            Path.GetExtension(fs[i]).ToLower() != ".png")
                           )
                        {
                            fs[i] = constOrderLast;
                        }
                        else
                        {
                            fs[i] = File.GetLastWriteTime(fs[i]).ToString(constSortYMDFormat) + fs[i];
                        }
                    }
                    // The markers land wherever their string value sorts, so the loop below checks
                    // every entry instead of stopping at the first marker.
                    Array.Sort(fs);
                    // If the first entry is the marker, no image qualifies and nothing is done.
                    if(fs[0] != constOrderLast) {
                        for (i = 0; i < fs.Length; i++)
                        {
                            if (fs[i] != constOrderLast)
                            {
                                //-- downfileName --
                                int ss = 1;
                                string fileName0;
                                // GDI+ takes the paths below as they are, so each "\" becomes the
                                // platform's separator ("\" on Windows, "/" under Mono).
                                fs[i] = fs[i].Substring(14).Replace('\\', Path.DirectorySeparatorChar);
                                // Finds the first free number from 01: with serial_01 and
                                // serial_02 present, the file becomes serial_03. D2 pads to two
                                // digits and grows to three past 99.
                                while (true)
                                {
                                    fileName0 = (nowDirectory + @"\ImageCatalogue\" + serial + "_" + ss.ToString("D2") + CommonConfig.ScreenShotExtension).Replace('\\', Path.DirectorySeparatorChar);
                                    if (!File.Exists(fileName0))
                                    {
                                        break;
                                    }
                                    ss++;
                                }
                                // Without resizing, a file that already has the target extension
                                // (case-sensitive match) is moved or copied unchanged. Any other
                                // file is decoded and saved in imgFormat.
                                if (CommonConfig.isScreenShotResize == false)
                                {
                                    //-- no resize, no filter --
                                    if (Path.GetExtension(fs[i]) == CommonConfig.ScreenShotExtension)
                                    {
                                        //-- copy file --
                                        if (CommonConfig.isScreenShotMove == true)
                                        {
                                            // File.Move refuses an existing target, but the
                                            // numbering loop has already picked a free name.
                                            File.Move(fs[i], fileName0);
                                        }
                                        else
                                        {
                                            File.Copy(fs[i], fileName0, true);
                                        }
                                    }
                                    else
                                    {
                                        bitmap1 = new Bitmap(fs[i]);
                                        bitmap1.Save(fileName0, imgFormat);
                                        bitmap1.Dispose();
                                        // The Dispose above releases the lock GDI+ keeps on a file
                                        // opened through new Bitmap(path). Without it, the delete
                                        // below would fail.
                                        if (CommonConfig.isScreenShotMove == true)
                                        {
                                            File.Delete(fs[i]);
                                        }
                                    }
                                }
                                else
                                {
                                    //-- resize --
                                    bitmap1 = new Bitmap(fs[i]);
                                    // SetResolution changes only the stored DPI, not the pixel
                                    // size tested below.
                                    bitmap1.SetResolution(96, 96);
                                    //-- filter start --
                                    //-- big file --
                                    if (bitmap1.Width >= CommonConfig.ScreenShotResizeWidth || bitmap1.Height >= CommonConfig.ScreenShotResizeHeight)
                                    {
                                        bitmap2 = new Bitmap(bitmap1, new Size(CommonConfig.ScreenShotResizeWidth, CommonConfig.ScreenShotResizeHeight));
                                        //-- save file --
                                        bitmap2.Save(fileName0, imgFormat);

                                        bitmap2.Dispose();
                                        bitmap1.Dispose();
                                        if (CommonConfig.isScreenShotMove == true)
                                        {
                                            File.Delete(fs[i]);
                                        }
                                    }
                                    //-- tall file filter --
                                    else if (bitmap1.Height * CommonConfig.ScreenShotResizeWidth > bitmap1.Width * CommonConfig.ScreenShotResizeHeight)
                                    {
                                        bitmap2 = new Bitmap(bitmap1, new Size(bitmap1.Width, bitmap1.Width * CommonConfig.ScreenShotResizeHeight / CommonConfig.ScreenShotResizeWidth));
                                        //-- save file --
                                        bitmap2.Save(fileName0, imgFormat);

                                        bitmap2.Dispose();
                                        bitmap1.Dispose();

                                        if (CommonConfig.isScreenShotMove == true)
                                        {
                                            File.Delete(fs[i]);
                                        }
                                    }
                                    //-- wide file filter --
                                    else if (bitmap1.Height * CommonConfig.ScreenShotResizeWidth < bitmap1.Width * CommonConfig.ScreenShotResizeHeight)
                                    {
                                        bitmap2 = new Bitmap(bitmap1, new Size(bitmap1.Height * CommonConfig.ScreenShotResizeWidth / CommonConfig.ScreenShotResizeHeight, bitmap1.Height));
                                        //-- save file --
                                        bitmap2.Save(fileName0, imgFormat);

                                        bitmap2.Dispose();
                                        bitmap1.Dispose();

                                        if (CommonConfig.isScreenShotMove == true)
                                        {
                                            File.Delete(fs[i]);
                                        }
                                    }
                                    //-- end filter --
                                    else
                                    {
                                        // Same aspect ratio and smaller than the target: handled
                                        // like the no-resize case.
                                        if (Path.GetExtension(fs[i]) == CommonConfig.ScreenShotExtension)
                                        {
                                            // Disposed before the move or copy so that GDI+ no
                                            // longer holds the source file open.
                                            bitmap1.Dispose();
                                            //-- copy file --
                                            if (CommonConfig.isScreenShotMove == true)
                                            {
                                                File.Move(fs[i], fileName0);
                                            }
                                            else
                                            {
                                                File.Copy(fs[i], fileName0, true);
                                            }
                                        }
                                        else
                                        {
                                            //-- save file --
                                            bitmap1.Save(fileName0, imgFormat);
                                            bitmap1.Dispose();
                                            if (CommonConfig.isScreenShotMove == true)
                                            {
                                                File.Delete(fs[i]);
                                            }
                                        }
                                    }
                                }
                            } //-- if fs[i] != constOrderLast --
                        }//-- for --
                    }
                }
            }
		}


        /// <summary>
        /// Shifts a numbered chain up by one so filename becomes free. The number is read as hex:
        /// from the extension before constStatesaveExtension ("0a" gives 10), otherwise from the
        /// extension itself ("00b" gives 11). A value that is not hex makes Convert.ToInt32 throw
        /// FormatException. The method recurses to the next number first, so the chain moves from
        /// the top down. With max 9 and files 00 to 09, file 09 stays, 08 replaces it, and so on
        /// until 00 moves to 01. A missing filename ends the chain.
        /// </summary>
        private void    renameSavestateFiles(string filename, int max)
        {
            // Caps the chain length. The x2 and x3 formats only set a minimum width, so numbers
            // past ff or fff make longer names.
            if (max > 999999) { max = 999999; }
            if (File.Exists(filename))
            {
                int i = 0;
                if (Path.GetExtension(filename) == constStatesaveExtension)
                {
                    i = Convert.ToInt32(Path.GetExtension(Path.GetFileNameWithoutExtension(filename)).Substring(1), 16);
                    if (i < max)
                    {
                        string newfilename = Path.GetDirectoryName(filename) + @"\" + Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(filename)) + "." + (i + 1).ToString("x2") + constStatesaveExtension;
                        renameSavestateFiles(newfilename, max);
                        File.Delete(newfilename);
                        File.Move(filename, newfilename);
                    }
                }
                else
                {
                    i = Convert.ToInt32(Path.GetExtension(filename).Substring(1), 16);
                    if (i < max)
                    {
                        string newfilename = Path.GetDirectoryName(filename) + @"\" + Path.GetFileNameWithoutExtension(filename) + "." + (i + 1).ToString("x3");
                        renameSavestateFiles(newfilename, max);
                        File.Delete(newfilename);
                        File.Move(filename, newfilename);
                    }
                }
            }
        }

		/// <summary>
		/// Frees filename by moving movefile elsewhere. It walks up the numbers while names exist
		/// and are below max. At the first missing name, or at index max, it deletes whatever is
		/// there and moves movefile onto it. With game.03 and game.04 present and game.05 free, a
		/// call with game.03 for both arguments moves game.03 to game.05, and game.04 stays.
		/// </summary>
		private void	moveSavestateFiles(string filename, int max, string movefile)
		{
            if (File.Exists(filename))
            {
                int i = 0;
                if (Path.GetExtension(filename) == constStatesaveExtension)
                {
                    i = Convert.ToInt32(Path.GetExtension(Path.GetFileNameWithoutExtension(filename)).Substring(1), 16);
                    if (i < max)
                    {
                        string newfilename = Path.GetDirectoryName(filename) + @"\" + Path.GetFileNameWithoutExtension(Path.GetFileNameWithoutExtension(filename)) + "." + (i + 1).ToString("x2") + constStatesaveExtension;
                        moveSavestateFiles(newfilename, max, movefile);
                    }
                    else
                    {
                        // At index max the walk stops and the file there is replaced by movefile.
                        if (filename != movefile)
                        {
                            File.Delete(filename);
                            File.Move(movefile, filename);
                        }
                    }
                }
                else
                {
                    i = Convert.ToInt32(Path.GetExtension(filename).Substring(1), 16);
                    if (i < max)
                    {
                        string newfilename = Path.GetDirectoryName(filename) + @"\" + Path.GetFileNameWithoutExtension(filename) + "." + (i + 1).ToString("x3");
                        moveSavestateFiles(newfilename, max, movefile);
                    }
                    else
                    {
                        if (filename != movefile)
                        {
                            File.Delete(filename);
                            File.Move(movefile, filename);
                        }
                    }
                }
            }
            else
            {
                // A free name ends the walk. When that name is movefile itself, on the first call,
                // nothing has to be moved.
                if (filename != movefile)
                {
                    File.Delete(filename);
                    File.Move(movefile, filename);
                }
            }
		}



        /// <summary>
        /// Calls startPCSX2 with the flags false and true, then gives focus back to the View1 list.
        /// </summary>
        private void btUpdateStart_Click(object sender, EventArgs e)
        {
            startPCSX2(false, true);
            View1.Focus();
        }
        
        /// <summary>
        /// Exports the HKCU\Software\PS2Eplugin key to PS2Eplugin.reg in exportFolder by running
        /// reg.exe with no window, after removing any previous export file.
        /// </summary>
        private void regExport(string exportFolder)
        {
            //-- ファイル有チェック --
            if (File.Exists(exportFolder + constPS2EpluginReg))
            {
                File.Delete(exportFolder + constPS2EpluginReg);
            }
            // reg export asks before replacing an existing file, and with CreateNoWindow there is
            // no console to answer it, which is why an old export is cleared first.
            ProcessStartInfo psi = new ProcessStartInfo("Reg", "export HKCU\\Software\\PS2Eplugin \"" + exportFolder + @"\PS2Eplugin.reg" + "\"");
            psi.CreateNoWindow = true;
            psi.UseShellExecute = false;
            Process proc = Process.Start(psi);
            // WaitForExit(10000) waits at most ten seconds and does not stop reg.exe. A slower
            // export keeps running after this method returns.
            proc.WaitForExit(10000);
        }

        /// <summary>
        /// Merges PS2Eplugin.reg from importFolder into the registry with reg import, only when the
        /// file exists, waiting at most ten seconds.
        /// </summary>
        private void regImport(string importFolder)
        {
            //-- ファイル有チェック --
            if (File.Exists(importFolder + constPS2EpluginReg))
            {
                ProcessStartInfo psi = new ProcessStartInfo("Reg", "import \"" + importFolder + @"\PS2Eplugin.reg" + "\"");
                psi.CreateNoWindow = true;
                psi.UseShellExecute = false;
                Process proc = Process.Start(psi);
                proc.WaitForExit(10000);
            }
        }

        /// <summary>
        /// Copies every top-level file of srcFolder into destFolder, overwriting same-named files.
        /// A missing destFolder is created only when isCreateDestFolder is set; otherwise nothing
        /// is copied. The source listing is taken before any clearing.
        /// </summary>
        private void copyIniFiles(string srcFolder, string destFolder, bool isCreateDestFolder, bool isDestFolderClear)
        {
            String copyFile = "";
            //-- 存在確認 --
            if (Directory.Exists(srcFolder))
            {
                string[] fs = Directory.GetFiles(srcFolder);
                //-- 存在確認 --
                if (!Directory.Exists(destFolder))
                {
                    //-- ini Folder Create --
                    if (isCreateDestFolder == true)
                    {
                        Directory.CreateDirectory(destFolder);
                    }
                }
                //-- 存在確認 --
                if (Directory.Exists(destFolder))
                {
                    //-- m_ini Folder Clear --
                    if (isDestFolderClear == true)
                    {
                        // isDestFolderClear deletes only files, so subfolders of destFolder stay.
                        string[] fs_m = Directory.GetFiles(destFolder);
                        foreach (string file in fs_m)
                        {
                            File.Delete(file);
                        }
                    }
                    for (int i = 0; i < fs.Length; i++)
                    {
                        copyFile = destFolder + @"\" + Path.GetFileName(fs[i]);
                        File.Copy(fs[i], copyFile, true);
                    }
                }

            }
        }

        /// <summary>
        /// Opens Explorer on the selected profile's folder under nowDirectory, and only when
        /// exactly one item is selected.
        /// </summary>
        private void btOpenExplorer_Click(object sender, EventArgs e)
        {
            if (View1.SelectedItems.Count == 1)
            {
                ListViewItem listItem = View1.SelectedItems[0];
                // The first subitem's Tag holds the index into listSettingDir.
                int ltag = int.Parse(listItem.SubItems[0].Tag.ToString());
                System.Diagnostics.Process.Start("Explorer.exe", nowDirectory + @"\" + listSettingDir[ltag]);
            }
        }

        /// <summary>
        /// The folder button passes true to CreateProfileWithISO; the file button below passes
        /// false.
        /// </summary>
        private void btCreateProfilesFromIsoFolder_Click(object sender, EventArgs e)
        {
            CreateProfileWithISO(true);
        }

        /// <summary>
        /// Same as the folder button but passes false.
        /// </summary>
        private void btCreateProfilesFromIsoFile_Click(object sender, EventArgs e)
        {
            CreateProfileWithISO(false);
        }

        /// <summary>
        /// Hands off to CreateExefile.
        /// </summary>
        private void btCreateExefile_Click(object sender, EventArgs e)
        {
            CreateExefile();
        }


	}
}
