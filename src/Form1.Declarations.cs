/*
 * Holds no logic of its own. InitializeComponent fills in the control fields and wires their
 * events, and it registers the tooltip, the image list and the four timers with the components
 * container. The other parts of Form1 read and change the state fields. The path constants can be
 * joined directly to a folder that has no trailing separator, and several ini key constants are
 * reused as column tags and search menu captions. The native structs mirror the user32 layouts
 * they are passed to, and some of those calls rely on a size value that matches the struct.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using SharpDX.DirectInput;
using SharpDX.XInput;

namespace PS2Lunch
{
    /// <summary>
    /// The declarations that Form1's partial files share: the controls InitializeComponent
    /// creates, the window's state, the names of files, folders and ini keys, and the Windows
    /// calls.
    /// </summary>
    public partial class Form1
    {
        /// <summary>
        /// Owns the tooltip, the large image list and all four timers, since InitializeComponent
        /// creates each of them with this container; disposing the container disposes them too.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip1;
        /// <summary>
        /// A hidden 18 by 17 box whose tooltip text is "0". Its MouseLeave handler is also attached
        /// to View1.MouseEnter, so entering the list runs the same code as leaving this box.
        /// </summary>
        private PictureBox dummyPictureBox;
        /// <summary>
        /// The profile list in the right pane of splitContainer1. It fills the pane, allows one
        /// selection at a time, sorts ascending to start with, and takes its large icons from
        /// imageListLarge.
        /// </summary>
        private ListView View1;
        /// <summary>
        /// Each column header's Tag holds an ini key constant, or the literal "SettingFolder", so a
        /// column can be mapped to a setting through its Tag. Display order differs from collection
        /// order: MemcardGroup is shown at index 5, ahead of Genre, Serial and LastStart, so Index
        /// and DisplayIndex are not interchangeable.
        /// </summary>
        private ColumnHeader Title;
        private ColumnHeader Pcsx2Path;
        private ColumnHeader Memo1;
        private ColumnHeader Memo2;
        private ColumnHeader Memo3;
        private ColumnHeader Genre;
        private ColumnHeader Serial;
        private ColumnHeader LastStart;
        /// <summary>
        /// The designer gives this column a width of 0, so it exists in every row but is not seen.
        /// </summary>
        private ColumnHeader SettingFolder;
        private ColumnHeader MemcardGroup;
        /// <summary>
        /// Images are 80 by 80 at 32-bit colour, and any image added to the list is scaled to that
        /// size.
        /// </summary>
        private ImageList imageListLarge;
        private Panel Panel1;
        /// <summary>
        /// The tree sits on the left and the list on the right. Panel1MinSize is 0, so the splitter
        /// can be dragged all the way to hide the tree.
        /// </summary>
        private SplitContainer splitContainer1;
        private TreeView TView1;
        private ToolStrip toolStrip1;
        /// <summary>
        /// The drop-down's only item, saveLastConfigToolStripMenuItem, starts disabled and cannot
        /// be clicked until something enables it.
        /// </summary>
        private ToolStripDropDownButton btNormalStart;
        private ToolStripMenuItem saveLastConfigToolStripMenuItem;
        private ToolStripButton btUpdateStart;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton btChangeProfile;
        /// <summary>
        /// A split button: clicking its main part raises ButtonClick, which runs
        /// btNewProfile_Click, while each ISO menu item runs its own Click handler.
        /// </summary>
        private ToolStripSplitButton btNewProfile;
        private ToolStripMenuItem btCreateProfilesFromIsoFolder;
        private ToolStripMenuItem btCreateProfilesFromIsoFile;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton btDefaultProfile;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton btChangeTree;
        /// <summary>
        /// Another split button: its main part runs btChangeForm_Click, and each of the nine sort
        /// items runs a separate handler.
        /// </summary>
        private ToolStripSplitButton btChangeForm;
        private ToolStripMenuItem SortByTitleToolStripMenuItem;
        private ToolStripMenuItem SortByPCSX2PathToolStripMenuItem;
        private ToolStripMenuItem SortByMemo1ToolStripMenuItem;
        private ToolStripMenuItem SortByMemo2ToolStripMenuItem;
        private ToolStripMenuItem SortByMemo3ToolStripMenuItem;
        private ToolStripMenuItem SortByMemorycardGroupToolStripMenuItem;
        private ToolStripMenuItem SortByGenreToolStripMenuItem;
        private ToolStripMenuItem SortBySerialToolStripMenuItem;
        private ToolStripMenuItem SortByLastStartToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton btExit;
        /// <summary>
        /// These are Windows Forms timers, so their Tick handlers run on the UI thread and can
        /// touch controls. None is enabled in the designer. The intervals are 3, 15 and 80 ms for
        /// timer1 to timer3, and timer4 keeps the default of 100 ms. Windows raises any interval
        /// under 10 ms to 10, so timer1 ticks no more often than every 10 ms.
        /// </summary>
        private Timer timer1;
        private Timer timer2;
        private Timer timer3;
        private Timer timer4;
        /// <summary>
        /// A hidden bar anchored to the bottom edge at y 567. It holds the search text box, the
        /// result label and a small tool strip with next, last, column and close buttons.
        /// </summary>
        private Panel searchPanel;
        private Panel panel2;
        private ToolStrip toolStrip2;
        private ToolStripButton btNext;
        private ToolStripButton btLast;
        private ToolStripSplitButton btColumn;
        /// <summary>
        /// Check-on-click items that choose which columns a search covers, and only Title starts
        /// checked. Their captions reuse the ini key constants, except the memory card group item,
        /// which has literal text.
        /// </summary>
        private ToolStripMenuItem MIsearchTitle;
        private ToolStripMenuItem MIsearchMemo1;
        private ToolStripMenuItem MIsearchMemo2;
        private ToolStripMenuItem MIsearchMemo3;
        private ToolStripMenuItem MIsearchMemoryCardGroup;
        private ToolStripMenuItem MIsearchGenre;
        private ToolStripMenuItem MIsearchSerial;
        private ToolStripButton btClose;
        private Label labelSeachresult;
        private TextBox searchTextBox;
        /// <summary>
        /// A hidden strip at y 503 that is 62 high, so it ends at 565. That fits inside the
        /// 599-high client area set by InitializeComponent, which equals constOpenBottom, but only
        /// 3 pixels of it would show at the closed height.
        /// </summary>
        private Panel ImagePanel;

        // The window's shared state.
        private int ProfileNo = 0;
        private bool RunWithArgument = false;
        private string settingDirectory = "";
        private string exeDirectory = "";
        private Bitmap bitmap1;
        private Bitmap bitmap2;
        private Bitmap bitmap3;
        private TreeNode nowSelectedNode;
        private TreeNode EditNode;
        private bool vOpen = false;
        private int vPadding = 0;
        private int pbIndex = 0;
        private int refreshCnt = 0;
        private int lastDataTno = 0;
        private bool lastDataExist = false;
        private int searchComboBoxNo = 2;
        private bool AlreadyStartPCSX2 = false;
        private ListViewItem mouseDownItem;
        private int view1oldsize = 0;
        private int wkSerialCnt = 0;
        /// <summary>
        /// Two gamepad sources, a DirectInput Joystick and an XInput Controller. Both stay null
        /// until assigned, because neither has an initializer.
        /// </summary>
        private Joystick joystick;
        private Controller controller;
        private int joypadCheckCnt = 0;
        private int joypadMoveUp = 0;
        private int joypadMoveDown = 0;
        private int joypadMoveLeft = 0;
        private int joypadMoveRight = 0;
        private int joypadTabKey = 0;
        private int joypadShiftTabKey = 0;
        private int mouseLeftButtonDown = 0;
        private int mouseRightButtonDown = 0;

        // Sizes of the window: the client height with the picture strip open (the closed
        // height is 506) and the height of the strip's pictures.
        private const int constOpenBottom = 599;
        private const int constImageSizeY = 90;

        // Files and folders, relative to the launcher's, a profile's or the emulator's folder.
        private const string constSettingFolder = "\\Setting";
        /// <summary>
        /// For example, a folder "D:\Games" joined with constSettingFolder gives
        /// "D:\Games\Setting", and joined with this constant gives "D:\Games\setting.ini".
        /// </summary>
        private const string constSettingIni = "\\setting.ini";
        /// <summary>
        /// Unlike the others, this constant already includes the Setting folder. Joining it to
        /// "D:\Games" gives "D:\Games\Setting\ProfilesFast.txt", but joining it to
        /// "D:\Games\Setting" would repeat the folder.
        /// </summary>
        private const string constFastIndex = "\\Setting\\ProfilesFast.txt";
        private const string constbkpFolder = "\\bkp";
        private const string constlastFolder = "\\last";
        private const string constImageCatalogueFolder = "\\ImageCatalogue";
        private const string constMemcardsFolder = "\\memcards";
        private const string constSavefilesFolder = "\\savefiles";
        private const string constP_inisFolder = "\\p_inis";
        private const string constM_inisFolder = "\\m_inis";
        private const string constP_sstatesFolder = "\\p_sstates";
        private const string constM_sstatesFolder = "\\m_sstates";
        private const string constPS2EpluginReg = "\\PS2Eplugin.reg";
        private const string constEmptyMemcardFile = "\\memcard.ps2";
        private const string constInisFolder = "\\inis";
        private const string constSstatesFolder = "\\sstates";
        private const string constSnapsFolder = "\\snaps";
        private const string constSnapFolder = "\\snap";
        private const string constPortableIniFile = "\\portable.ini";
        private const string constPortableIniFileBK = "\\portable.ini.bak";
        private const string constDefaultPcsx2Path = "\\PCSX2\\pcsx2.exe";
        /// <summary>
        /// The only path constant without a leading backslash. It starts with a dot, as
        /// Path.GetExtension results do, so the two can be compared directly.
        /// </summary>
        private const string constStatesaveExtension = ".p2s";

        // Values with a meaning of their own.
        private const string constDefault = "(Default)";
        private const string constDefaultProfile = "Default";
        private const string constEnumError = "Error";
        private const string constEND = "END";
        private const string constSerialUnknown = "UNKNOWN";
        private const string constSerialPBPX95201 = "PBPX-95201";
        /// <summary>
        /// The text of two backslash characters. This is the doubled separator you get when a
        /// folder ending in a backslash is joined to one of the path constants above.
        /// </summary>
        private const string constSlashSlash = "\\\\";
        /// <summary>
        /// Every field runs from year down to second at a fixed width with zero padding, so
        /// formatted times sort in time order as plain strings. HH is the 24-hour clock, so 9 pm
        /// gives "21" and sorts after 10 am's "10".
        /// </summary>
        private const string constSortYMDFormat = "yyyyMMddHHmmss";
        private const string constOrderFirst = "";
        private const string constOrderLast = "ZZZZZZZZZZZZZZZZ";

        // The emulator's ini sections and keys.
        private const string constIniFolders = "Folders";
        private const string constIniMemoryCards = "MemoryCards";
        private const string constIniSlot1_Filename = "Slot1_Filename";
        private const string constIniSlot1_Path = "Slot1_Path";
        private const string constIniConsole = "Console";
        private const string constIniMemorycard1 = "Memorycard1";

        // Keys of setting.ini and of each profile's setting.ini, section "Setting".
        private const string constIniTitle = "Title";
        private const string constIniTitleOld = "GameTitle";
        private const string constIniPcsx2Path = "Pcsx2Path";
        private const string constIniPcsx2PathOld = "PCSX2EXE";
        /// <summary>
        /// Equal to constIniPcsx2PathOld, so the two constants name the same key.
        /// </summary>
        private const string constIniPCSXEXEOld = "PCSX2EXE";
        private const string constIniMemo1 = "Memo1";
        private const string constIniMemo1Old = "Memo_1";
        private const string constIniMemo2 = "Memo2";
        private const string constIniMemo2Old = "Memo_2";
        private const string constIniMemo3 = "Memo3";
        private const string constIniMemo3Old = "Memo_3";
        private const string constIniGenre = "Genre";
        private const string constIniSerial = "Serial";
        private const string constIniSerialOld = "SerialNo";
        private const string constIniLastStart = "LastStart";
        private const string constIniLastStartOld = "LastStartDate";
        private const string constIniMemcardGroup = "MemcardGroup";
        private const string constIniTree = "Tree";
        private const string constIniMemorycardAutoExport = "MemorycardAutoExport";
        private const string constIniChangeResolution = "ChangeResolution";
        private const string constIniResWidth = "ResWidth";
        private const string constIniResHeight = "ResHeight";
        private const string constIniResFrequency = "ResFrequency";
        private const string constIniResBitsPerPel = "ResBitsPerPel";
        private const string constIniLanguage = "Language";
        private const string constIniSortName = "SortName";
        private const string constIniSortOrder = "SortOrder";
        /// <summary>
        /// "Ascending" here and "None" below are also names of SortOrder members, and "Details",
        /// "LargeIcon" and "Tile" are names of View members. Enum.Parse can therefore turn these
        /// strings into those enum values.
        /// </summary>
        private const string constIniSortOrderAscending = "Ascending";
        private const string constIniColumn = "Column";
        private const string constIniWidth = "Width";
        private const string constIniView = "View";
        private const string constIniDetails = "Details";
        private const string constIniLargeIcon = "LargeIcon";
        private const string constIniTile = "Tile";
        private const string constIniNone = "None";
        private const string constIniClientSizeWidth = "ClientSizeWidth";
        private const string constIniClientSizeHeight = "ClientSizeHeight";
        private const string constIniMainWindowMaximize = "MainWindowMaximize";
        private const string constIniSaveMemory = "SaveMemory";
        private const string constIniNewSaveMemory = "NewSaveMemory";
        private const string constIniSavestate = "Savestate";
        /// <summary>
        /// Differs from constIniSavestate only in the case of one letter. Whether the two name
        /// separate keys therefore depends on whether the ini reader compares keys
        /// case-sensitively.
        /// </summary>
        private const string constIniSavestateOld = "SaveState";
        private const string constIniSavestateMove = "SavestateMove";
        private const string constIniSavestateSort = "SavestateSort";
        private const string constIniSavestateRename = "SavestateRename";
        private const string constIniSavestateAutoSlot = "SavestateAutoSlot";
        private const string constIniSavestateMaxCount = "SavestateMaxCount";
        private const string constIniCDVDFastStart = "CDVDFastStart";
        private const string constIniScreenShotSave = "ScreenShotSave";
        private const string constIniScreenShotExtension = "ScreenShotExtension";
        private const string constIniScreenShotMove = "ScreenShotMove";
        private const string constIniScreenShotResize = "ScreenShotResize";
        private const string constIniScreenShotResizeWidth = "ScreenShotResizeWidth";
        /// <summary>
        /// The screenshot size defaults are kept as strings, like every ini value. The height
        /// default of 90 matches constImageSizeY.
        /// </summary>
        private const string constIniScreenShotResizeWidthDefault = "128";
        private const string constIniScreenShotResizeHeight = "ScreenShotResizeHeight";
        private const string constIniScreenShotResizeHeightDefault = "90";
        private const string constIniBackupInis = "BackupInis";
        private const string constIniSearchComboBoxNo = "SearchComboBoxNo";
        private const string constIniSelectedTree = "SelectedTree";
        private const string constIniTreeWidth = "TreeWidth";
        private const string constIniTreeView = "TreeView";
        private const string constIniPortableIniNo = "PortableIniNo";
        private const string constIniMemorycardFormat = "MemorycardFormat";
        private const string constIniMemorycardAutoImport = "MemorycardAutoImport";
        private const string constIniSavedataOverwriteCheck = "SavedataOverwriteCheck";
        private const string constIniSavedataOutputANK = "SavedataOutputANK";
        private const string constIniTranslateWithGoogle = "TranslateWithGoogle";
        private const string constIniTranslateURL = "TranslateURL";
        private const string constTranslateURLDefault = "https://translate.googleapis.com/translate_a/single?client=gtx&sl=ja&tl=en&dt=t&q=";
        private const string constIniMemorycardBackup = "MemorycardBackup";
        private const string constIniExportOverwriteCheck = "ExportOverwriteCheck";
        private const string constIniImportUseTimestamp = "ImportUseTimestamp";
        private const string constIniAutoShutdown = "AutoShutdown";
        private const string constIniIconSize = "IconSize";
        private const string constIniAutoGetSerial = "AutoGetSerial";
        private const string constIniFontName = "FontName";
        private const string constIniForegroundColor = "ForegroundColor";
        private const string constIniBackgroundColor = "BackgroundColor";
        private const string constIniBackgroundImage = "BackgroundImage";
        private const string constIniUseKillPCSX2 = "UseKillPCSX2";
        private const string constIniKillPCSX2HotKey = "KillPCSX2HotKey";
        private const string constIniDoubleClickAction = "DoubleClickAction";
        private const string constIniJoypadUse = "JoypadUse";
        private const string constIniJoypadMouseLeftButton = "JoypadMouseLeftButton";
        private const string constIniJoypadMouseRightButton = "JoypadMouseRightButton";
        private const string constIniJoypadMoveUp = "JoypadMoveUp";
        private const string constIniJoypadMoveDown = "JoypadMoveDown";
        private const string constIniJoypadMoveRight = "JoypadMoveRight";
        private const string constIniJoypadMoveLeft = "JoypadMoveLeft";
        private const string constIniJoypadSpeedUp = "JoypadSpeedUp";
        private const string constIniJoypadSpeedDown = "JoypadSpeedDown";
        private const string constIniJoypadTabKey = "JoypadTabKey";
        private const string constIniJoypadShiftTabKey = "JoypadShiftTabKey";
        private const string constIniJoypadSensitivity = "JoypadSensitivity";
        private const string constIniSpeedUpMultiplier = "SpeedUpMultiplier";
        private const string constIniSpeedDownMultiplier = "SpeedDownMultiplier";
        private const string constIniJoypadExitButtons = "JoypadExitButtons";

        // Windows calls (user32) and their types; under Mono they come from libuser32.so.
        private const int WS_VISIBLE = 0x10000000;

        /// <summary>
        /// Win32 virtual-key codes. MENU is the Alt key, and each letter key's code is the ASCII
        /// code of its capital letter, so 0x46 is 'F'.
        /// </summary>
        private enum VK : short
        {
            MENU = 0x12,
            F = 0x46,
            R = 0x52,
            X = 0x58,
        }

        /// <summary>
        /// Because the DllImports below set no CharSet, the Ansi default applies. The runtime
        /// therefore binds the A-suffixed functions, and each ByValTStr field is 32 one-byte
        /// characters. Set dmSize to Marshal.SizeOf(typeof(DEVMODE)) before EnumDisplaySettings
        /// fills the struct.
        /// </summary>
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            /// <summary>
            /// A bit mask of the fields that carry data; ChangeDisplaySettingsEx applies only the
            /// fields whose bits are set.
            /// </summary>
            public int dmFields;
            /// <summary>
            /// In the native struct the span from here to dmPrintQuality is a union whose display
            /// variant holds dmPosition plus two display DWORDs. These eight shorts cover the same
            /// 16 bytes.
            /// </summary>
            public short dmOrientation;
            public short dmPaperSize;
            public short dmPaperLength;
            public short dmPaperWidth;
            public short dmScale;
            public short dmCopies;
            public short dmDefaultSource;
            public short dmPrintQuality;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            /// <summary>
            /// The display mode itself: colour depth, width and height in pixels, and, two fields
            /// down, the refresh rate in hertz.
            /// </summary>
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmDisplayOrientation;
        }

        /// <summary>
        /// dx and dy are relative motion unless dwFlags marks them absolute. dwExtraInfo is a long
        /// so that it is 8 bytes, the size of a 64-bit ULONG_PTR.
        /// </summary>
        private struct MOUSEINPUT
        {
            public int dx;
            public int dy;
            public int mouseData;
            public int dwFlags;
            public int time;
            public long dwExtraInfo;
        }

        private struct KEYBDINPUT
        {
            public short wVk;
            public short wScan;
            public int dwFlags;
            public int time;
            public long dwExtraInfo;
        }

        /// <summary>
        /// The mouse and keyboard parts overlap at offset 8, after the 4-byte type and 4 bytes of
        /// padding, which matches the 64-bit Windows INPUT layout. Pass
        /// Marshal.SizeOf(typeof(INPUT)) as SendInput's cbSize.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private struct INPUT
        {
            /// <summary>
            /// Set this to 0 when mi is filled in and to 1 when ki is filled in, the Win32
            /// INPUT_MOUSE and INPUT_KEYBOARD values.
            /// </summary>
            [FieldOffset(0)]
            public int type;
            [FieldOffset(8)]
            public MOUSEINPUT mi;
            [FieldOffset(8)]
            public KEYBDINPUT ki;
        }

        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// Set cbSize to Marshal.SizeOf(typeof(WINDOWINFO)) before calling GetWindowInfo.
        /// </summary>
        private struct WINDOWINFO
        {
            public int cbSize;
            public RECT rcWindow;
            public RECT rcClient;
            public int dwStyle;
            public int dwExStyle;
            public int dwWindowStatus;
            public int cxWindowBorders;
            public int cyWindowBorders;
            /// <summary>
            /// Both of these native fields are 16-bit WORD or ATOM values, so they are declared as
            /// shorts.
            /// </summary>
            public short atomWindowType;
            public short wCreatorVersion;
        }

        /// <summary>
        /// iModeNum -1 reads the current mode, and 0, 1, 2 and so on walk through the supported
        /// modes until the call returns false. A null device name means the display the calling
        /// thread is on.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        /// <summary>
        /// Returns 0 when the change succeeds. With dwflags 0 the mode changes at once and is not
        /// stored in the registry.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DEVMODE lpDevMode, IntPtr hwnd, int dwflags, IntPtr lParam);

        /// <summary>
        /// Sends one event passed by ref; the other overload sends an array. Both return how many
        /// events were inserted, which is 0 if input was blocked.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int SendInput(int nInputs, ref INPUT pInputs, int cbSize);

        [DllImport("user32.dll")]
        private static extern int SendInput(int nInputs, INPUT[] pInputs, int cbSize);

        /// <summary>
        /// With wMapType 0 this turns a virtual-key code into its scan code, for example to fill
        /// KEYBDINPUT.wScan.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int MapVirtualKey(int wCode, int wMapType);

        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// uCmd selects the relation, such as the next window in Z order, and the call returns
        /// IntPtr.Zero when there is none.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

        /// <summary>
        /// Copies at most nMaxCount - 1 characters plus a terminator, so the StringBuilder needs a
        /// capacity of at least nMaxCount. Returns the number of characters copied.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// Returns the id of the thread that created the window and writes the owning process id to
        /// lpdwProcessId, which can be compared with Process.Id.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

        /// <summary>
        /// Windows may refuse to bring another window forward, in which case the call returns
        /// false.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Returns false if the handle is not a valid window; cbSize must already be set in pwi.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool GetWindowInfo(IntPtr hwnd, ref WINDOWINFO pwi);
    }
}
