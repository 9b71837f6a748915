/*
 * Picks the user-interface language at start-up and loads every display string of the launcher
 * from a per-language INI file into the static fields of LocalizedMsg. Files in nowDirectory named
 * like language_??.ini are matched to .NET neutral cultures, which fills
 * CommonConfig.LanguagesCode and CommonConfig.LanguagesList side by side. The same pass may pick a
 * code that agrees with the current UI culture. That code, or JA or EN, is the fallback when
 * setting.ini names no language. The chosen code is written back to setting.ini, and its position
 * in the code list becomes CommonConfig.LanguageNo. The rest of the method reads each message by
 * section and key from language_<code>.ini, with an English text as the fallback, and then closes
 * the file.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Management;

namespace PS2Lunch
{
	public partial class Form1 : System.Windows.Forms.Form
	{
        /// <summary>
        /// Uses nowDirectory for the file scan, so that field has to hold a directory before the
        /// call. CommonConfig's two lists are only appended to here and are never cleared.
        /// </summary>
        private void LocalizedMsgInit()
        {
            // for localize
            // languageファイルの場所
            string[] inis = Directory.GetFiles(nowDirectory, "language_??.ini");
            // Stays empty unless some language file fits the current UI culture. Empty means the
            // code below falls back to the fixed JA or EN choice.
            string signature = "";
            // Declared outside the loop because the same counter is reset and reused for the
            // LanguageNo search further down.
            int i = 0;
            // Walks the files in the order GetFiles returned them. That order decides the order of
            // CommonConfig.LanguagesCode, and so the index that ends up in LanguageNo.
            for (; i < inis.Length; i++)
            {
                // Every neutral culture is tried against each file until one fits. Enumeration
                // order decides which culture wins when several names would fit the same file.
                foreach (System.Globalization.CultureInfo c in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.NeutralCultures))
                {
                    // Matches by substring on the upper-cased full path. For
                    // C:\PS2\language_EN.ini the probe is EN.INI, found at a position above zero.
                    // The length check rejects culture names shorter than two letters. An empty
                    // name would turn the probe into plain .INI, which every file name contains.
                    if (inis[i].ToUpper().IndexOf(c.Name.ToUpper() + ".INI") > 0 && c.Name.Length >= 2)
                    {
                        // Code and display name are added at the same moment, so index i in one
                        // list names the same language as index i in the other.
                        CommonConfig.LanguagesCode.Add(c.Name.ToUpper());
                        CommonConfig.LanguagesList.Add(c.DisplayName);
                        // Example: with CurrentUICulture ja-JP and language_JA.ini present, JA-JP
                        // starts with JA, so signature becomes JA. The scan does not stop at a
                        // hit, so a later matching file overwrites it and the last match in
                        // GetFiles order wins.
                        if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.ToUpper().StartsWith(c.Name.ToUpper()))
                        {
                            signature = c.Name.ToUpper();
                        }
                        // Leaves the culture loop at the first fit, so each file adds at most one
                        // entry to each list.
                        break;
                    }
                }
            }

            // The relative path resolves against the process working directory at the time of the
            // call.
            cIni iniSetting = new cIni(".\\setting.ini");
            string language;
            // A language already stored in setting.ini takes precedence. The detected code only
            // serves as the fallback for a missing key.
            if (signature.Length > 0)
            {
                // signature holds the upper-cased code of a language file that fits the UI
                // culture, e.g. JA, and is passed as the fallback.
                language = iniSetting.GetIniString("Setting", constIniLanguage, signature);
            }
            else
            {
                // Reached when no language file matched the UI culture. The test is case-sensitive
                // on the culture name, whose language part .NET gives in lower case, e.g. ja-JP.
                // So a Japanese UI culture falls back to JA, and every other culture in this
                // branch falls back to EN.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja"))
                {
                    language = iniSetting.GetIniString("Setting", constIniLanguage, "JA");
                }
                else
                {
                    language = iniSetting.GetIniString("Setting", constIniLanguage, "EN");
                }
            }
            // Only JP, in any letter case, is rewritten. Other values keep the case they were
            // stored with, which matters for the case-sensitive comparison below.
            if (language.ToUpper() == "JP") language = "JA";     // 旧バージョン対応

            // Runs on each call and uses a path relative to the working directory. File.Exists
            // makes the delete a no-op when the file is absent.
            if (File.Exists(".\\language_JP.ini")) File.Delete(".\\language_JP.ini");       // 旧バージョンファイル

            // Finds the position of the chosen code in the list built above. If nothing matches,
            // LanguageNo keeps the value it already had. If a code occurs twice, the later index
            // wins because the loop does not break.
            for (i = 0; i < CommonConfig.LanguagesCode.Count; i++)
            {
                // Exact, case-sensitive comparison against the upper-cased codes, so a stored
                // value of ja would not match JA. Example: codes [EN, JA] and language JA give
                // LanguageNo = 1.
                if (language == CommonConfig.LanguagesCode[i].ToString())
                {
                    CommonConfig.LanguageNo = i;
                }
            }

            // The file name is built from the chosen code whether or not that code appears in the
            // list, e.g. language_JA.ini. Every read below goes through this object.
            cIni iniLanguage = new cIni(".\\language_" + language + ".ini");
            // Writing the code back stores the normalised or detected value. A JP entry becomes
            // JA, and a start with no stored language records the one it picked.
            iniSetting.SetIniString("Setting", constIniLanguage, language);
            // Only the settings file is closed here. The language file stays open until the last
            // string has been read.
            iniSetting.Close();

            // From here on, each line copies one text into a static field of LocalizedMsg.
            // Sections group keys by window, for example Common, MainWindow, SettingWindow,
            // DefaultSettingWindow, SearchWindow and ISOFolderWindow. A translation has to use the
            // same section and key as this code for its value to take the place of the English
            // text.
            LocalizedMsg.msgError = iniLanguage.GetIniString("Common", "MsgError", constEnumError);

            // The English literals are what the user sees for any key the chosen language file
            // lacks, for example with a partial translation.
            LocalizedMsg.msgSettingFileAlreadyExist = iniLanguage.GetIniString("MainWindow", "MsgSettingFileAlreadyExist", "Already exist \"Setting\" file, not folder. Cannot start...");
            LocalizedMsg.msgCannotCreateSettingFolder = iniLanguage.GetIniString("MainWindow", "MsgCannotCreateSettingFolder", "Cannot create \"Setting\" folder.");
            LocalizedMsg.msgInvalidPCSX2EXE = iniLanguage.GetIniString("MainWindow", "MsgInvalidPCSX2EXE", "Invalid PCSX2.exe.");
            LocalizedMsg.msgAskConfigSave = iniLanguage.GetIniString("MainWindow", "MsgAskConfigSave", "Save config?");
            LocalizedMsg.buttonNormalStart = iniLanguage.GetIniString("MainWindow", "ButtonNormalStart", "Normal Start");
            LocalizedMsg.buttonSettingStart = iniLanguage.GetIniString("MainWindow", "ButtonSettingStart", "Config Save Start");
            LocalizedMsg.buttonChangeSetting = iniLanguage.GetIniString("MainWindow", "ButtonChangeSetting", "Change Profile");
            LocalizedMsg.buttonNewSetting = iniLanguage.GetIniString("MainWindow", "ButtonNewSetting", "New Profile");
            LocalizedMsg.menuDeleteSetting = iniLanguage.GetIniString("MainWindow", "MenuDeleteSetting", "Delete");
            LocalizedMsg.menuDeleteTree = iniLanguage.GetIniString("MainWindow", "MenuDeleteTree", "Delete from current tree");
            LocalizedMsg.buttonChangeTree = iniLanguage.GetIniString("MainWindow", "ButtonChangeTree", "Tree View");
            LocalizedMsg.buttonDefaultSetting = iniLanguage.GetIniString("MainWindow", "ButtonDefaultSetting", "PS2Lunch Setup");
            LocalizedMsg.buttonChangeView = iniLanguage.GetIniString("MainWindow", "ButtonChangeView", "Change View");
            // The Title, Memo1 to Memo3, Genre and Serial headers take their fallback from shared
            // constants rather than literals. Changing one of those constants changes the English
            // fallback here as well.
            LocalizedMsg.columnTitle = iniLanguage.GetIniString("MainWindow", "ColumnTitle", constIniTitle);
            LocalizedMsg.columnPcsx2Path = iniLanguage.GetIniString("MainWindow", "ColumnPcsx2Path", "Pcsx2 path");
            LocalizedMsg.columnMemo1 = iniLanguage.GetIniString("MainWindow", "ColumnMemo1", constIniMemo1);
            LocalizedMsg.columnMemo2 = iniLanguage.GetIniString("MainWindow", "ColumnMemo2", constIniMemo2);
            LocalizedMsg.columnMemo3 = iniLanguage.GetIniString("MainWindow", "ColumnMemo3", constIniMemo3);
            LocalizedMsg.columnGenre = iniLanguage.GetIniString("MainWindow", "ColumnGenre", constIniGenre);
            LocalizedMsg.columnSerial = iniLanguage.GetIniString("MainWindow", "ColumnSerial", constIniSerial);
            LocalizedMsg.columnLastStart = iniLanguage.GetIniString("MainWindow", "ColumnLastStart", "Last start");
            LocalizedMsg.columnSettingFolder = iniLanguage.GetIniString("MainWindow", "ColumnSettingFolder", "Setup folder");
            LocalizedMsg.columnMemcardGroup = iniLanguage.GetIniString("MainWindow", "ColumnMemcardGroup", "Memory card group");

            // The value keeps the description|pattern layout of a WinForms file dialog filter. A
            // translation needs the bar and the *.exe pattern intact, and only the part before the
            // bar is free text.
            LocalizedMsg.fileSelectFilter = iniLanguage.GetIniString("DefaultSettingWindow", "FileSelectFilter", "PCSX2 Execute File(*.exe)|*.exe");
            LocalizedMsg.msgSelectPCSX2EXE = iniLanguage.GetIniString("DefaultSettingWindow", "MsgSelectPCSX2EXE", "Select PCSX2 execute file.");

            // Button texts shared by several windows (Open, OK, Cancel, Search) come from the
            // Common section, while the labels next to them come from window sections. The section
            // named on each line is the one that must hold the key.
            LocalizedMsg.buttonOpen = iniLanguage.GetIniString("Common", "ButtonOpen", "Open");
            LocalizedMsg.lablePCSX2Path = iniLanguage.GetIniString("DefaultSettingWindow", "LabelPCSX2Path", "PCSX2 Path");
            LocalizedMsg.buttonOK = iniLanguage.GetIniString("Common", "ButtonOK", "OK");
            LocalizedMsg.buttonCancel = iniLanguage.GetIniString("Common", "ButtonCancel", "Cancel");
            LocalizedMsg.msgSpaceDefault = iniLanguage.GetIniString("SettingWindow", "MsgSpaceDefault", "(If this setting is null, use default setting PCSX2 path.)");

            LocalizedMsg.buttonSearch = iniLanguage.GetIniString("Common", "ButtonSearch", "Search");
            LocalizedMsg.labelSearch = iniLanguage.GetIniString("SearchWindow", "LabelSearch", "Search Word");
            LocalizedMsg.labelProcess = iniLanguage.GetIniString("SearchWindow", "LabelProcess", "Process");
            LocalizedMsg.buttonProcess = iniLanguage.GetIniString("SearchWindow", "ButtonProcess", "Process");
            // This and MsgJoypadButtonNone fall back to the same constIniNone text but use
            // separate keys, so they can be translated differently.
            LocalizedMsg.comboBox0 = iniLanguage.GetIniString("SearchWindow", "ComboBox0", constIniNone);
            LocalizedMsg.comboBox1 = iniLanguage.GetIniString("SearchWindow", "ComboBox1", "Copy Title,Genre,Serial.");
            LocalizedMsg.comboBox2 = iniLanguage.GetIniString("SearchWindow", "ComboBox2", "Copy Title,Genre,Serial and Release Date to Memo3.");
            LocalizedMsg.comboBox3 = iniLanguage.GetIniString("SearchWindow", "ComboBox3", "Copy Genre,Serial and Release Date to Memo3.");
            LocalizedMsg.comboBox4 = iniLanguage.GetIniString("SearchWindow", "ComboBox4", "Copy Title,Serial.");
            LocalizedMsg.comboBox5 = iniLanguage.GetIniString("SearchWindow", "ComboBox5", "Copy Title only.");
            LocalizedMsg.comboBox6 = iniLanguage.GetIniString("SearchWindow", "ComboBox6", "Copy Serial only.");
            LocalizedMsg.comboBox7 = iniLanguage.GetIniString("SearchWindow", "ComboBox7", "Copy Genre only.");
            LocalizedMsg.comboBox8 = iniLanguage.GetIniString("SearchWindow", "ComboBox8", "Copy Release Date to Memo3 only.");
            LocalizedMsg.columnReleaseDate = iniLanguage.GetIniString("SearchWindow", "ColumnReleaseDate", "Release Date");
            LocalizedMsg.msgNotSelected = iniLanguage.GetIniString("SearchWindow", "MsgNotSelected", "Not selected.");
            LocalizedMsg.msgNoDataFound = iniLanguage.GetIniString("SearchWindow", "MsgNoDataFound", "No data found.");
            // The before-words default to nothing and the after-words start with a space. With
            // these defaults, a count such as 12 placed between them would read 12 titles found.
            LocalizedMsg.msgFoundBeforeWords = iniLanguage.GetIniString("SearchWindow", "MsgFoundBeforeWords", "");
            LocalizedMsg.msgFoundAfterWords = iniLanguage.GetIniString("SearchWindow", "MsgFoundAfterWords", @" titles found.");
            LocalizedMsg.msgCatalogueNotFound = iniLanguage.GetIniString("SearchWindow", "MsgCatalogueNotFound", "catalogue.txt does not exist.");

            LocalizedMsg.msgDelete = iniLanguage.GetIniString("MainWindow", "MsgDelete", "Delete this profile?");
            LocalizedMsg.msgUseDefault = iniLanguage.GetIniString("SettingWindow", "MsgUseDefault", "(use default)");

            LocalizedMsg.chkboxMemoryCardSave = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxMemoryCardSave", "Save memory card file in PS2Lunch folder.");

            LocalizedMsg.chkboxMemoryCardWhenNoData = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxMemoryCardWhenNoData", "Create new memory card file, when not saved memory card file in PS2Lunch folder.");
            LocalizedMsg.chkboxSavestate = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxSavestate", "Save Savestate files in PS2Lunch folder");
            LocalizedMsg.msgAskCreateNewMemoryCard = iniLanguage.GetIniString("MainWindow", "MsgAskCreateNewMemoryCard", "Do you want to create a new memory card file?");
            LocalizedMsg.msgAttentionCreateNewMemoryCard = iniLanguage.GetIniString("MainWindow", "MsgAttentionCreateNewMemoryCard", "Attention : Overwrite when memory card files exists.");
            LocalizedMsg.msgReadIni = iniLanguage.GetIniString("InitialWindow", "MsgReadIni", "Initializing : ");
            LocalizedMsg.chkboxCDVDFastStart = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxCDVDFastStart", "Normal Start with Reboot CDVD Fast (0.9.7 or higher)");

            LocalizedMsg.msgTitleRequire = iniLanguage.GetIniString("SettingWindow", "MsgTitleRequire", "Title is required.");
            LocalizedMsg.chkboxSavestateMove = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxSavestateMove", "Move Savestate files to PS2Lunch folder.(unchecked : copy only)");
            LocalizedMsg.chkboxSavestateRename = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxSavestateRename", "Set unique filename to Savestate file.");
            LocalizedMsg.chkboxSavestateAutoSlot = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxSavestateAutoSlot", "When F1 key is pressed, old savestates are automatically set to following slots.");
            LocalizedMsg.chkboxSavestateSort = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxSavestateSort", "Savestate files sort order by new.");
            LocalizedMsg.chkboxScreenShotSave = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxScreenShotSave", "If exist serial, add F8 screenshots to ImageCatalogue directory automatically.");
            LocalizedMsg.chkboxScreenShotMove = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxScreenShotMove", "Remove source screenshot files.");
            LocalizedMsg.chkboxScreenShotResize = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxScreenShotResize", "Screenshots resize to smaller than underbox.");
            LocalizedMsg.labelScreenShotWidth = iniLanguage.GetIniString("DefaultSettingWindow", "LabelScreenShotWidth", constIniWidth);
            LocalizedMsg.labelScreenShotHeight = iniLanguage.GetIniString("DefaultSettingWindow", "LabelScreenShotHeight", "Height");
            LocalizedMsg.msgNotExistDefaultProfile = iniLanguage.GetIniString("MainWindow", "MsgNotExistDefaultProfile", "Default profile does not exist. ");
            LocalizedMsg.msgAskCreateDefaultProfile = iniLanguage.GetIniString("MainWindow", "MsgAskCreateDefaultProfile", "Do you want to create Default profile?");
            LocalizedMsg.chkboxBackupInis = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxBackupInis", "Restore \"inis\" files at the end.");
            LocalizedMsg.treeMenuCreateNode = iniLanguage.GetIniString("MainWindow", "TreeMenuCreateNode", "Create Root Node");
            LocalizedMsg.treeMenuRenameNode = iniLanguage.GetIniString("MainWindow", "TreeMenuRenameNode", "Rename Node");
            // The %s marker is stored unchanged; nothing in this method substitutes it.
            LocalizedMsg.treeMenuAddUncategorized = iniLanguage.GetIniString("MainWindow", "TreeMenuAddUncategorized", "Add all uncategorized games into %s");
            LocalizedMsg.treeMenuDeleteNode = iniLanguage.GetIniString("MainWindow", "TreeMenuDeleteNode", "Delete Node");
            LocalizedMsg.treeMenuCreateSubNode = iniLanguage.GetIniString("MainWindow", "TreeMenuCreateSubNode", "Create SubNode");
            LocalizedMsg.treeMenuNewNode = iniLanguage.GetIniString("MainWindow", "TreeMenuNewNode", "New Node");
            LocalizedMsg.msgDuplicateNode = iniLanguage.GetIniString("MainWindow", "MsgDuplicateNode", "Duplicate Node.");
            LocalizedMsg.msgImpossibleLetter = iniLanguage.GetIniString("MainWindow", "MsgImpossibleLetter", "Impossible letter included.");
            LocalizedMsg.treeAllGames = iniLanguage.GetIniString("MainWindow", "TreeAllGames", "All Games");
            LocalizedMsg.comboBoxPortableIni0 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxPortableIni0", "Does nothing.");
            LocalizedMsg.comboBoxPortableIni1 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxPortableIni1", "Always use portable.ini");
            LocalizedMsg.comboBoxPortableIni2 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxPortableIni2", "Always delete portable.ini");
            LocalizedMsg.chkboxMemorycardFormat = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxMemorycardFormat", "Use formatted memorycard.");
            LocalizedMsg.chkboxMemorycardAutoImport = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxMemorycardAutoImport", "Automatic import .psu/.max/.cbs/.sps/.xps/.psv files from \"savefiles\" folder into memorycard.");
            LocalizedMsg.chkboxSavedataOverwriteCheck = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxSavedataOverwriteCheck", "If same game savefile is exist in memorycard, confirmation before overwriting the file.");
            LocalizedMsg.chkboxMemorycardAutoExport = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxMemorycardAutoExport", "Automatic export .psu files from memorycard to \"savefiles\" folder.");
            LocalizedMsg.chkboxSavedataOutputANK = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxSavedataOutputANK", "Exported savefile's filenames convert to ANK. (Recommended checked non-Japanese Windows)");
            LocalizedMsg.chkboxTranslateWithGoogle = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxTranslateWithGoogle", "Exported savefile's filenames translate with google.com. (Japanese Games only)");
            LocalizedMsg.chkboxMemoryBackup = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxMemoryBackup", "Backup memorycard files into \"memcards\" folder when PS2Lunch change these files.");
            // Like the menu text above, this keeps a literal %s inside the sentence, so a
            // translation that moves it changes where the inserted part appears.
            LocalizedMsg.msgOverwriteSavefile = iniLanguage.GetIniString("MainWindow", "MsgOverwriteSavefile", "Savedata is already exist. Do you want to overwrite %s savefile into the memorycard ?");
            LocalizedMsg.labelExport = iniLanguage.GetIniString("SettingWindow", "LabelExport", "Automatic export .psu files ?");
            LocalizedMsg.comboBoxExport0 = iniLanguage.GetIniString("SettingWindow", "ComboBoxExport0", "Use default setting.");
            LocalizedMsg.comboBoxExport1 = iniLanguage.GetIniString("SettingWindow", "ComboBoxExport1", "This game always export to \"savefiles\" folder.");
            LocalizedMsg.comboBoxExport2 = iniLanguage.GetIniString("SettingWindow", "ComboBoxExport2", "This game does not export save files.");
            LocalizedMsg.chkboxExportOverwriteCheck = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxExportOverwriteCheck", "Set unique filename to exported savefile.");
            LocalizedMsg.chkboxImportUseTimestamp = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxImportUseTimestamp", "Import savefile which \"modified timestamp\" is newer than memorycard's \"modified timestamp\".");
            // INI values are single lines, so a translation writes line breaks as the two
            // characters backslash and n. The Replace turns them into real newlines: a file value
            // of a\nb becomes a, a line break, then b. The English fallback already holds real
            // newlines and passes through unchanged.
            LocalizedMsg.msgUseCreateTimestampNotRecomended = iniLanguage.GetIniString("DefaultSettingWindow", "MsgUseCreateTimestampNotRecomended", "When this option is uncheked, PS2Lunch import savefiles which \"created timestamp\" are newer than the memorycard's \"modified timestamp\".\nNot recommended because \"created timestamp\" is modified with file copy action.\nIf you can change \"modified timestamp\" on your hand,  strongly recommend to check this option.").Replace(@"\n", "\n");
            LocalizedMsg.chkboxChangeResolution = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxChangeResolution", "Change resolution");
            LocalizedMsg.chkboxAutoShutdown = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxAutoShutdown", "Auto shutdown when stop the game. (Not official, experimental support)");
            LocalizedMsg.menuOpenExplorer = iniLanguage.GetIniString("MainWindow", "MenuOpenExplorer", "Explorer");
            // The leading space makes the 80x80 entry seven characters long, the same as 120x120
            // and the larger sizes, so the entries line up.
            LocalizedMsg.comboBoxIconSize0 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxIconSize0", " 80x 80");
            LocalizedMsg.comboBoxIconSize1 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxIconSize1", "120x120");
            LocalizedMsg.comboBoxIconSize2 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxIconSize2", "160x160");
            LocalizedMsg.comboBoxIconSize3 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxIconSize3", "200x200");
            LocalizedMsg.comboBoxIconSize4 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxIconSize4", "240x240");
            LocalizedMsg.labelIconSize = iniLanguage.GetIniString("DefaultSettingWindow", "LabelIconSize", "Icon size(Need restart when changed.)");
            LocalizedMsg.chkboxAutoGetSerial = iniLanguage.GetIniString("DefaultSettingWindow", "ChkboxAutoGetSerial", "If the profile serial is null, set the serial automatically when launch the game.");
            LocalizedMsg.labelIsoFolder = iniLanguage.GetIniString("ISOFolderWindow", "LabelIsoFolder", "ISO folder");
            LocalizedMsg.buttonCreateProfilesFromIsoFolder = iniLanguage.GetIniString("ISOFolderWindow", "ButtonCreateProfilesFromIsoFolder", "Create profiles from ISO folder");
            // The folder and file messages default to the same %s text, but each has its own key,
            // so they can be translated separately.
            LocalizedMsg.msgFolderDoesNotExist = iniLanguage.GetIniString("ISOFolderWindow", "MsgFolderDoesNotExist", "%s dose not exist.");
            LocalizedMsg.msgInvalidDefaultPCSX2EXE = iniLanguage.GetIniString("MainWindow", "MsgInvalidDefaultPCSX2EXE", "Invalid default PCSX2.exe. Please setup default pcsx2.exe.");
            LocalizedMsg.msgPS2LunchCDVDDoesNotExist = iniLanguage.GetIniString("MainWindow", "MsgPS2LunchCDVDDoesNotExist", "PS2LunchCDVD.exe dose not exist.");
            LocalizedMsg.msgISOChecking = iniLanguage.GetIniString("MainWindow", "MsgISOChecking", "ISO Files checking.");
            LocalizedMsg.labelIsoFile = iniLanguage.GetIniString("ISOFolderWindow", "LabelIsoFile", "ISO file (possible to select multi files)");
            LocalizedMsg.buttonCreateProfilesFromIsoFile = iniLanguage.GetIniString("ISOFolderWindow", "ButtonCreateProfilesFromIsoFile", "Create a profile from ISO file");
            LocalizedMsg.msgFileDoesNotExist = iniLanguage.GetIniString("ISOFolderWindow", "MsgFileDoesNotExist", "%s dose not exist.");
            // This text carries two numbered markers, %s1 and %s2, where the others carry a single
            // %s. Both are stored as written.
            LocalizedMsg.msgAlreadyExistSerial = iniLanguage.GetIniString("MainWindow", "MsgAlreadyExistSerial", "Already exists serial %s1(%s2) game. Do you want to create profile?");
            LocalizedMsg.stripMenuSortByTitle = iniLanguage.GetIniString("MainWindow", "StripMenuSortByTitle", "Sort by Title");
            LocalizedMsg.stripMenuSortByPCSX2Path = iniLanguage.GetIniString("MainWindow", "StripMenuSortByPCSX2Path", "Sort by PCSX2 Path");
            LocalizedMsg.stripMenuSortByMemo1 = iniLanguage.GetIniString("MainWindow", "StripMenuSortByMemo1", "Sort by Memo1");
            LocalizedMsg.stripMenuSortByMemo2 = iniLanguage.GetIniString("MainWindow", "StripMenuSortByMemo2", "Sort by Memo2");
            LocalizedMsg.stripMenuSortByMemo3 = iniLanguage.GetIniString("MainWindow", "StripMenuSortByMemo3", "Sort by Memo3");
            LocalizedMsg.stripMenuSortByMemorycardGroup = iniLanguage.GetIniString("MainWindow", "StripMenuSortByMemorycardGroup", "Sort by Memorycard Group");
            LocalizedMsg.stripMenuSortByGenre = iniLanguage.GetIniString("MainWindow", "StripMenuSortByGenre", "Sort by Genre");
            LocalizedMsg.stripMenuSortBySerial = iniLanguage.GetIniString("MainWindow", "StripMenuSortBySerial", "Sort by Serial");
            LocalizedMsg.stripMenuSortByLastStart = iniLanguage.GetIniString("MainWindow", "StripMenuSortByLastStart", "Sort by Last Start");
            // Inside one filter entry, a semicolon separates the image patterns, while the bar
            // separates the description from them. A translation must keep both separators.
            LocalizedMsg.imageSelectFilter = iniLanguage.GetIniString("DefaultSettingWindow", "ImageSelectFilter", "Image File(*.bmp,*.gif,*.jpg,*.jpeg,*.png)|*.bmp;*.gif;*.jpg;*.jpeg;*.png");
            LocalizedMsg.msgSelectImage = iniLanguage.GetIniString("DefaultSettingWindow", "MsgSelectImage", "Select backgroud image");
            LocalizedMsg.buttonSelectFont = iniLanguage.GetIniString("DefaultSettingWindow", "ButtonSelectFont", "Select Font");
            LocalizedMsg.buttonSelectColor = iniLanguage.GetIniString("DefaultSettingWindow", "ButtonSelectColor", "Select Color");
            LocalizedMsg.labelFontName = iniLanguage.GetIniString("DefaultSettingWindow", "LabelFontName", "Font Name");
            LocalizedMsg.labelForegroundColor = iniLanguage.GetIniString("DefaultSettingWindow", "LabelForegroundColor", "Foreground color");
            LocalizedMsg.labelBackgroundColor = iniLanguage.GetIniString("DefaultSettingWindow", "LabelBackgroundColor", "Background color");
            LocalizedMsg.labelBackgroundImage = iniLanguage.GetIniString("DefaultSettingWindow", "LabelBackgroundImage", "Background image");
            LocalizedMsg.labelSavestateMaxCount = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSavestateMaxCount", "max history files ( 0 = unlimited )");
            // This line names its section IsoFolderWindow, while the other ISO folder texts use
            // ISOFolderWindow. A translation has to follow the spelling on each line.
            LocalizedMsg.chkboxSearchSubfolder = iniLanguage.GetIniString("IsoFolderWindow", "ChkboxSearchSubfolder", "Search files from subfolders");
            LocalizedMsg.labelMesureHangup = iniLanguage.GetIniString("DefaultSettingWindow", "LabelMesureHangup", "Measure for PCSX2 hangs-up");
            LocalizedMsg.comboBoxMesureHangup0 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxMesureHangup0", "To do something myself");
            LocalizedMsg.comboBoxMesureHangup1 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxMesureHangup1", "Use Kill PCSX2 Button");
            LocalizedMsg.comboBoxMesureHangup2 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxMesureHangup2", "Enable Hot-Key for Kill PCSX2");
            LocalizedMsg.labelSetupTabPage1 = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSetupTabPage1", "PCSX2 Setting");
            LocalizedMsg.labelSetupTabPage2 = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSetupTabPage2", "Memorycard Option");
            LocalizedMsg.labelSetupTabPage3 = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSetupTabPage3", "Savestate Option");
            LocalizedMsg.labelSetupTabPage4 = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSetupTabPage4", "Screenshot Option");
            LocalizedMsg.labelSetupTabPage5 = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSetupTabPage5", "Design");
            LocalizedMsg.labelLanguage = iniLanguage.GetIniString("DefaultSettingWindow", "LabelLanguage", "Language(Need restart when changed)");
            LocalizedMsg.stripMenuSaveLastConfig = iniLanguage.GetIniString("MainWindow", "StripMenuSaveLastConfig", "Save Last Config");
            LocalizedMsg.labelDoubleClickAction = iniLanguage.GetIniString("DefaultSettingWindow", "LabelDoubleClickAction", "Double click action");
            LocalizedMsg.labelSetupTabPage6 = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSetupTabPage6", "Joypad");
            LocalizedMsg.labelJoypadUse = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadUse", "Joypad use");
            // The numbered ComboBoxJoypadUse keys are independent entries. Adding an option means
            // adding one more key, field and fallback here.
            LocalizedMsg.comboBoxJoypadUse0 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxJoypadUse0", "Disable");
            LocalizedMsg.comboBoxJoypadUse1 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxJoypadUse1", "Use Joypad with mouse mode");
            LocalizedMsg.comboBoxJoypadUse2 = iniLanguage.GetIniString("DefaultSettingWindow", "ComboBoxJoypadUse2", "Use Joypad with keyboard mode");
            LocalizedMsg.labelJoypadMoveUp = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadMoveUp", "Up Button");
            LocalizedMsg.labelJoypadMoveDown = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadMoveDown", "Down Button");
            LocalizedMsg.labelJoypadMoveRight = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadMoveRight", "Right Button");
            LocalizedMsg.labelJoypadMoveLeft = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadMoveLeft", "Left Button");
            LocalizedMsg.labelJoypadMouseLeftButton = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadMouseLeftButton", "Mouse Left Button");
            LocalizedMsg.labelJoypadMouseRightButton = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadMouseRightButton", "Mouse Right Button");
            LocalizedMsg.labelJoypadTabKey = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadTabKey", "Tab key");
            LocalizedMsg.labelJoypadShiftTabKey = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadShiftTabKey", "Shift+Tab Key");
            LocalizedMsg.labelJoypadSpeedUp = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadSpeedUp", "Speed Up");
            LocalizedMsg.labelJoypadSpeedDown = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadSpeedDown", "Speed Down");
            LocalizedMsg.labelJoypadSensitivity = iniLanguage.GetIniString("DefaultSettingWindow", "LabelJoypadSensitivity", "Joypad Sensitivity");
            LocalizedMsg.labelSensitivitySetting = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSensitivitySetting", "Sensitivity setting in mouse mode");
            LocalizedMsg.labelSpeedUpMultiplier = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSpeedUpMultiplier", "Speed Up Multiplier");
            LocalizedMsg.labelSpeedDownMultiplier = iniLanguage.GetIniString("DefaultSettingWindow", "LabelSpeedDownMultiplier", "Speed Down Multiplier");
            LocalizedMsg.msgJoypadButton = iniLanguage.GetIniString("DefaultSettingWindow", "MsgJoypadButton", "Button");
            LocalizedMsg.msgJoypadButtonNone = iniLanguage.GetIniString("DefaultSettingWindow", "MsgJoypadButtonNone", constIniNone);
            LocalizedMsg.buttonExit = iniLanguage.GetIniString("MainWindow", "ButtonExit", "Exit");
            LocalizedMsg.msgConfirmExit = iniLanguage.GetIniString("MainWindow", "MsgConfirmExit", "Do you want to exit?");
            LocalizedMsg.msgPushJoypadButtons = iniLanguage.GetIniString("DefaultSettingWindow", "MsgPushJoypadButtons", "Push joypad buttons.");
            LocalizedMsg.msgPushJoypadButtonsRecommend = iniLanguage.GetIniString("DefaultSettingWindow", "MsgPushJoypadButtonsRecommend", "(over 6 buttons recommend.  e.g. L1+L2+R1+R2+START+SELECT)");
            // The key read here is ButtonPushJoypadButtons, not a name matching the field, so a
            // translation file has to use that key to change this button text.
            LocalizedMsg.buttonJoypadExitButtons = iniLanguage.GetIniString("DefaultSettingWindow", "ButtonPushJoypadButtons", "Setup the combination of buttons for exit PCSX2");
            LocalizedMsg.buttonNext = iniLanguage.GetIniString("MainWindow", "ButtonNext", "Next (F3)");
            LocalizedMsg.buttonLast = iniLanguage.GetIniString("MainWindow", "ButtonLast", "Last (Shift+F3)");
            LocalizedMsg.buttonColumn = iniLanguage.GetIniString("MainWindow", "ButtonColumn", "Search column");
            LocalizedMsg.buttonClose = iniLanguage.GetIniString("MainWindow", "ButtonClose", "Close");
            LocalizedMsg.buttonCreateExefile = iniLanguage.GetIniString("MainWindow", "ButtonCreateExefile", "Create executable file");
            LocalizedMsg.msgCannotCreateExefile = iniLanguage.GetIniString("MainWindow", "MsgCannotCreateExefile", "Can't create executable file. Probably the last compilations are not completed.");

            // Every read of the language file must stay above this Close, so a new message key
            // belongs before this line.
            iniLanguage.Close();
        }
	}
}
