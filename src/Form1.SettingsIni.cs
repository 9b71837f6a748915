/*
 * Loads and saves the launcher's settings in the "Setting" section of the ini file at nowDirectory
 * + constSettingIni. The values go into CommonConfig's static fields and into this form's list
 * view, tree splitter and window state. ReadInifile and WriteMainSettingINI mirror each other:
 * they use the same keys, the same "0"/"1" flag encoding and the same constColumnWidthNo column
 * mapping, so a value written by one is read back unchanged by the other. Each method opens its
 * own cIni and closes it at the end. ReadInifile skips the window and list-view parts when
 * RunWithArgument is true. WriteMainSettingINI always writes them, then calls WriteProfilesFast.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Management;
using System.Threading;
using System.Windows.Forms;

namespace PS2Lunch {
	public partial class Form1 : Form {
		/// <summary>
		/// iniファイルを読む
		/// </summary>
		private void ReadInifile () {
			// iniのクラスを用意
			cIni tmpIni = new cIni (nowDirectory + constSettingIni);

			// 起動引数から起動したときは実行しない
			if ( RunWithArgument == false ) {
				// 列のソート順を先に読まないと画面を作るときの列のソート画面と順序が一致しない
				View1.ListViewItemSorter = view1Sorter;
			}

			// s is reused as a scratch string for almost every key below. Each GetIniString call
			// passes its fallback value as the third argument.
			string s;
			// Without the file, PCSX2Path and the sort, column-width and view settings are left as
			// they are. The later reads still run through tmpIni with their fallback values, so a
			// first run gets a full set of defaults.
			if ( File.Exists (nowDirectory + constSettingIni) ) {
				// '' PCSX2.exeのパス
				CommonConfig.PCSX2Path = tmpIni.GetIniString ("Setting"
						, constIniPcsx2Path
						, tmpIni.GetIniString ("Setting"
							, constIniPcsx2PathOld
							, System.Environment.GetFolderPath (Environment.SpecialFolder.ProgramFiles) + constDefaultPcsx2Path));

				// ====================
				// 起動引数から起動したときは実行しない
				if ( RunWithArgument == false ) {
					// 列のソート順
					s = tmpIni.GetIniString ("Setting", constIniSortName, constIniTitle);
					// The column widths and the view mode are nested inside this check. When the
					// saved sort name is empty, they are not restored either.
					if ( s.Length != 0 ) {
						// 古い値を新しい値に変換 1.0.1以前の互換用
						switch ( s ) {
						// Renames sort keys from the older format to the current column tag names,
						// so the tag search below can still find them.
						case constIniTitleOld: s = constIniTitle; break;
						case constIniPCSXEXEOld: s = constIniPcsx2Path; break;
						case constIniMemo1Old: s = constIniMemo1; break;
						case constIniMemo2Old: s = constIniMemo2; break;
						case constIniMemo3Old: s = constIniMemo3; break;
						case constIniGenre: s = constIniGenre; break;
						case constIniSerialOld: s = constIniSerial; break;
						case constIniLastStartOld: s = constIniLastStart; break;
						}

						// 指定した名前を元に列のタグを探す
						int columnNo = -1;
						// Scans the columns from last to first for a Tag equal to s. If none
						// matches, the loop ends with columnNo at -1 and the sort settings are
						// left alone.
						for ( columnNo = View1.Columns.Count - 1; columnNo >= 0; columnNo-- ) {
							if ( View1.Columns[columnNo].Tag.ToString () == s ) {
								break;
							}
						}
						// 列のタグがあれば昇順/降順の設定を指定する
						if ( 0 <= columnNo ) {
							// The sorter's column and order and the ListView's own Sorting are
							// kept in step. The sorter was attached before this block so the
							// header shows the same order the rows are sorted in.
							view1Sorter.columnIndex = columnNo;
							// Only the exact ascending constant gives ascending. Any other stored
							// text, including a misspelled one, gives descending.
							if ( tmpIni.GetIniString ("Setting", constIniSortOrder, constIniSortOrderAscending) == constIniSortOrderAscending ) {
								View1.Sorting = SortOrder.Ascending;
								view1Sorter.sortOrder = SortOrder.Ascending;
							} else {
								// WriteMainSettingINI saves view1Sorter.sortOrder.ToString(),
								// which is what this comparison is read against on the next start.
								View1.Sorting = SortOrder.Descending;
								view1Sorter.sortOrder = SortOrder.Descending;
							}
						}

						// 列幅を読む
						for ( int i = 0 ; i < View1.Columns.Count ; i++ ) {
							try {
								// The key uses slot i, but the width goes to column
								// constColumnWidthNo[i]. The writer uses the same mapping, so
								// slots and columns round-trip.
								s = tmpIni.GetIniString ("Setting", constIniColumn + i.ToString () + constIniWidth, View1.Columns[i].Width.ToString ());
								// A value that fails to parse throws into the empty catch, and
								// that column keeps its current width.
								View1.Columns[constColumnWidthNo[i]].Width = int.Parse (s);
							} catch {
							}
						}

						// 表示状態
						s = tmpIni.GetIniString ("Setting", constIniView, constIniDetails);
						// A view name not listed here leaves View1.View unchanged.
						switch ( s ) {
						case constIniLargeIcon:
							View1.View = View.LargeIcon;
							break;
						case constIniDetails:
							View1.View = View.Details;
							break;
						case constIniTile:
							View1.View = View.Tile;
							break;
						default:
							break;
						}
					}
				}
			}

			// ====================
			// 起動引数から起動したときは実行しない
			if ( RunWithArgument == false ) {
				// クライアント エリア サイズ
				s = tmpIni.GetIniString ("Setting", constIniClientSizeWidth, constIniNone);
				// Both dimensions are read before the size is applied, so both must parse for the
				// saved size to take effect.
				string t = tmpIni.GetIniString ("Setting", constIniClientSizeHeight, constIniNone);
				// The size is first set to 940×600 as a baseline. If either saved value fails to
				// parse, the second assignment throws and the window keeps 940×600.
				try {
					this.ClientSize = new Size (940, 600);
					// For example, width "1024" and height "700" give a 1024×700 client area.
					this.ClientSize = new Size (int.Parse (s), int.Parse (t));
				} catch {
				}

				// メインウィンドウの最大化
				s = tmpIni.GetIniString ("Setting", constIniMainWindowMaximize , "0");
				// Only the exact text "1" maximizes the window. Anything else leaves the window
				// state unchanged.
				if ( s == "1" ) {
					this.WindowState = FormWindowState.Maximized;
				}
			}

			// セーブメモリーを使うかどうか
			s = tmpIni.GetIniString ("Setting", constIniSaveMemory, "0");
			// Flags tested against "0" are off only for exactly "0". Any other text, even a
			// malformed one, turns them on.
			if ( s == "0" ) {
				CommonConfig.isSaveMemory = false;
				CommonConfig.isNewSaveMemory = false;
			} else {
				// The newer save-memory flag is read only when save memory is on, and is forced
				// off otherwise. WriteMainSettingINI keeps the same rule by writing "0" for both
				// when save memory is off.
				CommonConfig.isSaveMemory = true;
				// 新しいバージョンを使うかどうか
				s = tmpIni.GetIniString ("Setting", constIniNewSaveMemory, "0");
				if ( s == "0" ) {
					CommonConfig.isNewSaveMemory = false;
				} else {
					CommonConfig.isNewSaveMemory = true;
				}
			}

			// ステートセーブを使うかどうか
			s = tmpIni.GetIniString ("Setting", constIniSavestate, "0");
			if ( s == "0" ) {
				CommonConfig.isSavestate = false;
			} else {
				CommonConfig.isSavestate = true;
			}

			// ステートセーブを移動するかどうか
			s = tmpIni.GetIniString ("Setting", constIniSavestateMove, "0");
			if ( s == "0" ) {
				CommonConfig.isSavestateMove = false;
			} else {
				CommonConfig.isSavestateMove = true;
			}

			// ステートセーブを移動する場合ソートするかどうか
			s = tmpIni.GetIniString ("Setting", constIniSavestateSort, "1");
			// Falls back to "1", so sorting is on unless the file says "0".
			if ( s == "0" ) {
				CommonConfig.isSavestateSort = false;
			} else {
				CommonConfig.isSavestateSort = true;
			}

			// ステートセーブを移動する場合リネームするかどうか
			s = tmpIni.GetIniString ("Setting", constIniSavestateRename, "0");
			if ( s == "0" ) {
				CommonConfig.isSavestateRename = false;
			} else {
				CommonConfig.isSavestateRename = true;
			}

			// 自動的にスロットを作るかどうか
			s = tmpIni.GetIniString ("Setting", constIniSavestateAutoSlot, "0");
			if ( s == "0" ) {
				CommonConfig.isSavestateAutoSlot = false;
			} else {
				CommonConfig.isSavestateAutoSlot = true;
			}

			// ステートセーブのファイルの個数
			try {
				// A missing entry gives "0", and a value int.Parse rejects also ends as 0, so both
				// cases give the same count.
				CommonConfig.SavestateMaxCount = int.Parse (tmpIni.GetIniString ("Setting", constIniSavestateMaxCount, "0"));
			} catch {
				CommonConfig.SavestateMaxCount = 0;
			}

			// CDの読み込みを速くするかどうか
			s = tmpIni.GetIniString ("Setting", constIniCDVDFastStart, "1");
			// Falls back to "1", so this is on unless the file says exactly "0".
			if ( s == "0" ) {
				CommonConfig.isCDVDFastStart = false;
			} else {
				CommonConfig.isCDVDFastStart = true;
			}

			// スクリーンショットを保存するかどうか
			s = tmpIni.GetIniString ("Setting", constIniScreenShotSave, "0");
			if ( s == "0" ) {
				CommonConfig.isScreenShotSave = false;
			} else {
				CommonConfig.isScreenShotSave = true;
			}

			// スクリーンショットの拡張子
			CommonConfig.ScreenShotExtension = tmpIni.GetIniString ("Setting", constIniScreenShotExtension, ".jpg");

			// スクリーンショットを指定したフォルダーに移動するかどうか
			s = tmpIni.GetIniString ("Setting", constIniScreenShotMove, "0");
			if ( s == "0" ) {
				CommonConfig.isScreenShotMove = false;
			} else {
				CommonConfig.isScreenShotMove = true;
			}

			// スクリーンショットをリサイズするかどうか
			s = tmpIni.GetIniString ("Setting", constIniScreenShotResize, "1");
			if ( s == "0" ) {
				CommonConfig.isScreenShotResize = false;
			} else {
				CommonConfig.isScreenShotResize = true;
			}

			// 設定保存時バックアップを作成するかどうか
			s = tmpIni.GetIniString ("Setting", constIniBackupInis, "1");
			if ( s == "0" ) {
				CommonConfig.isBackupInis = false;
			} else {
				CommonConfig.isBackupInis = true;
			}

			// リサイズ後の幅
			CommonConfig.ScreenShotResizeWidth = 640;
			// Width is set to 640 first. If the stored or fallback text fails to parse, the catch
			// leaves it at 640.
			s = tmpIni.GetIniString ("Setting", constIniScreenShotResizeWidth, constIniScreenShotResizeWidthDefault);
			try {
				CommonConfig.ScreenShotResizeWidth = int.Parse (s);
			} catch {
			}

			// リサイズ後の高さ
			CommonConfig.ScreenShotResizeHeight = 480;
			// Same pattern as the width: 480 stays when parsing fails.
			s = tmpIni.GetIniString ("Setting", constIniScreenShotResizeHeight, constIniScreenShotResizeHeightDefault);
			try {
				CommonConfig.ScreenShotResizeHeight = int.Parse (s);
			} catch {
			}

			// 前回終了時に使っていた検索ボックス
			this.searchComboBoxNo = 2;
			// searchComboBoxNo keeps 2 when the stored text is not a number.
			s = tmpIni.GetIniString ("Setting", constIniSearchComboBoxNo, "2");
			try {
				this.searchComboBoxNo = int.Parse (s);
			} catch {
			}

			// 前回終了時に選択していたTreeView
			this.selectedTree = tmpIni.GetIniString ("Setting", constIniSelectedTree, "");

			// 分類
			s = tmpIni.GetIniString ("Setting", constIniTree, "");
			// すべてのゲーム
			treeMake (s);

			// Tree幅
			s = tmpIni.GetIniString ("Setting", constIniTreeWidth, "100");
			// The empty catch also swallows any exception raised by setting SplitterDistance, so a
			// rejected width leaves the splitter where it was.
			try {
				splitContainer1.SplitterDistance = int.Parse (s);
			} catch {
			}

			// Tree
			s = tmpIni.GetIniString ("Setting", constIniTreeView, "0");
			// "0", the fallback, collapses the tree panel. Any other value shows it. The writer
			// stores "1" for a visible panel.
			if ( s == "0" ) {
				splitContainer1.Panel1Collapsed = true;
			} else {
				splitContainer1.Panel1Collapsed = false;
			}

			// '' ポータブルか？
			CommonConfig.PortableIniNo = 0;
			// A non-numeric entry leaves PortableIniNo at the 0 set just above.
			s = tmpIni.GetIniString ("Setting", constIniPortableIniNo, "0");
			try {
				CommonConfig.PortableIniNo = int.Parse (s);
			} catch {
			}

			// memcardフォーマットしてインポートするかどうか
			s = tmpIni.GetIniString ("Setting", constIniMemorycardFormat, "0");
			if ( s == "0" ) {
				CommonConfig.isMemorycardFormat = false;
			} else {
				CommonConfig.isMemorycardFormat = true;
			}

			// memcardの自動インポートするかどうか
			s = tmpIni.GetIniString ("Setting", constIniMemorycardAutoImport, "0");
			if ( s == "0" ) {
				CommonConfig.isMemorycardAutoImport = false;
			} else {
				CommonConfig.isMemorycardAutoImport = true;
			}

			// memcardの自動インポート時上書きチェックするかどうか
			s = tmpIni.GetIniString ("Setting", constIniSavedataOverwriteCheck, "1");
			if ( s == "0" ) {
				CommonConfig.isSavedataOverwriteCheck = false;
			} else {
				CommonConfig.isSavedataOverwriteCheck = true;
			}

			// memcardの自動エクスポートするかどうか
			s = tmpIni.GetIniString ("Setting", constIniMemorycardAutoExport, "0");
			if ( s == "0" ) {
				CommonConfig.isMemorycardAutoExport = false;
			} else {
				CommonConfig.isMemorycardAutoExport = true;
			}

			// basSLUS_21268.dat を出力するときANKに変換する
			if ( !Thread.CurrentThread.CurrentUICulture.Name.StartsWith ("ja") ) {
				s = tmpIni.GetIniString ("Setting", constIniSavedataOutputANK, "1");
			} else {
				s = tmpIni.GetIniString ("Setting", constIniSavedataOutputANK, "0");
			}
			if ( s == "0" ) {
				CommonConfig.isSavedataOutputANK = false;
			} else {
				CommonConfig.isSavedataOutputANK = true;
			}

			// 翻訳するかどうか
			s = tmpIni.GetIniString ("Setting", constIniTranslateWithGoogle, "0");
			if ( s == "0" ) {
				CommonConfig.isTranslateWithGoogle = false;
			} else {
				CommonConfig.isTranslateWithGoogle = true;
			}
			// The URL is read even when translation is off, so it survives a round trip through
			// WriteMainSettingINI.
			CommonConfig.TranslateURL = tmpIni.GetIniString ("Setting", constIniTranslateURL, constTranslateURLDefault);

			// memcardインポート時にバックアップを作るかどうか
			s = tmpIni.GetIniString ("Setting", constIniMemorycardBackup, "1");
			if ( s == "0" ) {
				CommonConfig.isMemorycardBackup = false;
			} else {
				CommonConfig.isMemorycardBackup = true;
			}

			// エクスポート時に上書きチェックするかどうか
			s = tmpIni.GetIniString ("Setting", constIniExportOverwriteCheck, "1");
			if ( s == "0" ) {
				CommonConfig.isExportOverwriteCheck = false;
			} else {
				CommonConfig.isExportOverwriteCheck = true;
			}

			// インポート時にタイムスタンプを使うかどうか
			s = tmpIni.GetIniString ("Setting", constIniImportUseTimestamp, "1");
			if ( s == "0" ) {
				CommonConfig.isImportUseTimestamp = false;
			} else {
				CommonConfig.isImportUseTimestamp = true;
			}

			// 解像度を変更するかどうか
			if ( tmpIni.GetIniString ("Setting", constIniChangeResolution, "0") == "1" ) {
				CommonConfig.isChangeResolution = true;
			} else {
				CommonConfig.isChangeResolution = false;
			}

			// 解像度の幅
			try {
				// The four resolution values each become 0 when missing or unparsable.
				CommonConfig.ResWidth = int.Parse (tmpIni.GetIniString ("Setting", constIniResWidth, "0"));
			} catch {
				CommonConfig.ResWidth = 0;
			}

			// 解像度の高さ
			try {
				CommonConfig.ResHeight = int.Parse (tmpIni.GetIniString ("Setting", constIniResHeight, "0"));
			} catch {
				CommonConfig.ResHeight = 0;
			}

			// 解像度の垂直周波数
			try {
				CommonConfig.ResFrequency = int.Parse (tmpIni.GetIniString ("Setting", constIniResFrequency, "0"));
			} catch {
				CommonConfig.ResFrequency = 0;
			}

			// 解像度の色深度
			try {
				CommonConfig.ResBitsPerPel = int.Parse (tmpIni.GetIniString ("Setting", constIniResBitsPerPel, "0"));
			} catch {
				CommonConfig.ResBitsPerPel = 0;
			}

			// エミュレート終了後にPCをシャットダウンするかどうか
			s = tmpIni.GetIniString ("Setting", constIniAutoShutdown, "0");
			if ( s == "1" ) {
				CommonConfig.isAutoShutdown = true;
			} else {
				CommonConfig.isAutoShutdown = false;
			}

			// アイコンサイズ
			try {
				// IconSize must be read here, before the block below, because the large image size
				// is computed from it.
				CommonConfig.IconSize = int.Parse (tmpIni.GetIniString ("Setting", constIniIconSize, "0"));
			} catch {
				CommonConfig.IconSize = 0;
			}

			// シリアルを自動取得するかどうか
			s = tmpIni.GetIniString ("Setting", constIniAutoGetSerial, "1");
			if ( s == "1" ) {
				CommonConfig.isAutoGetSerial = true;
			} else {
				CommonConfig.isAutoGetSerial = false;
			}

			// ====================
			// 起動引数から起動したときは実行しない
			if ( RunWithArgument == false ) {
				// アイコンのサイズ
				constLargeImageSize = (40 * CommonConfig.IconSize) + 80;
				// The large icon side is 40 × IconSize + 80 pixels, so IconSize 0 gives 80×80, 1
				// gives 120×120 and 2 gives 160×160.
				View1.LargeImageList.ImageSize = new Size (constLargeImageSize, constLargeImageSize);

				// tmpNum holds a colour as six hex digits RRGGBB. The fallback is built the same
				// way from the system colour.
				string tmpNum;

				// フォント
				CommonConfig.FontName = tmpIni.GetIniString ("Setting", constIniFontName, SystemInformation.MenuFont.Name);

				// 文字色
				tmpNum = tmpIni.GetIniString ("Setting", constIniForegroundColor
					, SystemColors.ControlText.R.ToString ("X2")
					+ SystemColors.ControlText.G.ToString ("X2")
					+ SystemColors.ControlText.B.ToString ("X2")
				);
				// Any length other than 6 falls back to the system text colour. Six characters
				// that are not hex make Convert.ToInt32 throw, and the catch falls back the same
				// way.
				if ( tmpNum.Length != 6 ) {
					CommonConfig.Foreground = SystemColors.ControlText;
				} else {
					try {
						// Each pair of digits becomes one channel. For example, "FF8000" gives
						// R=255, G=128, B=0, with full alpha from FromArgb.
						CommonConfig.Foreground = Color.FromArgb (
							Convert.ToInt32 (tmpNum.Substring (0, 2), 16)
							, Convert.ToInt32 (tmpNum.Substring (2, 2), 16)
							, Convert.ToInt32 (tmpNum.Substring (4, 2), 16)
						);
					} catch {
						CommonConfig.Foreground = SystemColors.ControlText;
					}
				}

				// 背景色
				tmpNum = tmpIni.GetIniString ("Setting", constIniBackgroundColor
					, SystemColors.Window.R.ToString ("X2")
                    + SystemColors.Window.G.ToString ("X2")
					+ SystemColors.Window.B.ToString ("X2")
				);
				// Same rules as the text colour, using the system window colour as the fallback.
				if ( tmpNum.Length != 6 ) {
					CommonConfig.Background = SystemColors.Window;
				} else {
					try {
						CommonConfig.Background = Color.FromArgb (
							Convert.ToInt32 (tmpNum.Substring (0, 2), 16)
							, Convert.ToInt32 (tmpNum.Substring (2, 2), 16)
							, Convert.ToInt32 (tmpNum.Substring (4, 2), 16)
						);
					} catch {
						CommonConfig.Background = SystemColors.Window;
					}
				}

				// リストビューの背景画像
				CommonConfig.BackgroundImage = tmpIni.GetIniString ("Setting", constIniBackgroundImage, "");
			}

			// PCSX2を強制的に終了させるかどうか
			try {
				// The fallback and the parse-failure value are both 1.
				CommonConfig.isUseKillPCSX2 = int.Parse (tmpIni.GetIniString ("Setting", constIniUseKillPCSX2, "1"));
			} catch {
				CommonConfig.isUseKillPCSX2 = 1;
			}

			// PCSX2を強制終了するホットキー
			try {
				// The stored integer is a decimal string. The fallback is 0x30000 + 0x4b, written
				// as decimal "196683".
				CommonConfig.KillPCSX2HotKey = int.Parse (tmpIni.GetIniString ("Setting", constIniKillPCSX2HotKey, (0x30000 + 0x4b).ToString ()));
			} catch {
				CommonConfig.KillPCSX2HotKey = 0x30000 + 0x4b;
			}
			// A value with none of the bits in 0x70000 is replaced by the fallback. For example, a
			// stored 0x4b or 0x8004b both become 0x3004b.
			if ( (CommonConfig.KillPCSX2HotKey & 0x70000) == 0 ) {
				CommonConfig.KillPCSX2HotKey = 0x30000 + 0x4b;
			}
			// Keeps only the low 19 bits. For example, 0xF004b passes the check above, because
			// 0xF004b & 0x70000 is 0x70000, and becomes 0x7004b. A stored -1 becomes 0x7FFFF.
			CommonConfig.KillPCSX2HotKey = CommonConfig.KillPCSX2HotKey & 0x7ffff;

			// ダブルクリックしたときの動作
			s = tmpIni.GetIniString ("Setting", constIniDoubleClickAction, "1");
			if ( s == "1" ) {
				CommonConfig.isDoubleClickAction = true;
			} else {
				CommonConfig.isDoubleClickAction = false;
			}

			// ゲームパッドを使うかどうか
			try {
				// JoypadUse becomes 0 when missing or unparsable.
				CommonConfig.JoypadUse = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadUse, "0"));
			} catch {
				CommonConfig.JoypadUse = 0;
			}

			// マウスの左ボタンと同じ動作をさせる0x0～0xf
			try {
				// Each joypad mapping below uses -1 both as the missing-entry fallback and as the
				// parse-failure value. The range in the comments applies only to values the user
				// set.
				CommonConfig.JoypadMouseLeftButton = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadMouseLeftButton, "-1"));
			} catch {
				CommonConfig.JoypadMouseLeftButton = -1;
			}

			// マウスの右ボタンと同じ動作をさせる0x0～0xf
			try {
				CommonConfig.JoypadMouseRightButton = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadMouseRightButton, "-1"));
			} catch {
				CommonConfig.JoypadMouseRightButton = -1;
			}

			// マウスの上移動と同じ動作をさせる0x0～0xf
			try {
				CommonConfig.JoypadMoveUp = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadMoveUp, "-1"));
			} catch {
				CommonConfig.JoypadMoveUp = -1;
			}

			// マウスの下移動と同じ動作をさせる0x0～0xf
			try {
				CommonConfig.JoypadMoveDown = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadMoveDown, "-1"));
			} catch {
				CommonConfig.JoypadMoveDown = -1;
			}

			// マウスの右移動と同じ動作をさせる0x0～0xf
			try {
				CommonConfig.JoypadMoveRight = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadMoveRight, "-1"));
			} catch {
				CommonConfig.JoypadMoveRight = -1;
			}

			// マウスの左移動と同じ動作をさせる0x0～0xf
			try {
				CommonConfig.JoypadMoveLeft = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadMoveLeft, "-1"));
			} catch {
				CommonConfig.JoypadMoveLeft = -1;
			}

			// マウスを早く動かさせる0x0～0xf
			try {
				CommonConfig.JoypadSpeedUp = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadSpeedUp, "-1"));
			} catch {
				CommonConfig.JoypadSpeedUp = -1;
			}

			// マウスを遅く動かさせる0x0～0xf
			try {
				CommonConfig.JoypadSpeedDown = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadSpeedDown, "-1"));
			} catch {
				CommonConfig.JoypadSpeedDown = -1;
			}

			// TABキーと同じ動作をさせる0x0～0xf
			try {
				CommonConfig.JoypadTabKey = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadTabKey, "-1"));
			} catch {
				CommonConfig.JoypadTabKey = -1;
			}

			// SHIFT+TABキーと同じ動作をさせる0x0～0xf
			try {
				CommonConfig.JoypadShiftTabKey = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadShiftTabKey, "-1"));
			} catch {
				CommonConfig.JoypadShiftTabKey = -1;
			}

			// マウスの移動距離
			try {
				// A malformed entry gets the catch value below, the same as the GetIniString
				// default that a missing entry gets.
				CommonConfig.JoypadSensitivity = int.Parse (tmpIni.GetIniString ("Setting", constIniJoypadSensitivity, "5"));
			} catch {
				CommonConfig.JoypadSensitivity = 5;
			}

			// 早く動かす倍率
			try {
				// Both speed multipliers follow the sensitivity pattern: 21 and 6 are used both
				// for a missing entry and for an unparsable one.
				CommonConfig.SpeedUpMultiplier = int.Parse (tmpIni.GetIniString ("Setting", constIniSpeedUpMultiplier, "21"));
			} catch {
				CommonConfig.SpeedUpMultiplier = 21;
			}

			// 遅く動かす倍率
			try {
				CommonConfig.SpeedDownMultiplier = int.Parse (tmpIni.GetIniString ("Setting", constIniSpeedDownMultiplier, "6"));
			} catch {
				CommonConfig.SpeedDownMultiplier = 6;
			}

			// 終了させるボタンを6つ
			CommonConfig.JoypadExitButtons = tmpIni.GetIniString ("Setting", constIniJoypadExitButtons, constIniNone);

			// iniファイルを閉じる
			tmpIni.Close ();
		}

		/// <summary>
		/// メインウィンドウの設定をiniに書き込む
		/// </summary>
		private void WriteMainSettingINI () {
			// iniのクラスを用意
			cIni tmpIni = new cIni (nowDirectory + constSettingIni);

			// PCSX2.exeのパス
			tmpIni.SetIniString ("Setting", constIniPcsx2Path, CommonConfig.PCSX2Path);
			// 古いデータなら削除
			tmpIni.SetIniString ("Setting", constIniPcsx2PathOld, null);

			// 列のソート順,昇順/降順
			if ( View1.ListViewItemSorter != null ) {
				// Written only when a sorter is attached. The sorted column's Tag is what
				// ReadInifile later searches for, and the order is the enum's name.
				tmpIni.SetIniString ("Setting", constIniSortName, View1.Columns[view1Sorter.columnIndex].Tag.ToString ());
				tmpIni.SetIniString ("Setting", constIniSortOrder, view1Sorter.sortOrder.ToString ());
			}

			// 列幅
			for ( int i = 0 ; i < View1.Columns.Count ; i++ ) {
				// Saves through the same constColumnWidthNo mapping that ReadInifile uses to apply
				// the widths, so slot i is restored to the same column.
				tmpIni.SetIniString ("Setting", constIniColumn + i.ToString () + constIniWidth, View1.Columns[constColumnWidthNo[i]].Width.ToString ());
			}

			// 表示状態
			switch ( View1.View ) {
			// Views other than these three write nothing, so the previously saved view value stays
			// in the file.
			case View.LargeIcon:
				tmpIni.SetIniString ("Setting", constIniView, constIniLargeIcon);
				break;
			case View.Details:
				tmpIni.SetIniString ("Setting", constIniView, constIniDetails);
				break;
			case View.Tile:
				tmpIni.SetIniString ("Setting", constIniView, constIniTile);
				break;
			}

			// クライアントエリアの幅
			tmpIni.SetIniString ("Setting", constIniClientSizeWidth, this.ClientSize.Width.ToString ());

			// クライアントエリアの高さ
			if ( vOpen && this.WindowState != FormWindowState.Maximized ) {
				// When vOpen is set and the window is not maximized, 100 is subtracted from the
				// saved height. For example, a client height of 700 is stored as 600.
				tmpIni.SetIniString ("Setting", constIniClientSizeHeight, (this.ClientSize.Height - 100).ToString ());
			} else {
				tmpIni.SetIniString ("Setting", constIniClientSizeHeight, this.ClientSize.Height.ToString ());
			}

			// メインウィンドウの最大化
			if ( this.WindowState == FormWindowState.Maximized ) {
				// The client size is saved in both states. ReadInifile restores the size first and
				// then maximizes when this flag is "1".
				tmpIni.SetIniString ("Setting", constIniMainWindowMaximize, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniMainWindowMaximize, "0");
			}

			// セーブメモリーを使うかどうか
			if ( CommonConfig.isSaveMemory ) {
				tmpIni.SetIniString ("Setting", constIniSaveMemory, "1");
				// 新しいバージョンのセーブメモリーを使うかどうか
				if ( CommonConfig.isNewSaveMemory ) {
					tmpIni.SetIniString ("Setting", constIniNewSaveMemory, "1");
				} else {
					tmpIni.SetIniString ("Setting", constIniNewSaveMemory, "0");
				}
			} else {
				tmpIni.SetIniString ("Setting", constIniSaveMemory, "0");
				tmpIni.SetIniString ("Setting", constIniNewSaveMemory, "0");
			}

			// ステートセーブを使うかどうか
			tmpIni.SetIniString ("Setting", constIniSavestateOld, null);
			// The older key is removed first, so only the current key remains.
			if ( CommonConfig.isSavestate ) {
				tmpIni.SetIniString ("Setting", constIniSavestate, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniSavestate, "0");
			}

			// ステートセーブを移動するかどうか
			if ( CommonConfig.isSavestateMove ) {
				tmpIni.SetIniString ("Setting", constIniSavestateMove, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniSavestateMove, "0");
			}

			// ステートセーブを移動する場合ソートするかどうか
			if ( CommonConfig.isSavestateSort ) {
				tmpIni.SetIniString ("Setting", constIniSavestateSort, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniSavestateSort, "0");
			}

			// ステートセーブを移動する場合リネームするかどうか
			if ( CommonConfig.isSavestateRename ) {
				tmpIni.SetIniString ("Setting", constIniSavestateRename, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniSavestateRename, "0");
			}

			// 自動的にスロットを作るかどうか
			if ( CommonConfig.isSavestateAutoSlot ) {
				tmpIni.SetIniString ("Setting", constIniSavestateAutoSlot, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniSavestateAutoSlot, "0");
			}

			// ステートセーブの指定したフォルダーに残す個数
			tmpIni.SetIniString ("Setting", constIniSavestateMaxCount, CommonConfig.SavestateMaxCount.ToString ());

			// CDの読み込みを速くするかどうか
			if ( CommonConfig.isCDVDFastStart ) {
				tmpIni.SetIniString ("Setting", constIniCDVDFastStart, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniCDVDFastStart, "0");
			}

			// スクリーンショットを保存するかどうか
			if ( CommonConfig.isScreenShotSave ) {
				tmpIni.SetIniString ("Setting", constIniScreenShotSave, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniScreenShotSave, "0");
			}

			// スクリーンショットの拡張子
			tmpIni.SetIniString ("Setting", constIniScreenShotExtension, CommonConfig.ScreenShotExtension);

			// スクリーンショットを指定したフォルダーに移動するかどうか
			if ( CommonConfig.isScreenShotMove ) {
				tmpIni.SetIniString ("Setting", constIniScreenShotMove, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniScreenShotMove, "0");
			}

			// スクリーンショットをリサイズするかどうか
			if ( CommonConfig.isScreenShotResize ) {
				tmpIni.SetIniString ("Setting", constIniScreenShotResize, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniScreenShotResize, "0");
			}

			// 設定保存時バックアップを作成するかどうか
			if ( CommonConfig.isBackupInis ) {
				tmpIni.SetIniString ("Setting", constIniBackupInis, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniBackupInis, "0");
			}

			// リサイズ後の幅
			tmpIni.SetIniString ("Setting", constIniScreenShotResizeWidth, CommonConfig.ScreenShotResizeWidth.ToString ());

			// リサイズ後の高さ
			tmpIni.SetIniString ("Setting", constIniScreenShotResizeHeight, CommonConfig.ScreenShotResizeHeight.ToString ());

			// 検索ボックス
			tmpIni.SetIniString ("Setting", constIniSearchComboBoxNo, this.searchComboBoxNo.ToString ());

			// 分類をiniに書くために分類を "\\\child1\child2" のように作る
			nodesAllMake ();
			// The loop joins the category paths from NodesAll into one string. Each kept entry is
			// prefixed with three backslash characters; the C# literal "\\\\\\" is three
			// backslashes. An empty NodesAll leaves nodes empty.
			string nodes = "";
			string  before = "";
			// Walks NodesAll from the end. An entry is skipped when the entry visited just before
			// it contains this entry followed by a backslash, because that parent is already
			// implied by its child's path.
			for ( int i = NodesAll.Count - 1 ; i >= 0 ; i-- ) {
				if ( i == NodesAll.Count - 1 ) {
					// The first entry visited, which is the last in NodesAll, is always kept. For
					// example, NodesAll ["A", "A\B"] visits "A\B" first and keeps it; "A" is
					// skipped because "A\B" contains "A\"; the result is "\\\A\B".
					nodes += "\\\\\\" + NodesAll[i] ;
				} else if ( before.IndexOf (NodesAll[i] + "\\") == -1 ) {
					nodes += "\\\\\\" + NodesAll[i] ;
				}
				before = NodesAll[i];
			}

			// ReadInifile passes this string to treeMake to rebuild the tree.
			tmpIni.SetIniString ("Setting", constIniTree, nodes);

			// 前回終了時に選択していたTreeView
			if ( TView1.SelectedNode == null ) {
				// No selection and the all-games node both save as empty, so only another node's
				// full path is stored.
				tmpIni.SetIniString ("Setting", constIniSelectedTree, "");
			} else if ( TView1.SelectedNode.FullPath == LocalizedMsg.treeAllGames ) {
				tmpIni.SetIniString ("Setting", constIniSelectedTree, "");
			} else {
				tmpIni.SetIniString ("Setting", constIniSelectedTree, TView1.SelectedNode.FullPath );
			}

			// Tree幅
			tmpIni.SetIniString ("Setting", constIniTreeWidth, splitContainer1.SplitterDistance.ToString ());

			// Tree
			if ( splitContainer1.Panel1Collapsed ) {
				// Stores "0" when the tree panel is collapsed. This matches ReadInifile, which
				// collapses the panel only for "0".
				tmpIni.SetIniString ("Setting", constIniTreeView, "0");
			} else {
				tmpIni.SetIniString ("Setting", constIniTreeView, "1");
			}

			// '' ポータブルか？
			tmpIni.SetIniString ("Setting", constIniPortableIniNo, CommonConfig.PortableIniNo.ToString ());

			// memcardフォーマットしてインポートするかどうか
			if ( CommonConfig.isMemorycardFormat ) {
				tmpIni.SetIniString ("Setting", constIniMemorycardFormat, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniMemorycardFormat, "0");
			}

			// memcardの自動インポートするかどうか
			if ( CommonConfig.isMemorycardAutoImport ) {
				tmpIni.SetIniString ("Setting", constIniMemorycardAutoImport, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniMemorycardAutoImport, "0");
			}

			// memcardの自動インポート時上書きチェックするかどうか
			if ( CommonConfig.isSavedataOverwriteCheck ) {
				tmpIni.SetIniString ("Setting", constIniSavedataOverwriteCheck, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniSavedataOverwriteCheck, "0");
			}

			// memcardの自動エクスポートするかどうか
			if ( CommonConfig.isMemorycardAutoExport ) {
				tmpIni.SetIniString ("Setting", constIniMemorycardAutoExport, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniMemorycardAutoExport, "0");
			}

			// basSLUS_21268.dat を出力するときANKに変換する
			if ( CommonConfig.isSavedataOutputANK ) {
				tmpIni.SetIniString ("Setting", constIniSavedataOutputANK, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniSavedataOutputANK, "0");
			}

			// 翻訳するかどうか
			if ( CommonConfig.isTranslateWithGoogle ) {
				tmpIni.SetIniString ("Setting", constIniTranslateWithGoogle, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniTranslateWithGoogle, "0");
			}
			tmpIni.SetIniString ("Setting", constIniTranslateURL, CommonConfig.TranslateURL);

			// memcardインポート時にバックアップを作るかどうか
			if ( CommonConfig.isMemorycardBackup ) {
				tmpIni.SetIniString ("Setting", constIniMemorycardBackup, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniMemorycardBackup, "0");
			}

			// エクスポート時に上書きチェックするかどうか
			if ( CommonConfig.isExportOverwriteCheck ) {
				tmpIni.SetIniString ("Setting", constIniExportOverwriteCheck, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniExportOverwriteCheck, "0");
			}

			// インポート時にタイムスタンプを使うかどうか
			if ( CommonConfig.isImportUseTimestamp ) {
				tmpIni.SetIniString ("Setting", constIniImportUseTimestamp, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniImportUseTimestamp, "0");
			}

			// 解像度を変更するかどうか
			if ( CommonConfig.isChangeResolution ) {
				tmpIni.SetIniString ("Setting", constIniChangeResolution, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniChangeResolution, "0");
			}

			// 解像度の幅
			tmpIni.SetIniString ("Setting", constIniResWidth, CommonConfig.ResWidth.ToString ());

			// 解像度の高さ
			tmpIni.SetIniString ("Setting", constIniResHeight, CommonConfig.ResHeight.ToString ());

			// 解像度の垂直周波数
			tmpIni.SetIniString ("Setting", constIniResFrequency, CommonConfig.ResFrequency.ToString ());

			// 解像度の色深度
			tmpIni.SetIniString ("Setting", constIniResBitsPerPel, CommonConfig.ResBitsPerPel.ToString ());

			// エミュレート終了後にPCをシャットダウンするかどうか
			if ( CommonConfig.isAutoShutdown ) {
				tmpIni.SetIniString ("Setting", constIniAutoShutdown, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniAutoShutdown, "0");
			}

			// アイコンサイズ
			tmpIni.SetIniString ("Setting", constIniIconSize, CommonConfig.IconSize.ToString ());

			// シリアルを自動取得するかどうか
			if ( CommonConfig.isAutoGetSerial ) {
				tmpIni.SetIniString ("Setting", constIniAutoGetSerial, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniAutoGetSerial, "0");
			}

			// フォント
			tmpIni.SetIniString ("Setting", constIniFontName, CommonConfig.FontName);

			// 文字色
			tmpIni.SetIniString ("Setting", constIniForegroundColor
				, CommonConfig.Foreground.R.ToString ("X2")
				+ CommonConfig.Foreground.G.ToString ("X2")
				+ CommonConfig.Foreground.B.ToString ("X2")
			);

			// 背景色
			tmpIni.SetIniString ("Setting", constIniBackgroundColor
				, CommonConfig.Background.R.ToString ("X2")
				+ CommonConfig.Background.G.ToString ("X2")
				+ CommonConfig.Background.B.ToString ("X2")
			);

			// リストビューの背景画像
			tmpIni.SetIniString ("Setting", constIniBackgroundImage, CommonConfig.BackgroundImage);

			// PCSX2を強制的に終了させるかどうか
			tmpIni.SetIniString ("Setting", constIniUseKillPCSX2, CommonConfig.isUseKillPCSX2.ToString ());

			// PCSX2を強制終了するホットキー
			tmpIni.SetIniString ("Setting", constIniKillPCSX2HotKey, CommonConfig.KillPCSX2HotKey.ToString ());

			// 言語ID
			tmpIni.SetIniString ("Setting", constIniLanguage, CommonConfig.LanguagesCode[CommonConfig.LanguageNo].ToString ());

			// ダブルクリックしたときの動作
			if ( CommonConfig.isDoubleClickAction ) {
				tmpIni.SetIniString ("Setting", constIniDoubleClickAction, "1");
			} else {
				tmpIni.SetIniString ("Setting", constIniDoubleClickAction, "0");
			}

			// ゲームパッドを使うかどうか
			tmpIni.SetIniString ("Setting", constIniJoypadUse, CommonConfig.JoypadUse.ToString ());

			// マウスの左ボタンと同じ動作をさせる
			tmpIni.SetIniString ("Setting", constIniJoypadMouseLeftButton, CommonConfig.JoypadMouseLeftButton.ToString ());

			// マウスの右ボタンと同じ動作をさせる
			tmpIni.SetIniString ("Setting", constIniJoypadMouseRightButton, CommonConfig.JoypadMouseRightButton.ToString ());

			// マウスの上移動と同じ動作をさせる
			tmpIni.SetIniString ("Setting", constIniJoypadMoveUp, CommonConfig.JoypadMoveUp.ToString ());

			// マウスの下移動と同じ動作をさせる
			tmpIni.SetIniString ("Setting", constIniJoypadMoveDown, CommonConfig.JoypadMoveDown.ToString ());

			// マウスの右移動と同じ動作をさせる
			tmpIni.SetIniString ("Setting", constIniJoypadMoveRight, CommonConfig.JoypadMoveRight.ToString ());

			// マウスの左移動と同じ動作をさせる
			tmpIni.SetIniString ("Setting", constIniJoypadMoveLeft, CommonConfig.JoypadMoveLeft.ToString ());

			// マウスを早く動かさせる
			tmpIni.SetIniString ("Setting", constIniJoypadSpeedUp, CommonConfig.JoypadSpeedUp.ToString ());

			// マウスを遅く動かさせる
			tmpIni.SetIniString ("Setting", constIniJoypadSpeedDown, CommonConfig.JoypadSpeedDown.ToString ());

			// TABキーと同じ動作をさせる
			tmpIni.SetIniString ("Setting", constIniJoypadTabKey, CommonConfig.JoypadTabKey.ToString ());

			// SHIFT+TABキーと同じ動作をさせる
			tmpIni.SetIniString ("Setting", constIniJoypadShiftTabKey, CommonConfig.JoypadShiftTabKey.ToString ());

			// マウスの移動距離
			tmpIni.SetIniString ("Setting", constIniJoypadSensitivity, CommonConfig.JoypadSensitivity.ToString ());

			// 早く移動する時のマウスの移動距離倍率
			tmpIni.SetIniString ("Setting", constIniSpeedUpMultiplier, CommonConfig.SpeedUpMultiplier.ToString ());

			// 遅く移動する時のマウスの移動距離倍率
			tmpIni.SetIniString ("Setting", constIniSpeedDownMultiplier, CommonConfig.SpeedDownMultiplier.ToString ());

			// 終了させるボタンを6つ
			tmpIni.SetIniString ("Setting", constIniJoypadExitButtons, CommonConfig.JoypadExitButtons);

			// iniファイルを閉じる
			tmpIni.Close ();

			// Runs after the main ini has been closed, so the main settings are written before the
			// profiles.
			WriteProfilesFast ();
		}
	}
}
