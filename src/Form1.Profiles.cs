/*
 * Loads, saves and shows game profiles, which are kept in parallel lists indexed by profile
 * number, and builds the genre tree from each profile's tree path. ReadProfiles first reads the
 * tab-separated fast index and then any Setting subfolder not loaded yet. Every profile goes
 * through setProfile, which fills or updates the lists, adds a list item, finds a catalogue image
 * path and, once the initial read is over, writes the profile's INI file. timer1_Tick later loads
 * pending images one per tick, visible items first. WriteProfilesFast saves the index that the
 * next start reads, and btDefaultProfile_Click creates the Default profile and copies INI files
 * into its folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Management;


namespace PS2Lunch
{
	/// <summary>
	/// PS2LunchのMainForm
	/// </summary>
	public partial class Form1 : Form
	{
		///*********************************************************************
		///
		///			プロファイル毎に設定保存
		///
		///*********************************************************************
		/// <summary>
		/// プロファイル毎にSettingのサブフォルダに設定ファイルを作る
		/// </summary>
		/// <param name="vProfileNo">プロファイルNo</param>
		private void WriteSubSettingINI( int vProfileNo )
		{
			// The settings file lives at nowDirectory\<setting folder><constSettingIni>;
			// listSettingDir must already hold the folder for vProfileNo.
			cIni ini = new cIni( nowDirectory + "\\" + listSettingDir[vProfileNo] + constSettingIni );
			// Each key has an old name and a current name; ReadProfiles reads the old-named key
			// only as the fallback default for the current one.
			ini.SetIniString( "Setting", constIniTitleOld, null );
			ini.SetIniString( "Setting", constIniTitle, listTitle[vProfileNo] );
			// setProfile turns an empty PCSX2 path into constDefault, so that marker is saved back
			// as an empty string here.
			if ( listPCSX2Path[vProfileNo] == constDefault ) {
				ini.SetIniString( "Setting", constIniPcsx2PathOld, null );
				ini.SetIniString( "Setting", constIniPcsx2Path, "" );
			} else {
				ini.SetIniString( "Setting", constIniPcsx2PathOld, null );
				ini.SetIniString( "Setting", constIniPcsx2Path, listPCSX2Path[vProfileNo] );
			}
			ini.SetIniString( "Setting", constIniMemo1Old, null );
			ini.SetIniString( "Setting", constIniMemo1, listMemo1[vProfileNo] );
			ini.SetIniString( "Setting", constIniMemo2Old, null );
			ini.SetIniString( "Setting", constIniMemo2, listMemo2[vProfileNo] );
			ini.SetIniString( "Setting", constIniMemo3Old, null );
			ini.SetIniString( "Setting", constIniMemo3, listMemo3[vProfileNo] );
			ini.SetIniString( "Setting", constIniGenre, listGenre[vProfileNo] );
			ini.SetIniString( "Setting", constIniSerialOld, null );
			ini.SetIniString( "Setting", constIniSerial, listSerial[vProfileNo] );
			ini.SetIniString( "Setting", constIniLastStartOld, null );
			ini.SetIniString( "Setting", constIniLastStart, listLastStart[vProfileNo] );
			ini.SetIniString( "Setting", constIniMemcardGroup, listMemcardGroup[vProfileNo] );
			ini.SetIniString( "Setting", constIniTree, listTree[vProfileNo] );
			ini.SetIniString( "Setting", constIniMemorycardAutoExport, listMemorycardAutoExport[vProfileNo] );
			// If reading the flag throws, for example because the list has no entry for this
			// index, the key is written as "0".
			try {
				if ( listChangeResolution[vProfileNo] ) {
					ini.SetIniString( "Setting", constIniChangeResolution, "1" );
				} else {
					ini.SetIniString( "Setting", constIniChangeResolution, "0" );
				}
			} catch {
				ini.SetIniString( "Setting", constIniChangeResolution, "0" );
			}
			ini.SetIniString( "Setting", constIniResWidth, listResWidth[vProfileNo].ToString() );
			ini.SetIniString( "Setting", constIniResHeight, listResHeight[vProfileNo].ToString() );
			ini.SetIniString( "Setting", constIniResFrequency, listResFrequency[vProfileNo].ToString() );
			ini.SetIniString( "Setting", constIniResBitsPerPel, listResBitsPerPel[vProfileNo].ToString() );
			// Close is called only after every key has been set.
			ini.Close();
		}

		/// <summary>
		/// treeを作ってNodesAllを更新
		/// </summary>
		/// <param name="src">treePath</param>
		private void treeMake( string src )
		{
			// src holds one or more tree paths, each starting with three backslashes, which is the
			// form setProfile writes into listTree; the loop takes one path per pass until no such
			// prefix is left.
			string nodeOne = "";
			bool isNodes = false;
			while ( src.IndexOf( "\\\\\\" ) != -1 ) {
				string nodePathFull = getFirstNodePath( src );
				// The path just taken is cut from the front of src, so the next pass sees the next
				// path.
				src = src.Substring( nodePathFull.Length );
				isNodes = false;
				int j = 0;
				for ( ; j < NodesAll.Count; j++ ) {
					// Substring(3) drops the three-backslash prefix before comparing with the
					// known paths in NodesAll; a path already there adds no nodes.
					if ( NodesAll[j] == nodePathFull.Substring( 3 ) ) {
						isNodes = true;
						break;
					}
				}
				if ( !isNodes ) {
					string nodePath = "";
					TreeNode tn = null;
					// Each name from getNodeChild is one level deeper; nodePath collects the names
					// walked so far, joined with "\", so nodePath + name can be compared with a
					// child's FullPath.
					while ( ( nodeOne = getNodeChild( nodePathFull, nodePath ) ) != "" ) {
						if ( tn == null ) {
							// The first name is looked up among the root nodes; later names are
							// looked up among the children of tn.
							for ( j = 0; j < TView1.Nodes.Count; j++ ) {
								if ( TView1.Nodes[j].FullPath == nodeOne ) {
									tn = TView1.Nodes[j];
									break;
								}
							}
							// When no node matched, the loop ends with j equal to Count, so after
							// Add the new node sits at index j.
							if ( j >= TView1.Nodes.Count ) {
								TView1.Nodes.Add( nodeOne );
								tn = TView1.Nodes[j];
								// A recreated node whose path equals the saved selectedTree
								// becomes the selected node again.
								if ( tn.FullPath == selectedTree ) {
									TView1.SelectedNode = tn;
								}
							}
							nodePath = nodeOne + "\\";
						} else {
							for ( j = 0; j < tn.Nodes.Count; j++ ) {
								if ( tn.Nodes[j].FullPath == nodePath + nodeOne ) {
									tn = tn.Nodes[j];
									break;
								}
							}
							// As with the root level, j equals the old child count, which is the
							// index of the child just added.
							if ( j >= tn.Nodes.Count ) {
								tn.Nodes.Add( nodeOne );
								tn = tn.Nodes[j];
								if ( tn.FullPath == selectedTree ) {
									TView1.SelectedNode = tn;
								}
							}
							nodePath = nodePath + nodeOne + "\\";
						}
					}
					// nodesAllMake is called only when this path was not already in NodesAll.
					nodesAllMake();
				}
			}
		}
		/// <summary>
		/// Reads the fast index written by WriteProfilesFast and adds its profiles starting at
		/// ProfileNo. It returns true only when the file exists and is read without an exception.
		/// Any exception, such as int.Parse failing on a resolution field, stops the read and
		/// returns false, but profiles already added stay in place.
		/// </summary>
		private bool ReadProfilesFast( Form5 form5 )
		{
			if ( File.Exists( nowDirectory + constFastIndex ) ) {
				try {
					using ( StreamReader sr = new StreamReader( nowDirectory + constFastIndex, System.Text.Encoding.Default ) ) {
						string line;
						while ( ( line = sr.ReadLine() ) != null ) {
							// Counts tabs by the length lost when they are removed; for example,
							// "a\tb\t" has length 4 and "ab" has length 2, which gives 2 tabs. A
							// line needs all 17 tab-terminated fields, and shorter lines are
							// skipped.
							if ( line.Length - line.Replace( "\t", "" ).Length >= 17 ) {
								int n = 0;
								int m = line.IndexOf( "\t", n );
								string title = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string pcsx2 = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string memo1 = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string memo2 = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string memo3 = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string genre = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string serial = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string lastStart = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string treeChild = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string settingDt = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string memcardGrp = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string memcardAutoEx = line.Substring( n, m - n );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								string strCr = line.Substring( n, m - n );
								// Only the exact text "1" turns on the resolution change.
								bool chk = strCr == "1";
								n = m + 1;
								m = line.IndexOf( "\t", n );
								int resW = int.Parse( line.Substring( n, m - n ) );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								int resH = int.Parse( line.Substring( n, m - n ) );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								int resF = int.Parse( line.Substring( n, m - n ) );
								n = m + 1;
								m = line.IndexOf( "\t", n );
								int resB = int.Parse( line.Substring( n, m - n ) );
								// A profile is kept only while its INI file still exists in its
								// setting folder.
								if ( File.Exists( nowDirectory + "\\" + settingDt + constSettingIni ) ) {
									// The progress label changes on every 20th profile, which
									// limits the number of repaints.
									if ( !RunWithArgument && ( ProfileNo % 20 == 0 ) ) {
										form5.labelINI = title;
										form5.Refresh();
									}
									// && binds tighter than ||, so without an argument every
									// profile is loaded; with one, only a profile whose serial,
									// folder, "Setting\" plus folder, or title equals RunGameName
									// is loaded.
									if ( RunWithArgument && ( serial == RunGameName || settingDt == RunGameName || settingDt == "Setting\\" + RunGameName || title == RunGameName ) || !RunWithArgument ) {
										// ProfileNo is the next free index, so setProfile appends,
										// and isInitialProfileRead is still set, so no INI file is
										// written.
										setProfile( title, pcsx2, memo1, memo2, memo3, genre, serial, lastStart, settingDt, memcardGrp, treeChild, ProfileNo, false, memcardAutoEx, chk, resW, resH, resF, resB );
										treeMake( treeChild );
										ProfileNo++;
									}
								}
							}
						}
						sr.Close();
						sr.Dispose();
						return true;
					}
				} catch {
					return false;
				}
			}
			return false;
		}
		/// <summary>
		/// Rewrites the whole fast index with one line per profile whose listDelFG is "0"; deleted
		/// profiles are left out and so disappear on the next read.
		/// </summary>
		private void WriteProfilesFast()
		{
			using ( StreamWriter sw = new StreamWriter( nowDirectory + constFastIndex, false, System.Text.Encoding.Default ) ) {
				for ( int idx = 0; idx < ProfileNo; idx++ ) {
					if ( listDelFG[idx] == "0" ) {
						// The field order matches the order ReadProfilesFast reads. Each field,
						// the last included, ends with a tab because the reader finds every
						// field's end with IndexOf, which gives the 17 tabs it requires.
						sw.WriteLine(
								listTitle[idx] + "\t" +
								listPCSX2Path[idx] + "\t" +
								listMemo1[idx] + "\t" +
								listMemo2[idx] + "\t" +
								listMemo3[idx] + "\t" +
								listGenre[idx] + "\t" +
								listSerial[idx] + "\t" +
								listLastStart[idx] + "\t" +
								listTree[idx] + "\t" +
								listSettingDir[idx] + "\t" +
								listMemcardGroup[idx] + "\t" +
								listMemorycardAutoExport[idx] + "\t" +
								(listChangeResolution[idx] ? "1" : "0") + "\t" +
								listResWidth[idx].ToString() + "\t" +
								listResHeight[idx].ToString() + "\t" +
								listResFrequency[idx].ToString() + "\t" +
								listResBitsPerPel[idx].ToString() + "\t" );
					}
				}
			}
		}

		/// <summary>
		/// イメージカタログの読み足し
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="idx"></param>
		private void delayReadImg( string filename, int idx )
		{
			// Scales the image so its longer side is constLargeImageSize, centres it on a square
			// canvas of that size and stores it in imageListLarge at idx.
			bitmap1 = new System.Drawing.Bitmap( filename.Replace( '\\', Path.DirectorySeparatorChar ) );
			bitmap1.SetResolution( 96f, 96f );
			Size sz = bitmap1.Size;
			// Landscape case; for example, a 200x100 image with size 96 becomes 96x48 and is drawn
			// at y = (96 - 48) / 2 = 24.
			if ( sz.Width > bitmap1.Size.Height ) {
				bitmap2 = new System.Drawing.Bitmap( bitmap1, new Size( constLargeImageSize, bitmap1.Size.Height * constLargeImageSize / bitmap1.Width ) );
				bitmap3 = new System.Drawing.Bitmap( constLargeImageSize, constLargeImageSize );
				using ( Graphics g = Graphics.FromImage( bitmap3 ) ) {
					g.DrawImage( bitmap2,
							0,
							( bitmap2.Width - bitmap2.Height ) / 2,
							bitmap2.Width,
							bitmap2.Height );
					g.Dispose();
					// An index past the end is appended at Count; timer1_Tick sets a new slot to
					// Count just before calling this method, so both give the same index.
					if ( imageListLarge.Images.Count <= idx ) {
						// A copy is stored because bitmap3 is disposed right after.
						imageListLarge.Images.Add( new System.Drawing.Bitmap( bitmap3 ) );
					} else {
						imageListLarge.Images[idx] = new System.Drawing.Bitmap( bitmap3 );
					}
					bitmap3.Dispose();
					bitmap2.Dispose();
				}
			} else {
				// Portrait and square images get a height of constLargeImageSize and are centred
				// horizontally.
				bitmap2 = new System.Drawing.Bitmap( bitmap1, new Size( bitmap1.Size.Width * constLargeImageSize / bitmap1.Height, constLargeImageSize ) );
				bitmap3 = new System.Drawing.Bitmap( constLargeImageSize, constLargeImageSize );
				using ( Graphics g = Graphics.FromImage( bitmap3 ) ) {
					g.DrawImage( bitmap2,
							( bitmap2.Height - bitmap2.Width ) / 2,
							0,
							bitmap2.Width,
							bitmap2.Height );
					g.Dispose();
					if ( imageListLarge.Images.Count <= idx ) {
						imageListLarge.Images.Add( new System.Drawing.Bitmap( bitmap3 ) );
					} else {
						imageListLarge.Images[idx] = new System.Drawing.Bitmap( bitmap3 );
					}
					bitmap3.Dispose();
					bitmap2.Dispose();
				}
			}
			bitmap1.Dispose();
		}
		/// <summary>
		/// Loads at most one pending image per tick, meaning a listReadImage entry that holds a
		/// path and not "0" or "1". The timer is turned back on only after an image was loaded, so
		/// it stops once none are left. The visible items in Tile or LargeIcon view come first,
		/// then all list items in order, and then profiles that have no list item.
		/// </summary>
		private void timer1_Tick( object sender, EventArgs e )
		{
			timer1.Enabled = false;

			// 表示対象順にします。
			int j = 0;
			// j and k bound the visible items and default to the whole list when probing finds
			// nothing.
			int k = View1.Items.Count - 1;
			// GetItemAt takes the list's client coordinates.
			int x = 0;
			int y = 0;
			if ( View1.View == System.Windows.Forms.View.Tile || View1.View == System.Windows.Forms.View.LargeIcon ) {
				// The top-left point may fall in the gap around the first icon, so the probe moves
				// in by half an icon.
				if ( View1.GetItemAt( x, y ) == null ) {
					x += View1.LargeImageList.ImageSize.Width / 2;
					y += View1.LargeImageList.ImageSize.Height / 2;
				}
				if ( View1.GetItemAt( x, y ) != null ) {
					j = View1.GetItemAt( x, y ).Index;
				}
				// Starting from the bottom-right, the probe steps left half an icon width at a
				// time. If a row has no item, it moves up an eighth of an icon height and tries
				// again, down to about two icon heights plus 5 above the bottom; for example, with
				// 96-pixel icons and a height of 600, y runs from 599 while above 403, in steps of
				// 12.
				x = View1.ClientSize.Width - 1;
				y = View1.ClientSize.Height - 1;
				while ( y > View1.ClientSize.Height - View1.LargeImageList.ImageSize.Height * 2 - 5 ) {
					while ( x >= 0 && View1.GetItemAt( x, y ) == null ) {
						x -= View1.LargeImageList.ImageSize.Width / 2;
					}
					if ( View1.GetItemAt( x, y ) != null ) {
						break;
					}
					y -= View1.LargeImageList.ImageSize.Height / 8;
					x = View1.ClientSize.Width - 1;
				}
				if ( View1.GetItemAt( x, y ) != null ) {
					k = View1.GetItemAt( x, y ).Index;
				}
				for ( int i = j; i <= k; i++ ) {
					// The tag holds the profile number as text, as set in setView.
					int iProf = int.Parse( View1.Items[i].SubItems[0].Tag.ToString() );
					if ( listReadImage[iProf] != "0" && listReadImage[iProf] != "1" ) {
						// Slot 0 holds the noImage placeholder added in ReadProfiles, so 0 means
						// no slot yet, and a new slot is taken at the end of the image list.
						if ( listImageListIdx[iProf] == 0 ) {
							listImageListIdx[iProf] = imageListLarge.Images.Count;
							View1.Items[i].ImageIndex = imageListLarge.Images.Count;
						}
						delayReadImg( listReadImage[iProf], listImageListIdx[iProf] );
						// "1" marks the image as loaded so later ticks skip it.
						listReadImage[iProf] = "1";
						// 表示中のアイテムを部分refreshし、新しくスキャンされたアイテムを全部refresh
						refreshCnt++;
						// Here the list is repainted once refreshCnt reaches 16 images.
						if ( ( i > k && refreshCnt > 0 ) || refreshCnt > 15 ) {
							View1.Refresh();
							refreshCnt = 0;
						}
						timer1.Enabled = true;
						return;
					}
				}
				// When the visible range has no pending images left, anything loaded but not yet
				// shown is painted.
				if ( refreshCnt > 0 ) {
					View1.Refresh();
					refreshCnt = 0;
				}
			}
			// Second pass over every list item in order, for items outside the visible range or
			// views other than Tile and LargeIcon.
			for ( int i = 0; i < View1.Items.Count; i++ ) {
				int iProf = int.Parse( View1.Items[i].SubItems[0].Tag.ToString() );
				if ( listReadImage[iProf] != "0" && listReadImage[iProf] != "1" ) {
					if ( listImageListIdx[iProf] == 0 ) {
						listImageListIdx[iProf] = imageListLarge.Images.Count;
						View1.Items[i].ImageIndex = imageListLarge.Images.Count;
					}
					delayReadImg( listReadImage[iProf], listImageListIdx[iProf] );
					listReadImage[iProf] = "1";
					// 表示中のアイテムを部分refreshし、新しくスキャンされたアイテムを全部refresh
					if ( View1.View == System.Windows.Forms.View.Tile || View1.View == System.Windows.Forms.View.LargeIcon ) {
						if ( View1.GetItemAt( x, y ) == null ) {
							x += View1.LargeImageList.ImageSize.Width / 2;
							y += View1.LargeImageList.ImageSize.Height / 2;
						}
						if ( View1.GetItemAt( x, y ) != null ) {
							j = View1.GetItemAt( x, y ).Index;
						}
						x = View1.ClientSize.Width - 1;
						y = View1.ClientSize.Height - 1;
						while ( y > View1.ClientSize.Height - View1.LargeImageList.ImageSize.Height * 2 - 5 ) {
							while ( x >= 0 && View1.GetItemAt( x, y ) == null ) {
								x -= View1.LargeImageList.ImageSize.Width / 2;
							}
							if ( View1.GetItemAt( x, y ) != null ) {
								break;
							}
							y -= View1.LargeImageList.ImageSize.Height / 8;
							x = View1.ClientSize.Width - 1;
						}
						if ( View1.GetItemAt( x, y ) != null ) {
							k = View1.GetItemAt( x, y ).Index;
						}
						// 表示中のアイテムを部分refreshし、新しくスキャンされたアイテムを全部refresh
						if ( i >= j && i <= k ) {
							refreshCnt++;
						}
						// Repaints when loading has moved past the visible range with images still
						// unshown, or after 16 of them.
						if ( ( i > k && refreshCnt > 0 ) || refreshCnt > 15 ) {
							View1.Refresh();
							refreshCnt = 0;
						}
					}
					timer1.Enabled = true;
					return;
				}
			}
			if ( refreshCnt > 0 ) {
				View1.Refresh();
				refreshCnt = 0;
			}
			// Last pass over profiles that have no list item, for example those outside the
			// selected tree; no ImageIndex is set because there is no item.
			for ( int i = 0; i < ProfileNo; i++ ) {
				if ( listReadImage[i] != "0" && listReadImage[i] != "1" ) {
					if ( listImageListIdx[i] == 0 ) {
						listImageListIdx[i] = imageListLarge.Images.Count;
					}
					delayReadImg( listReadImage[i], listImageListIdx[i] );
					listReadImage[i] = "1";
					timer1.Enabled = true;
					return;
				}
			}
		}
		private void ReadProfiles()
		{
			// The progress window and the placeholder image are made only for an interactive
			// start; with an argument, only the fast index is read.
			Form5 form5 = null;
			if ( !RunWithArgument ) {
				form5 = new Form5();
				form5.Visible = true;
				form5.Refresh();
				// The placeholder becomes image index 0, which timer1_Tick treats as "no slot
				// yet".
				imageListLarge.Images.Add( new System.Drawing.Bitmap( Properties.Resources.noImage,
						new Size( Properties.Resources.noImage.Size.Width * constLargeImageSize / Properties.Resources.noImage.Height, constLargeImageSize ) ) );
			}
			ReadProfilesFast( form5 );
			if ( !RunWithArgument ) {
				if ( Directory.Exists( nowDirectory + constSettingFolder ) ) {
					//				サブフォルダを順番に見る
					string[] directories = Directory.GetDirectories( ".\\Setting", "*", SearchOption.TopDirectoryOnly );
					for ( int j = 0; j < directories.Length; j++ ) {
						// Folders already loaded from the fast index are skipped by comparing the
						// path from "Setting" onward with listSettingDir, with "\" between the
						// parts as the index holds it (Mono names a folder "Setting/Name").
						if ( !( listSettingDir.Contains( directories[j].Substring( directories[j].IndexOf( "Setting" ) ).Replace( "/", "\\" ) ) ) && File.Exists( directories[j] + constSettingIni ) ) {
							cIni ini = new cIni( directories[j] + constSettingIni );
							// The current key is read with the old-named key as its default, so
							// files written under the old names still load.
							string vTitle = ini.GetIniString( "Setting", constIniTitle, ini.GetIniString( "Setting", constIniTitleOld ) );
							string vPCSX2Path = ini.GetIniString( "Setting", constIniPcsx2Path, ini.GetIniString( "Setting", constIniPcsx2PathOld ) );
							string vMemo1 = ini.GetIniString( "Setting", constIniMemo1, ini.GetIniString( "Setting", constIniMemo1Old ) );
							string vMemo2 = ini.GetIniString( "Setting", constIniMemo2, ini.GetIniString( "Setting", constIniMemo2Old ) );
							string vMemo3 = ini.GetIniString( "Setting", constIniMemo3, ini.GetIniString( "Setting", constIniMemo3Old ) );
							string vMemcardGroup = ini.GetIniString( "Setting", constIniMemcardGroup, "" );
							string vSerial = ini.GetIniString( "Setting", constIniSerial, ini.GetIniString( "Setting", constIniSerialOld ) );
							string vGenre = ini.GetIniString( "Setting", constIniGenre, "" );
							string vLastStart = ini.GetIniString( "Setting", constIniLastStart, ini.GetIniString( "Setting", constIniLastStartOld ) );
							string vTree = ini.GetIniString( "Setting", constIniTree, "" );
							string vMemorycardAutoExport = ini.GetIniString( "Setting", constIniMemorycardAutoExport, "0" );

							bool chk;
							if ( ini.GetIniString( "Setting", constIniChangeResolution, "0" ) == "1" ) {
								chk = true;
							} else {
								chk = false;
							}
							int resWidth;
							// A missing or unreadable number becomes 0.
							try {
								resWidth = int.Parse( ini.GetIniString( "Setting", constIniResWidth, "0" ) );
							} catch {
								resWidth = 0;
							}
							int resHeight;
							try {
								resHeight = int.Parse( ini.GetIniString( "Setting", constIniResHeight, "0" ) );
							} catch {
								resHeight = 0;
							}
							int resFrequency;
							try {
								resFrequency = int.Parse( ini.GetIniString( "Setting", constIniResFrequency, "0" ) );
							} catch {
								resFrequency = 0;
							}
							int resBitsPerPel;
							try {
								resBitsPerPel = int.Parse( ini.GetIniString( "Setting", constIniResBitsPerPel, "0" ) );
							} catch {
								resBitsPerPel = 0;
							}

							// Folders whose INI file has an empty title are skipped.
							if ( vTitle.Length > 0 ) {
								form5.labelINI = vTitle;
								// The folder is stored from "Setting" onward with "\" separators,
								// the same form the fast index and the skip test use.
								setProfile( vTitle, vPCSX2Path, vMemo1, vMemo2, vMemo3, vGenre, vSerial, vLastStart, directories[j].Substring( directories[j].IndexOf( "Setting" ) ).Replace( "/", "\\" ), vMemcardGroup, vTree, ProfileNo, false, vMemorycardAutoExport, chk, resWidth, resHeight, resFrequency, resBitsPerPel );
								treeMake( vTree );
								ProfileNo++;
							}
							ini.Close();
						}
					}
				}
				// The view is built once here, after all profiles are loaded, because setProfile
				// skips this step while isInitialProfileRead is set.
				form5.Dispose();
				// 画面表示
				SetViewItems();
				SetView( View1.View );
				buttonOnOff();
			}
			// From now on setProfile writes each profile's INI file and refreshes the view on
			// every call.
			isInitialProfileRead = false;
		}
		/// <summary>
		/// プロファイルのボタンの制御
		/// </summary>
		private void buttonOnOff()
		{
			// The start and change buttons work on exactly one profile, so they are enabled only
			// when exactly one item is selected.
			if ( View1.SelectedItems.Count == 1 ) {
				btNormalStart.Enabled = true;
				btUpdateStart.Enabled = true;
				btChangeProfile.Enabled = true;
			} else {
				btNormalStart.Enabled = false;
				btUpdateStart.Enabled = false;
				btChangeProfile.Enabled = false;
			}
		}
		/// <summary>
		/// プロファイル表示の作成
		/// </summary>
		/// <param name="vProfileNo">プロファイルNo</param>
		private void setView( int vProfileNo )
		{
			ListViewItem lstItem = null;
			// The image index passed here is replaced by listImageListIdx below; the caller has
			// already added that entry.
			lstItem = View1.Items.Add( "", vProfileNo );
			// timer1_Tick reads this tag back with int.Parse to find the profile behind an item.
			lstItem.SubItems[0].Tag = vProfileNo.ToString();
			// Nine empty subitems are added after the first column.
			lstItem.SubItems.Add( "" );
			lstItem.SubItems.Add( "" );
			lstItem.SubItems.Add( "" );
			lstItem.SubItems.Add( "" );
			lstItem.SubItems.Add( "" );
			lstItem.SubItems.Add( "" );
			lstItem.SubItems.Add( "" );
			lstItem.SubItems.Add( "" );
			lstItem.SubItems.Add( "" );
			lstItem.ImageIndex = listImageListIdx[vProfileNo];
		}
		/// <summary>
		/// シリアル名にマッチする画像ファイルパスを返す
		/// </summary>
		/// <param name="vSerial">正規化シリアル名</param>
		/// <param name="vProfileNo">プロファイルNo</param>
		private void getImageFiles( string vSerial, int vProfileNo )
		{
			// The lookup runs only while the image state is "0"; if no file matches, the state
			// stays "0" and no image is queued.
			if ( listReadImage[vProfileNo] == "0" && Directory.Exists( nowDirectory + constImageCatalogueFolder ) && vSerial.Length > 0 ) {
				// Candidates are catalogue files whose names start with the serial, sorted so the
				// same file wins each time.
				string[] img = Directory.GetFiles( nowDirectory + constImageCatalogueFolder, vSerial + "*.*" );
				int j = 1;
				if ( img.Length > 0 ) {
					Array.Sort( img );
					for ( j = 0; j < img.Length; j++ ) {
						if ( Path.GetExtension( img[j] ).ToLower() == ".jpg" || Path.GetExtension( img[j] ).ToLower() == ".jpeg" || Path.GetExtension( img[j] ).ToLower() == ".gif" || Path.GetExtension( img[j] ).ToLower() == ".bmp" || Path.GetExtension( img[j] ).ToLower() == ".png" ) {
							// The path is stored as the pending state; timer1_Tick loads it later
							// and sets the state to "1".
							listReadImage[vProfileNo] = img[j];
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// プロファイル設定
		/// </summary>
		private void setProfile(
				string vTitle,
				string vPCSX2Path,
				string vMemo1,
				string vMemo2,
				string vMemo3,
				string vGenre,
				string vSerial,
				string vLastStart,
				string vSettingDir,
				string vMemcardGroup,
				string vTree,
				int vProfileNo,
				bool vNewFolder,
				string vMemorycardAutoExport,
				bool vChangeResolution,
				int vResWidth,
				int vResHeight,
				int vResFrequency,
				int vResBitsPerPel
				)
		{
			// Each of these characters is replaced with "_" when a new setting folder is named.
			string vr = "\"$%&'()\\`*+/<>?:;{}@^";
			// An index at or past the end appends a new profile; a smaller one updates it in
			// place, which leaves its last start, tree path and setting folder as they were.
			if ( listTitle.Count <= vProfileNo ) {
				listTitle.Add( vTitle );
				listPCSX2Path.Add( vPCSX2Path );
				listMemo1.Add( vMemo1 );
				listMemo2.Add( vMemo2 );
				listMemo3.Add( vMemo3 );
				listGenre.Add( vGenre );
				listSerial.Add( vSerial );
				listLastStart.Add( vLastStart );
				listTree.Add( vTree );
				listDelFG.Add( "0" );
				// With no folder given, the title is used and is cleaned below when vNewFolder is
				// set.
				if ( vSettingDir == "" ) {
					listSettingDir.Add( vTitle );
				} else {
					listSettingDir.Add( vSettingDir );
				}
				listMemcardGroup.Add( vMemcardGroup );
				listImageListIdx.Add( 0 );
				if ( !RunWithArgument ) {
					// Appending "\" to both sides matches whole path parts: a selected "RPG"
					// matches a tree ending in "\RPG\Action" but not one ending in "\RPGMaker".
					if ( ( selectedTree == "" || ( vTree + "\\" ).IndexOf( selectedTree + "\\" ) != -1 ) ) {
						setView( vProfileNo );
					}
				} else {
					setView( vProfileNo );
				}
				listMemorycardAutoExport.Add( vMemorycardAutoExport );
				listChangeResolution.Add( vChangeResolution );
				listResWidth.Add( vResWidth );
				listResHeight.Add( vResHeight );
				listResFrequency.Add( vResFrequency );
				listResBitsPerPel.Add( vResBitsPerPel );
				// "0" means no image has been looked up yet.
				listReadImage.Add( "0" );
			} else {
				listTitle[vProfileNo] = vTitle;
				listPCSX2Path[vProfileNo] = vPCSX2Path;
				listMemo1[vProfileNo] = vMemo1;
				listMemo2[vProfileNo] = vMemo2;
				listMemo3[vProfileNo] = vMemo3;
				listGenre[vProfileNo] = vGenre;
				listSerial[vProfileNo] = vSerial;
				listMemcardGroup[vProfileNo] = vMemcardGroup;
				listMemorycardAutoExport[vProfileNo] = vMemorycardAutoExport;
				listChangeResolution[vProfileNo] = vChangeResolution;
				listResWidth[vProfileNo] = vResWidth;
				listResHeight[vProfileNo] = vResHeight;
				listResFrequency[vProfileNo] = vResFrequency;
				listResBitsPerPel[vProfileNo] = vResBitsPerPel;
				// Resetting to "0" makes getImageFiles look again for the new serial; the profile
				// keeps its image slot.
				listReadImage[vProfileNo] = "0";
			}
			// Getimage
			if ( !RunWithArgument ) {
				getImageFiles( vSerial, vProfileNo );
			}
			if ( listPCSX2Path[vProfileNo].Length == 0 ) {
				// constDefault stands for an empty PCSX2 path and is written back as "" by
				// WriteSubSettingINI.
				listPCSX2Path[vProfileNo] = constDefault;
			}
			if ( vNewFolder ) {
				for ( int i = 0; i < vr.Length; i++ ) {
					listSettingDir[vProfileNo] = listSettingDir[vProfileNo].Replace( vr[i], '_' );
				}
				// A trailing dot gets "_" added; for example, the title "A:B." becomes "A_B._" and
				// then "Setting\A_B._".
				if ( listSettingDir[vProfileNo].Substring( listSettingDir[vProfileNo].Length - 1, 1 ) == "." ) {
					listSettingDir[vProfileNo] = listSettingDir[vProfileNo] + "_";
				}
				listSettingDir[vProfileNo] = "Setting\\" + listSettingDir[vProfileNo];
				// The checks name the folder from nowDirectory: Mono maps the "\" of such a path,
				// not of a bare relative one.
				if ( Directory.Exists( nowDirectory + "\\" + listSettingDir[vProfileNo] ) || File.Exists( nowDirectory + "\\" + listSettingDir[vProfileNo] ) ) {
					for ( int i = 0; ; i++ ) {
						if ( !( Directory.Exists( nowDirectory + "\\" + listSettingDir[vProfileNo] + "(" + i.ToString() + ")" ) ) && !( File.Exists( nowDirectory + "\\" + listSettingDir[vProfileNo] + "(" + i.ToString() + ")" ) ) ) {
							listSettingDir[vProfileNo] = listSettingDir[vProfileNo] + "(" + i.ToString() + ")";
							break;
						}
					}
				}
				Directory.CreateDirectory( nowDirectory + "\\" + listSettingDir[vProfileNo] );
				//すでに Default が終わってたら、Default のデータコピー
				if ( listTitle[vProfileNo] != constDefaultProfile ) {
					for ( int i = 0; i < ProfileNo; i++ ) {
						if ( listTitle[i] == constDefaultProfile && listDelFG[i] == "0" ) {
							if ( Directory.Exists( nowDirectory + "\\" + listSettingDir[i] + constP_inisFolder ) ) {
								string[] iniFiles = Directory.GetFiles( nowDirectory + "\\" + listSettingDir[i] + constP_inisFolder );
								string iniDir = nowDirectory + "\\" + listSettingDir[vProfileNo] + constP_inisFolder;
								if ( !Directory.Exists( iniDir ) ) {
									Directory.CreateDirectory( iniDir );
								}
								for ( int j = 0; j < iniFiles.Length; j++ ) {
									string iniFile = iniDir + "\\" + Path.GetFileName( iniFiles[j] );
									File.Copy( iniFiles[j], iniFile, true );
								}
							}
							if ( Directory.Exists( nowDirectory + "\\" + listSettingDir[i] + constM_inisFolder ) ) {
								string[] iniFiles = Directory.GetFiles( nowDirectory + "\\" + listSettingDir[i] + constM_inisFolder );
								string iniDir = nowDirectory + "\\" + listSettingDir[vProfileNo] + constM_inisFolder;
								if ( !Directory.Exists( iniDir ) ) {
									Directory.CreateDirectory( iniDir );
								}
								for ( int j = 0; j < iniFiles.Length; j++ ) {
									string iniFile = iniDir + "\\" + Path.GetFileName( iniFiles[j] );
									File.Copy( iniFiles[j], iniFile, true );
								}
							}
							if ( File.Exists( nowDirectory + "\\" + listSettingDir[i] + constPS2EpluginReg ) ) {
								File.Copy( nowDirectory + "\\" + listSettingDir[i] + constPS2EpluginReg, nowDirectory + "\\" + listSettingDir[vProfileNo] + constPS2EpluginReg, true );
							}
							break;
						}
					}
				}
				// 新規追加時、ツリー上のフォルダ直下に入れる
				if ( !RunWithArgument && TView1.SelectedNode.FullPath != LocalizedMsg.treeAllGames ) {
					listTree[vProfileNo] = "\\\\\\" + TView1.SelectedNode.FullPath;
				}
			}
			// During the initial read nothing is written; ReadProfiles refreshes the view once at
			// the end.
			if ( !isInitialProfileRead ) {
				WriteSubSettingINI( vProfileNo );
				if ( !RunWithArgument ) {
					SetViewItems();
					SetView( View1.View );
					buttonOnOff();
				}
			}
		}
		//
		//---Menu---
		//
		///*********************************************************************
		///
		///				MENU
		///
		///*********************************************************************
		/// <summary>
		/// Defaultプロファイルを作成する
		/// </summary>
		private void btDefaultProfile_Click( object sender, EventArgs e )
		{
			// The dialog sets the PCSX2 path before the Default profile is checked for.
			using ( Form2 swForm = new Form2() ) {
				// PCSX2Path & DefaultProfile setting
				swForm.ShowDialog();
				ChangeFont();
				bool answer = true;
				// The question is asked only if no undeleted Default profile exists and a PCSX2
				// path is set.
				for ( int i = 0; i < ProfileNo; i++ ) {
					if ( listTitle[i] == constDefaultProfile && listDelFG[i] == "0" ) {
						answer = false;
						break;
					}
				}
				if ( answer && CommonConfig.PCSX2Path.Length > 0 ) {
					// Button2, Cancel, is the default, so pressing Enter does not create the
					// profile.
					DialogResult dr = MessageBox.Show( LocalizedMsg.msgNotExistDefaultProfile + LocalizedMsg.msgAskCreateDefaultProfile,
							LocalizedMsg.msgAskCreateDefaultProfile,
							MessageBoxButtons.OKCancel,
							MessageBoxIcon.Exclamation,
							MessageBoxDefaultButton.Button2 );
					if ( dr == DialogResult.OK ) {
						// ProfileNo is raised only after the copies below, so
						// listSettingDir[ProfileNo] refers to the new profile throughout; the
						// title is Default, so setProfile does not copy from another Default
						// profile.
						setProfile( constDefaultProfile, "", "", "", "", "", "", "", "", "", "", ProfileNo, true, "0", false, 0, 0, 0, 0 );
						//P_iniファイルのコピー
						string sFolder = "";
						string dFile = "";
						// The p_inis files come from the ini folder beside the PCSX2 executable
						// and overwrite any existing copies.
						sFolder = Path.GetDirectoryName( CommonConfig.PCSX2Path ) + constInisFolder;
						if ( Directory.Exists( sFolder ) ) {
							if ( !Directory.Exists( nowDirectory + "\\" + listSettingDir[ProfileNo] + constP_inisFolder ) ) {
								Directory.CreateDirectory( nowDirectory + "\\" + listSettingDir[ProfileNo] + constP_inisFolder );
							}
							string[] iniFiles = Directory.GetFiles( sFolder );
							for ( int i = 0; i < iniFiles.Length; i++ ) {
								dFile = nowDirectory + "\\" + listSettingDir[ProfileNo] + "\\p_inis\\" + Path.GetFileName( iniFiles[i] );
								File.Copy( iniFiles[i], dFile, true );
							}
						}
						//M_iniファイルのコピー
						sFolder = constMyDocuments + constInisFolder;
						if ( Directory.Exists( sFolder ) ) {
							if ( !Directory.Exists( nowDirectory + "\\" + listSettingDir[ProfileNo] + constM_inisFolder ) ) {
								Directory.CreateDirectory( nowDirectory + "\\" + listSettingDir[ProfileNo] + constM_inisFolder );
							}
							string[] iniFiles = Directory.GetFiles( sFolder );
							for ( int i = 0; i < iniFiles.Length; i++ ) {
								dFile = nowDirectory + "\\" + listSettingDir[ProfileNo] + "\\m_inis\\" + Path.GetFileName( iniFiles[i] );
								File.Copy( iniFiles[i], dFile, true );
							}
						}
						//レジストリファイルのエクスポート
						regExport( "." + "\\" + listSettingDir[ProfileNo] );
						// The new profile is counted only now, after its folder has been filled.
						ProfileNo++;
					}
				}
			}
			// Focus goes back to the profile list after the dialog closes.
			View1.Focus();
		}
	}
}
