/*
 * Holds the program's settings and joypad input state as public static fields on one class, so
 * every part of the program reads and writes the same values directly without passing an instance
 * around. Fields with no initializer start at the language defaults (false, 0, null, an empty
 * Color) until something assigns them. The remaining fields start with the values written here.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

namespace PS2Lunch {
	public static class CommonConfig {

		public static string PCSX2Path;
		public static bool isSaveMemory;
		public static bool isNewSaveMemory;
		public static bool isSavestate;
		public static bool isSavestateMove;
		public static bool isSavestateSort;
		public static bool isSavestateRename;
		public static bool isSavestateAutoSlot;
		public static bool isCDVDFastStart;
		public static bool isScreenShotSave;
		public static bool isScreenShotMove;
		public static bool isScreenShotResize;
		public static bool isBackupInis;
		public static int  PortableIniNo;
		public static bool isMemorycardFormat;
		public static bool isMemorycardAutoImport;
		public static bool isSavedataOverwriteCheck;
		public static bool isMemorycardAutoExport;
		public static bool isSavedataOutputANK;
		public static bool isTranslateWithGoogle;
		/// <summary>
		/// The translation web service that isTranslateWithGoogle sends Japanese save titles to;
		/// the title is appended to it.
		/// </summary>
		public static string TranslateURL;
		public static bool isMemorycardBackup;
		public static bool isExportOverwriteCheck;
		public static bool isImportUseTimestamp;
		public static string ScreenShotExtension;
		public static int ScreenShotResizeWidth;
		public static int ScreenShotResizeHeight;
		public static bool isChangeResolution;
		public static int ResWidth;
		public static int ResHeight;
		public static int ResFrequency;
		public static int ResBitsPerPel;
		public static int IconSize;
		public static string FontName;
		public static Color Foreground;
		public static Color Background;
		public static string BackgroundImage;
		public static int SavestateMaxCount;
		public static int isUseKillPCSX2;
		public static int KillPCSX2HotKey;
		public static string JoypadExitButtons;

		public static bool isAutoExportThisGame = false;
		public static bool isAutoShutdown = false;
		public static bool isAutoGetSerial = false;
		public static int Light = 224;

		/// <summary>
		/// Both lists start empty and are non-generic ArrayLists, so their items come back as
		/// object and must be cast when read.
		/// </summary>
		public static System.Collections.ArrayList LanguagesList = new System.Collections.ArrayList();
		public static System.Collections.ArrayList LanguagesCode = new System.Collections.ArrayList();

		public static int LanguageNo = 0;

		public static bool isDoubleClickAction = true;
		public static int  JoypadUse = 0;
		public static int  JoypadMouseLeftButton = 1;
		public static int  JoypadMouseRightButton = 0;
		public static int  JoypadMoveUp = 12;
		public static int  JoypadMoveRight = 13;
		public static int  JoypadMoveDown = 14;
		public static int  JoypadMoveLeft = 15;
		public static int  JoypadSpeedUp = 6;
		public static int  JoypadSpeedDown = 7;
		public static int  JoypadTabKey = 2;
		public static int  JoypadShiftTabKey = 3;
		public static int  JoypadSensitivity = 5;
		public static int  SpeedUpMultiplier = 31;
		public static int  SpeedDownMultiplier = 5;
		
		/// <summary>
		/// buttons and lastbuttons each hold 128 flags, so any index used with them must lie in
		/// 0–127. The Joypad defaults above (0 to 15) fall inside that range.
		/// </summary>
		public static bool[] buttons = new bool[128];
		public static bool[] lastbuttons = new bool[128];
		/// <summary>
		/// lastReleasebutton and assignKey start at 0, which is also a valid index into the
		/// 128-entry arrays above.
		/// </summary>
		public static int lastReleasebutton = 0;
		public static int assignKey = 0;
		public static int controllerType = -1;
	}
}
