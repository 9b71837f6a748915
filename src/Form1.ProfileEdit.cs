/*
 * Lets the user create or edit an emulator profile through a Form3 dialog and writes the result
 * back with setProfile. It also keeps one backup copy per memory card file so the files can be
 * copied back later. Both click handlers build the same sorted, tab-separated list of distinct
 * memory card groups from the first ProfileNo profiles before showing the dialog. A new profile
 * takes ProfileNo as its number and ProfileNo is incremented only afterwards. The parallel lists
 * backupMemcardsFilesSrc and backupMemcardsFilesDest are filled by memcardBackup, read by
 * memcardRestore and emptied by memcardsClear.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Management;


namespace PS2Lunch
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region profile
		private void btNewProfile_Click(object sender, System.EventArgs e)
		{
      ArrayList temp = new ArrayList();

      using (Form3 frm = new Form3())
      {
        frm.PCSX2Path = "";
        frm.Title = "";
        frm.Memo1 = "";
        frm.Memo2 = "";
        frm.Memo3 = "";
        frm.Serial = "";
        frm.Genre = "";
        frm.SearchComboBoxNo = searchComboBoxNo;
        frm.MemorycardAutoExport = "0";
        frm.ChangeResolution = false;
        frm.ResWidth = 0;
        frm.ResHeight = 0;
        frm.ResFrequency = 0;
        frm.ResBitsPerPel = 0;


        temp.Clear();
        // The empty group is seeded first so it is always offered, and because "" sorts before any
        // other string it stays first after Array.Sort; groups "B", "", "A", "B" give buf
        // "\tA\tB\t".
        temp.Add("");
        for (int i = 0; i < ProfileNo; i++)
        {
          int j;
          // A linear search keeps only the first occurrence of each group; j reaching temp.Count
          // means no match was found.
          for (j = 0; j < temp.Count; j++)
          {
            if (temp[j].ToString() == listMemcardGroup[i])
            {
              break;
            }
          }
          if (j >= temp.Count)
          {
            temp.Add(listMemcardGroup[i]);
          }
        }

        string[] temp2 = new string[temp.Count];
        for (int i = 0; i < temp.Count; i++)
        {
          temp2[i] = temp[i].ToString();
        }
        Array.Sort(temp2);
        string buf = "";
        for (int i = 0; i < temp2.Length; i++)
        {
          // Every entry, including the last, is followed by a tab.
          buf += temp2[i] + "\t";
        }

        frm.MemcardGroupList = buf;

        frm.MemcardGroup = "";

        frm.ShowDialog();
        if (frm.OK)
        {
          searchComboBoxNo = frm.SearchComboBoxNo;
          // A new profile is stored under the current ProfileNo with true, while the edit handler
          // passes the existing number with false.
          setProfile(
            frm.Title,
            frm.PCSX2Path,
            frm.Memo1,
            frm.Memo2,
            frm.Memo3,
            frm.Genre,
            frm.Serial,
            "",
            "",
            frm.MemcardGroup,
            selectedTree,
            ProfileNo,
            true,
            frm.MemorycardAutoExport,
            frm.ChangeResolution,
            frm.ResWidth,
            frm.ResHeight,
            frm.ResFrequency,
            frm.ResBitsPerPel);

          //新しいプロファイルを選択
          for (int i = 0; i < View1.Items.Count; i++)
          {
            ListViewItem LVI = View1.Items[i];
            // Rows are matched by the profile number kept as a string in the first subitem's Tag,
            // not by row position.
            if (LVI.SubItems[0].Tag.ToString() == ProfileNo.ToString())
            {
              // Deselecting an item removes it from SelectedItems, so index 0 is cleared
              // repeatedly until none remain.
              while (View1.SelectedItems.Count > 0)
              {
                View1.SelectedItems[0].Selected = false;
              }

              LVI.Focused = true;
              LVI.Selected = true;
              
              break;
            }
          }
          
          // The increment comes after the row search because that search compares against the
          // number just used for the new profile.
          ProfileNo++;
          timer1.Enabled = true;
        }
      }
      View1.Focus();
		}
		private void btChangeProfile_Click(object sender, System.EventArgs e)
		{
      ArrayList temp = new ArrayList();
			if (View1.SelectedItems.Count == 1)
			{
				int index = View1.SelectedItems[0].Index;
        using (Form3 frm = new Form3())
        {
          ListViewItem LVI = View1.Items[index];
          // The profile number comes from the row's Tag and can differ from the row index used to
          // find the row.
          int profileNo = int.Parse(LVI.SubItems[0].Tag.ToString());
          frm.Title = listTitle[profileNo];
          // A stored constDefault path is shown to the user as an empty path.
          if (listPCSX2Path[profileNo] == constDefault)
          {
            frm.PCSX2Path = "";
          }
          else
          {
            frm.PCSX2Path = listPCSX2Path[profileNo];
          }
          frm.Memo1 = listMemo1[profileNo];
          frm.Memo2 = listMemo2[profileNo];
          frm.Memo3 = listMemo3[profileNo];
          frm.Serial = listSerial[profileNo];
          frm.Genre = listGenre[profileNo];
          frm.MemorycardAutoExport = listMemorycardAutoExport[profileNo];
          try
          {
            // Any exception while reading a resolution setting, such as an index past the end of a
            // shorter list, falls back to false or 0; the same applies to the four values below.
            frm.ChangeResolution = listChangeResolution[profileNo];
          }
          catch
          {
            frm.ChangeResolution = false;
          }
          try
          {
            frm.ResWidth = listResWidth[profileNo];
          }
          catch
          {
            frm.ResWidth = 0;
          }
          try
          {
            frm.ResHeight = listResHeight[profileNo];
          }
          catch
          {
            frm.ResHeight = 0;
          }
          try
          {
            frm.ResFrequency = listResFrequency[profileNo];
          }
          catch
          {
            frm.ResFrequency = 0;
          }
          try
          {
            frm.ResBitsPerPel = listResBitsPerPel[profileNo];
          }
          catch
          {
            frm.ResBitsPerPel = 0;
          }

          temp.Clear();
          temp.Add("");
          for (int i = 0; i < ProfileNo; i++)
          {
            int j;
            for (j = 0; j < temp.Count; j++)
            {
              if (temp[j].ToString() == listMemcardGroup[i])
              {
                break;
              }
            }
            if (j >= temp.Count)
            {
              temp.Add(listMemcardGroup[i]);
            }
          }

          string[] temp2 = new string[temp.Count];
          for (int i = 0; i < temp.Count; i++)
          {
              temp2[i] = temp[i].ToString();
          }
          Array.Sort(temp2);
          string buf = "";
          for (int i = 0; i < temp2.Length; i++)
          {
              buf += temp2[i] + "\t";
          }

          frm.MemcardGroupList = buf;
          frm.MemcardGroup = listMemcardGroup[profileNo];
          frm.ShowDialog();
          if (frm.OK)
          {
            
            setProfile(
              frm.Title,
              frm.PCSX2Path,
              frm.Memo1,
              frm.Memo2,
              frm.Memo3,
              frm.Genre,
              frm.Serial,
              "",
              "",
              frm.MemcardGroup,
              "",
              profileNo,
              false,
              frm.MemorycardAutoExport,
              frm.ChangeResolution,
              frm.ResWidth,
              frm.ResHeight,
              frm.ResFrequency,
              frm.ResBitsPerPel);
            // Image files are looked up again only when the edited profile has a serial.
            if (frm.Serial.Length > 0)
            {
              getImageFiles(frm.Serial, profileNo);
              timer1.Enabled = true;
            }
          }
        }
			}
      View1.Focus();
		}

		#endregion profile

    #region memcard
    /// <summary>
    /// Once these lists are emptied, memcardRestore copies nothing until memcardBackup records new
    /// files.
    /// </summary>
    private void memcardsClear()
    {
      backupMemcardsFilesSrc.Clear();
      backupMemcardsFilesDest.Clear();
      bkpFolder.Clear();
    }

    /// <summary>
    /// Each source path is backed up only once, so repeated calls keep the copy taken first; an
    /// empty or nonexistent path is ignored.
    /// </summary>
    private void memcardBackup(string filename)
    {
      if (filename.Length > 0)
      {
        if (File.Exists(filename))
        {
          int i = 0;
          for(; i < backupMemcardsFilesSrc.Count; i++)
          {
            if (filename == (string)backupMemcardsFilesSrc[i])
            {
              break;
            }
          }
          // When no match is found, i equals Count, so the new entry's index is i; for example,
          // the third distinct file becomes bkpmemcard2.ps2 at index 2 in both lists.
          if (i >= backupMemcardsFilesSrc.Count)
          {
            backupMemcardsFilesSrc.Add(filename);
            if (!Directory.Exists(nowDirectory + constbkpFolder))
            {
              Directory.CreateDirectory(nowDirectory + constbkpFolder);
              //NTFS 圧縮かける
              try
              {
                // A WMI object path needs its backslashes doubled; failures of the Compress call
                // are ignored, so the folder may remain uncompressed.
                string WMIPath = "Win32_Directory.Name='" + (nowDirectory + "\\bkp").Replace("\\", "\\\\") + "'";
                ManagementObject mo = new ManagementObject(WMIPath);
                mo.InvokeMethod("Compress", null, null);
              }
              catch{}
              
            }

            backupMemcardsFilesDest.Add(nowDirectory + "\\bkp" + "\\bkpmemcard" + i.ToString() + ".ps2");

                // The copy overwrites any backup file left from earlier with the same index.
                File.Copy((string)backupMemcardsFilesSrc[i], (string)backupMemcardsFilesDest[i], true);
          }

        }
      }

    }

    private void memcardRestore()
    {
      for (int i = 0; i < backupMemcardsFilesSrc.Count; i++)
      {
        // Each backup is copied back over its source by matching index, overwriting the current
        // file.
        File.Copy((string)backupMemcardsFilesDest[i], (string)backupMemcardsFilesSrc[i],true);
      }
    }

    #endregion memcard
  }
}
