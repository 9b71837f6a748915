/*
 * Presents a tabbed settings dialog that loads the static CommonConfig values into its controls
 * when it is built and writes them back only when the apply button is pressed; the cancel button
 * closes it without saving. The constructor also lists the display modes that EnumDisplaySettings
 * reports, sorts them, and keeps the width, height, rate and depth of each in parallel lists whose
 * indexes match the resolution combo box. chkBoxChk enables or disables dependent options whenever
 * their parent check boxes change. Joypad bindings are staged in static tmp fields. A binding is
 * captured through the shared CommonConfig.assignKey and lastReleasebutton values while its box
 * has focus. The exit combination is captured through a Form5 countdown driven by timer1.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Management;

namespace PS2Lunch
{
	/// <summary>
	/// Every control field below is created and laid out in InitializeComponent. The constructor
	/// runs it first and then overwrites texts and values, so designer defaults such as checked
	/// states and the "5" value labels last only until then.
	/// </summary>
	public class Form2 : System.Windows.Forms.Form
	{
		// デバイス モードを取得できます
		[DllImport("user32.dll")]
		private static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

		// DEVMODE 構造体
		private struct DEVMODE 
		{ 
			/// <summary>
			/// The field order and sizes follow the Win32 DEVMODE layout that EnumDisplaySettings
			/// fills, so no field may be reordered, removed or retyped, even one this form never
			/// reads. The private printer fields in the middle only hold their place. Each name
			/// string is marshalled as a fixed 32-character buffer.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string dmDeviceName; 
			public short  dmSpecVersion; 
			public short  dmDriverVersion; 
			/// <summary>
			/// dmSize must hold Marshal.SizeOf(DEVMODE) before each EnumDisplaySettings call; both
			/// places that create the struct set it right away.
			/// </summary>
			public short  dmSize; 
			public short  dmDriverExtra; 
			public int    dmFields; 
			private short dmOrientation; 
			private short dmPaperSize; 
			private short dmPaperLength; 
			private short dmPaperWidth; 
			private short dmScale; 
			private short dmCopies; 
			private short dmDefaultSource; 
			private short dmPrintQuality; 
			private short dmColor;
			private short dmDuplex;
			private short dmYResolution;
			private short dmTTOption;
			private short dmCollate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst=32)]
			public string dmFormName; 
			public short  dmLogPixels; 
			/// <summary>
			/// Only the colour depth, width, height and refresh rate from here on are read by this
			/// form.
			/// </summary>
			public int    dmBitsPerPel; 
			public int    dmPelsWidth; 
			public int    dmPelsHeight; 
			public int    dmDisplayFlags; 
			public int    dmDisplayFrequency; 
			public int    dmDisplayOrientation; 
		}


		#region Window フォーム デザイナ生成コード
#pragma warning restore 1591

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.CheckBox chkMemcardSave;
		private System.Windows.Forms.CheckBox chkSavestate;
		private System.Windows.Forms.CheckBox chkMemcardCreate;
		private System.Windows.Forms.CheckBox chkScreenShotSave;
		private System.Windows.Forms.CheckBox chkScreenShotResize;
		private System.Windows.Forms.CheckBox chkSavestateMove;
		private System.Windows.Forms.CheckBox chkSavestateRename;
		private System.Windows.Forms.CheckBox chkSavestateSort;
		private System.Windows.Forms.CheckBox chkScreenShotMove;
		private System.Windows.Forms.TextBox tScreenShotResizeHeight;
		private System.Windows.Forms.Label labelWidth;
		private System.Windows.Forms.Label labelHeight;
		private System.Windows.Forms.TextBox tScreenShotResizeWidth;
		private System.Windows.Forms.ComboBox cbScreenShotExtension;
		private System.Windows.Forms.CheckBox chkSavedataOverwriteCheck;
		private System.Windows.Forms.CheckBox chkMemorycardBackup;
		private System.Windows.Forms.CheckBox chkMemorycardAutoExport;
		private System.Windows.Forms.CheckBox chkMemorycardAutoImport;
		private System.Windows.Forms.CheckBox chkTranslateWithGoogle;
		private System.Windows.Forms.CheckBox chkSavedataOutputANK;
		private System.Windows.Forms.CheckBox chkMemorycardFormat;
		private System.Windows.Forms.CheckBox chkExportOverwriteCheck;
		private System.Windows.Forms.CheckBox chkImportUseTimestamp;
		private System.Windows.Forms.ComboBox cbIconSize;
		private System.Windows.Forms.Label labelIconSize;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.ComboBox cbResolution;
		private System.Windows.Forms.CheckBox chkChangeResolution;
		private System.Windows.Forms.CheckBox chkCDVDFastStart;
		private System.Windows.Forms.Label labelPortableIni;
		private System.Windows.Forms.CheckBox chkAutoShutdown;
		private System.Windows.Forms.ComboBox cbPortableIni;
		private System.Windows.Forms.Button btOpen;
		private System.Windows.Forms.Label labelPCSX2;
		private System.Windows.Forms.TextBox tPCSX2Path;
		private System.Windows.Forms.CheckBox chkBackupInis;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.CheckBox chkAutoGetSerial;
		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.Button btSelectFont;
		private System.Windows.Forms.TextBox tFontName;
		private System.Windows.Forms.Label labelFontName;
		private System.Windows.Forms.Label labelBackgroundColor;
		private System.Windows.Forms.Label labelForegroundColor;
		private System.Windows.Forms.Label labelBackgroundImage;
		private System.Windows.Forms.Button btOpenViewImage;
		private System.Windows.Forms.TextBox tBackgroudImage;
		private System.Windows.Forms.Button btBackgroundColor;
		private System.Windows.Forms.Button btForegroundColor;
		private System.Windows.Forms.CheckBox chkSavestateAutoSlot;
		private System.Windows.Forms.Label labelSavestateMaxCount;
		private System.Windows.Forms.TextBox tSavestateMaxCount;
		private System.Windows.Forms.ComboBox cbMeasureHangsUp;
		private System.Windows.Forms.Label labelMeasureHangsUp;
		private System.Windows.Forms.TextBox tHotKey;
		private System.Windows.Forms.ComboBox cbLanguage;
		private System.Windows.Forms.Label labelLanguage;
		private System.Windows.Forms.ComboBox cbDoubleClickAction;
		private System.Windows.Forms.Label labelDoubleClickAction;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.ComboBox cbJoypadUse;
		private System.Windows.Forms.Label labelJoypadUse;
		private System.Windows.Forms.TextBox tJoypadTabKey;
		private System.Windows.Forms.TextBox tJoypadShiftTabKey;
		private System.Windows.Forms.TextBox tJoypadSpeedDown;
		private System.Windows.Forms.TextBox tJoypadMoveLeft;
		private System.Windows.Forms.Label labelJoypadShiftTabKey;
		private System.Windows.Forms.Label labelJoypadTabKey;
		private System.Windows.Forms.Label labelJoypadSpeedDown;
		private System.Windows.Forms.Label labelJoypadMoveLeft;
		private System.Windows.Forms.TextBox tJoypadSpeedUp;
		private System.Windows.Forms.TextBox tJoypadMoveRight;
		private System.Windows.Forms.Label labelJoypadSpeedUp;
		private System.Windows.Forms.Label labelJoypadMoveRight;
		private System.Windows.Forms.TextBox tJoypadMouseRightButton;
		private System.Windows.Forms.TextBox tJoypadMoveDown;
		private System.Windows.Forms.Label labelJoypadMouseRightButton;
		private System.Windows.Forms.Label labelJoypadMoveDown;
		private System.Windows.Forms.TextBox tJoypadMouseLeftButton;
		private System.Windows.Forms.TextBox tJoypadMoveUp;
		private System.Windows.Forms.Label labelJoypadMouseLeftButton;
		private System.Windows.Forms.Label labelJoypadMoveUp;
		private System.Windows.Forms.GroupBox gbSensitivitySetting;
		private System.Windows.Forms.TrackBar tbJoypadSensitivity;
		private System.Windows.Forms.TrackBar tbSpeedUpMultiplier;
		private System.Windows.Forms.TrackBar tbSpeedDownMultiplier;
		private System.Windows.Forms.Label labelSpeedDownMultiplier;
		private System.Windows.Forms.Label labelSpeedUpMultiplier;
		private System.Windows.Forms.Label labelJoypadSensitivity;
		private System.Windows.Forms.Label labelJoypadSensitivityValue;
		private System.Windows.Forms.Label labelSpeedDownMultiplierValue;
		private System.Windows.Forms.Label labelSpeedUpMultiplierValue;
		/// <summary>
		/// Ticks once a second while the exit-button capture dialog counts down. Because it is
		/// created with components, Dispose releases it along with the form.
		/// </summary>
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Button btJoypadExitButtons;
		private System.Windows.Forms.TextBox tJoypadExitButtons;
		/// <summary>
		/// Holds the hot key as a Keys value. The low 16 bits are the key code, and 0x10000,
		/// 0x20000 and 0x40000 are the Shift, Ctrl and Alt bits, which is why it is masked with
		/// 0x7FFFF. getKeyString updates it and btOK_Click saves it.
		/// </summary>
		private static int hotKey;
		/// <summary>
		/// Staged joypad bindings, loaded from CommonConfig in the constructor and written back
		/// only on apply; -1 means no button. They are static, so they belong to the class rather
		/// than to one dialog, and each new dialog reloads them.
		/// </summary>
		private static int tmpJoypadMoveUp;
		private static int tmpJoypadMoveDown;
		private static int tmpJoypadMoveRight;
		private static int tmpJoypadMoveLeft;
		private static int tmpJoypadMouseLeftButton;
		private static int tmpJoypadMouseRightButton;
		private static int tmpJoypadSpeedUp;
		private static int tmpJoypadSpeedDown;
		private static int tmpJoypadTabKey;
		private static int tmpJoypadShiftTabKey;
		/// <summary>
		/// Exit combination stored as a comma-separated list of button numbers, such as "2,7", or
		/// the text "None" when unset.
		/// </summary>
		private static string tmpJoypadExitButtons;

		/// <summary>
		/// Kept in a field so that timer1_Tick can update and close the capture dialog that
		/// button1_Click opens.
		/// </summary>
		private Form5 form5;

		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components, timer1 among them, are released only on an explicit dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。 
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form2));
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.chkMemcardSave = new System.Windows.Forms.CheckBox();
			this.chkSavestate = new System.Windows.Forms.CheckBox();
			this.chkMemcardCreate = new System.Windows.Forms.CheckBox();
			this.chkScreenShotSave = new System.Windows.Forms.CheckBox();
			this.chkScreenShotResize = new System.Windows.Forms.CheckBox();
			this.chkSavestateMove = new System.Windows.Forms.CheckBox();
			this.chkSavestateRename = new System.Windows.Forms.CheckBox();
			this.chkSavestateSort = new System.Windows.Forms.CheckBox();
			this.chkScreenShotMove = new System.Windows.Forms.CheckBox();
			this.tScreenShotResizeHeight = new System.Windows.Forms.TextBox();
			this.labelWidth = new System.Windows.Forms.Label();
			this.labelHeight = new System.Windows.Forms.Label();
			this.tScreenShotResizeWidth = new System.Windows.Forms.TextBox();
			this.cbScreenShotExtension = new System.Windows.Forms.ComboBox();
			this.chkImportUseTimestamp = new System.Windows.Forms.CheckBox();
			this.chkSavedataOverwriteCheck = new System.Windows.Forms.CheckBox();
			this.chkMemorycardBackup = new System.Windows.Forms.CheckBox();
			this.chkExportOverwriteCheck = new System.Windows.Forms.CheckBox();
			this.chkTranslateWithGoogle = new System.Windows.Forms.CheckBox();
			this.chkSavedataOutputANK = new System.Windows.Forms.CheckBox();
			this.chkMemorycardAutoExport = new System.Windows.Forms.CheckBox();
			this.chkMemorycardAutoImport = new System.Windows.Forms.CheckBox();
			this.chkMemorycardFormat = new System.Windows.Forms.CheckBox();
			this.labelIconSize = new System.Windows.Forms.Label();
			this.cbIconSize = new System.Windows.Forms.ComboBox();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cbDoubleClickAction = new System.Windows.Forms.ComboBox();
			this.cbMeasureHangsUp = new System.Windows.Forms.ComboBox();
			this.labelDoubleClickAction = new System.Windows.Forms.Label();
			this.labelMeasureHangsUp = new System.Windows.Forms.Label();
			this.cbResolution = new System.Windows.Forms.ComboBox();
			this.chkChangeResolution = new System.Windows.Forms.CheckBox();
			this.chkAutoGetSerial = new System.Windows.Forms.CheckBox();
			this.chkCDVDFastStart = new System.Windows.Forms.CheckBox();
			this.labelPortableIni = new System.Windows.Forms.Label();
			this.chkAutoShutdown = new System.Windows.Forms.CheckBox();
			this.cbPortableIni = new System.Windows.Forms.ComboBox();
			this.btOpen = new System.Windows.Forms.Button();
			this.labelPCSX2 = new System.Windows.Forms.Label();
			this.tHotKey = new System.Windows.Forms.TextBox();
			this.tPCSX2Path = new System.Windows.Forms.TextBox();
			this.chkBackupInis = new System.Windows.Forms.CheckBox();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.labelSavestateMaxCount = new System.Windows.Forms.Label();
			this.tSavestateMaxCount = new System.Windows.Forms.TextBox();
			this.chkSavestateAutoSlot = new System.Windows.Forms.CheckBox();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.tabPage5 = new System.Windows.Forms.TabPage();
			this.cbLanguage = new System.Windows.Forms.ComboBox();
			this.labelBackgroundImage = new System.Windows.Forms.Label();
			this.labelLanguage = new System.Windows.Forms.Label();
			this.labelForegroundColor = new System.Windows.Forms.Label();
			this.labelBackgroundColor = new System.Windows.Forms.Label();
			this.labelFontName = new System.Windows.Forms.Label();
			this.btOpenViewImage = new System.Windows.Forms.Button();
			this.btBackgroundColor = new System.Windows.Forms.Button();
			this.btForegroundColor = new System.Windows.Forms.Button();
			this.btSelectFont = new System.Windows.Forms.Button();
			this.tBackgroudImage = new System.Windows.Forms.TextBox();
			this.tFontName = new System.Windows.Forms.TextBox();
			this.tabPage6 = new System.Windows.Forms.TabPage();
			this.btJoypadExitButtons = new System.Windows.Forms.Button();
			this.gbSensitivitySetting = new System.Windows.Forms.GroupBox();
			this.tbJoypadSensitivity = new System.Windows.Forms.TrackBar();
			this.tbSpeedUpMultiplier = new System.Windows.Forms.TrackBar();
			this.tbSpeedDownMultiplier = new System.Windows.Forms.TrackBar();
			this.labelSpeedDownMultiplier = new System.Windows.Forms.Label();
			this.labelSpeedUpMultiplier = new System.Windows.Forms.Label();
			this.labelSpeedDownMultiplierValue = new System.Windows.Forms.Label();
			this.labelSpeedUpMultiplierValue = new System.Windows.Forms.Label();
			this.labelJoypadSensitivityValue = new System.Windows.Forms.Label();
			this.labelJoypadSensitivity = new System.Windows.Forms.Label();
			this.tJoypadTabKey = new System.Windows.Forms.TextBox();
			this.tJoypadExitButtons = new System.Windows.Forms.TextBox();
			this.tJoypadShiftTabKey = new System.Windows.Forms.TextBox();
			this.tJoypadSpeedDown = new System.Windows.Forms.TextBox();
			this.tJoypadMoveLeft = new System.Windows.Forms.TextBox();
			this.labelJoypadShiftTabKey = new System.Windows.Forms.Label();
			this.labelJoypadTabKey = new System.Windows.Forms.Label();
			this.labelJoypadSpeedDown = new System.Windows.Forms.Label();
			this.labelJoypadMoveLeft = new System.Windows.Forms.Label();
			this.tJoypadSpeedUp = new System.Windows.Forms.TextBox();
			this.tJoypadMoveRight = new System.Windows.Forms.TextBox();
			this.labelJoypadSpeedUp = new System.Windows.Forms.Label();
			this.labelJoypadMoveRight = new System.Windows.Forms.Label();
			this.tJoypadMouseRightButton = new System.Windows.Forms.TextBox();
			this.tJoypadMoveDown = new System.Windows.Forms.TextBox();
			this.labelJoypadMouseRightButton = new System.Windows.Forms.Label();
			this.labelJoypadMoveDown = new System.Windows.Forms.Label();
			this.tJoypadMouseLeftButton = new System.Windows.Forms.TextBox();
			this.tJoypadMoveUp = new System.Windows.Forms.TextBox();
			this.cbJoypadUse = new System.Windows.Forms.ComboBox();
			this.labelJoypadMouseLeftButton = new System.Windows.Forms.Label();
			this.labelJoypadMoveUp = new System.Windows.Forms.Label();
			this.labelJoypadUse = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.tabPage5.SuspendLayout();
			this.tabPage6.SuspendLayout();
			this.gbSensitivitySetting.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbJoypadSensitivity)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbSpeedUpMultiplier)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tbSpeedDownMultiplier)).BeginInit();
			this.SuspendLayout();
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btOK.AutoSize = true;
			this.btOK.Location = new System.Drawing.Point(443, 304);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(90, 23);
			this.btOK.TabIndex = 50;
			this.btOK.Text = "適用";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this.btCancel.AutoSize = true;
			this.btCancel.Location = new System.Drawing.Point(537, 304);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(90, 23);
			this.btCancel.TabIndex = 51;
			this.btCancel.Text = "取消";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// chkMemcardSave
			// 
			this.chkMemcardSave.AutoSize = true;
			this.chkMemcardSave.Checked = true;
			this.chkMemcardSave.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMemcardSave.Location = new System.Drawing.Point(6, 6);
			this.chkMemcardSave.Name = "chkMemcardSave";
			this.chkMemcardSave.Size = new System.Drawing.Size(222, 16);
			this.chkMemcardSave.TabIndex = 2;
			this.chkMemcardSave.Text = "メモリカードファイルをPS2Lunchで保存する";
			this.chkMemcardSave.UseVisualStyleBackColor = true;
			this.chkMemcardSave.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkSavestate
			// 
			this.chkSavestate.AutoSize = true;
			this.chkSavestate.Location = new System.Drawing.Point(6, 6);
			this.chkSavestate.Name = "chkSavestate";
			this.chkSavestate.Size = new System.Drawing.Size(228, 16);
			this.chkSavestate.TabIndex = 1;
			this.chkSavestate.Text = "ステートセーブデータもPS2Lunchに保存する";
			this.chkSavestate.UseVisualStyleBackColor = true;
			this.chkSavestate.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkMemcardCreate
			// 
			this.chkMemcardCreate.AutoSize = true;
			this.chkMemcardCreate.Checked = true;
			this.chkMemcardCreate.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMemcardCreate.Location = new System.Drawing.Point(6, 28);
			this.chkMemcardCreate.Name = "chkMemcardCreate";
			this.chkMemcardCreate.Size = new System.Drawing.Size(331, 16);
			this.chkMemcardCreate.TabIndex = 3;
			this.chkMemcardCreate.Text = "PS2Lunchでメモリカードを保存していない場合、メモリカードを作る";
			this.chkMemcardCreate.UseVisualStyleBackColor = true;
			this.chkMemcardCreate.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkScreenShotSave
			// 
			this.chkScreenShotSave.AutoSize = true;
			this.chkScreenShotSave.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkScreenShotSave.Location = new System.Drawing.Point(6, 6);
			this.chkScreenShotSave.Name = "chkScreenShotSave";
			this.chkScreenShotSave.Size = new System.Drawing.Size(382, 16);
			this.chkScreenShotSave.TabIndex = 1;
			this.chkScreenShotSave.Text = "型番が設定されている場合F8スクリーンショットをImageCatalogueに追加する";
			this.chkScreenShotSave.UseVisualStyleBackColor = true;
			this.chkScreenShotSave.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkScreenShotResize
			// 
			this.chkScreenShotResize.AutoSize = true;
			this.chkScreenShotResize.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkScreenShotResize.Location = new System.Drawing.Point(6, 50);
			this.chkScreenShotResize.Name = "chkScreenShotResize";
			this.chkScreenShotResize.Size = new System.Drawing.Size(382, 16);
			this.chkScreenShotResize.TabIndex = 4;
			this.chkScreenShotResize.Text = "スクリーンショットの保存時にサイズを下記のサイズ以下になるように調整する。";
			this.chkScreenShotResize.UseVisualStyleBackColor = true;
			this.chkScreenShotResize.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkSavestateMove
			// 
			this.chkSavestateMove.AutoSize = true;
			this.chkSavestateMove.Location = new System.Drawing.Point(6, 28);
			this.chkSavestateMove.Name = "chkSavestateMove";
			this.chkSavestateMove.Size = new System.Drawing.Size(416, 16);
			this.chkSavestateMove.TabIndex = 2;
			this.chkSavestateMove.Text = "ステートセーブデータの保存時に元のフォルダから移動する（未チェックの場合はコピー）";
			this.chkSavestateMove.UseVisualStyleBackColor = true;
			this.chkSavestateMove.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkSavestateRename
			// 
			this.chkSavestateRename.AutoSize = true;
			this.chkSavestateRename.Location = new System.Drawing.Point(6, 72);
			this.chkSavestateRename.Name = "chkSavestateRename";
			this.chkSavestateRename.Size = new System.Drawing.Size(373, 16);
			this.chkSavestateRename.TabIndex = 4;
			this.chkSavestateRename.Text = "ステートセーブデータの保存時にかぶらないファイル名をリネームして保存する";
			this.chkSavestateRename.UseVisualStyleBackColor = true;
			this.chkSavestateRename.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkSavestateSort
			// 
			this.chkSavestateSort.AutoSize = true;
			this.chkSavestateSort.Location = new System.Drawing.Point(6, 50);
			this.chkSavestateSort.Name = "chkSavestateSort";
			this.chkSavestateSort.Size = new System.Drawing.Size(378, 16);
			this.chkSavestateSort.TabIndex = 3;
			this.chkSavestateSort.Text = "ステートセーブデータの保存時に新しいものがスロット０になるように並び替える";
			this.chkSavestateSort.UseVisualStyleBackColor = true;
			this.chkSavestateSort.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkScreenShotMove
			// 
			this.chkScreenShotMove.AutoSize = true;
			this.chkScreenShotMove.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.chkScreenShotMove.Location = new System.Drawing.Point(6, 28);
			this.chkScreenShotMove.Name = "chkScreenShotMove";
			this.chkScreenShotMove.Size = new System.Drawing.Size(350, 16);
			this.chkScreenShotMove.TabIndex = 3;
			this.chkScreenShotMove.Text = "スクリーンショット保存時にPCSX2フォルダのスクリーンショットは削除する";
			this.chkScreenShotMove.UseVisualStyleBackColor = true;
			this.chkScreenShotMove.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// tScreenShotResizeHeight
			// 
			this.tScreenShotResizeHeight.Location = new System.Drawing.Point(203, 72);
			this.tScreenShotResizeHeight.Name = "tScreenShotResizeHeight";
			this.tScreenShotResizeHeight.Size = new System.Drawing.Size(52, 19);
			this.tScreenShotResizeHeight.TabIndex = 8;
			// 
			// labelWidth
			// 
			this.labelWidth.AutoSize = true;
			this.labelWidth.Location = new System.Drawing.Point(26, 75);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelWidth.Size = new System.Drawing.Size(33, 12);
			this.labelWidth.TabIndex = 5;
			this.labelWidth.Text = "Width";
			this.labelWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelHeight
			// 
			this.labelHeight.AutoSize = true;
			this.labelHeight.Location = new System.Drawing.Point(159, 75);
			this.labelHeight.Name = "labelHeight";
			this.labelHeight.Size = new System.Drawing.Size(38, 12);
			this.labelHeight.TabIndex = 7;
			this.labelHeight.Text = "Height";
			this.labelHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tScreenShotResizeWidth
			// 
			this.tScreenShotResizeWidth.Location = new System.Drawing.Point(65, 72);
			this.tScreenShotResizeWidth.Name = "tScreenShotResizeWidth";
			this.tScreenShotResizeWidth.Size = new System.Drawing.Size(52, 19);
			this.tScreenShotResizeWidth.TabIndex = 6;
			// 
			// cbScreenShotExtension
			// 
			this.cbScreenShotExtension.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbScreenShotExtension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbScreenShotExtension.FormattingEnabled = true;
			this.cbScreenShotExtension.Items.AddRange(new object[] {
																		".jpg",
																		".png",
																		".gif",
																		".bmp"});
			this.cbScreenShotExtension.Location = new System.Drawing.Point(562, 6);
			this.cbScreenShotExtension.Name = "cbScreenShotExtension";
			this.cbScreenShotExtension.Size = new System.Drawing.Size(60, 20);
			this.cbScreenShotExtension.TabIndex = 2;
			// 
			// chkImportUseTimestamp
			// 
			this.chkImportUseTimestamp.AutoSize = true;
			this.chkImportUseTimestamp.Location = new System.Drawing.Point(6, 116);
			this.chkImportUseTimestamp.Name = "chkImportUseTimestamp";
			this.chkImportUseTimestamp.Size = new System.Drawing.Size(473, 16);
			this.chkImportUseTimestamp.TabIndex = 7;
			this.chkImportUseTimestamp.Text = "セーブファイルの更新日がメモリカードファイルより新しい場合に取り込む(未チェック時は作成日付)";
			this.chkImportUseTimestamp.UseVisualStyleBackColor = true;
			// 
			// chkSavedataOverwriteCheck
			// 
			this.chkSavedataOverwriteCheck.AutoSize = true;
			this.chkSavedataOverwriteCheck.Checked = true;
			this.chkSavedataOverwriteCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSavedataOverwriteCheck.Location = new System.Drawing.Point(6, 94);
			this.chkSavedataOverwriteCheck.Name = "chkSavedataOverwriteCheck";
			this.chkSavedataOverwriteCheck.Size = new System.Drawing.Size(384, 16);
			this.chkSavedataOverwriteCheck.TabIndex = 6;
			this.chkSavedataOverwriteCheck.Text = "セーブファイルをメモリカードデータに取り込む際、上書きになる場合確認をする";
			this.chkSavedataOverwriteCheck.UseVisualStyleBackColor = true;
			this.chkSavedataOverwriteCheck.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkMemorycardBackup
			// 
			this.chkMemorycardBackup.AutoSize = true;
			this.chkMemorycardBackup.Checked = true;
			this.chkMemorycardBackup.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMemorycardBackup.Location = new System.Drawing.Point(6, 226);
			this.chkMemorycardBackup.Name = "chkMemorycardBackup";
			this.chkMemorycardBackup.Size = new System.Drawing.Size(397, 16);
			this.chkMemorycardBackup.TabIndex = 12;
			this.chkMemorycardBackup.Text = "メモリカードファイルに変更を加える処理が発生する場合自動的にバックアップする";
			this.chkMemorycardBackup.UseVisualStyleBackColor = true;
			this.chkMemorycardBackup.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkExportOverwriteCheck
			// 
			this.chkExportOverwriteCheck.AutoSize = true;
			this.chkExportOverwriteCheck.Checked = true;
			this.chkExportOverwriteCheck.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkExportOverwriteCheck.Location = new System.Drawing.Point(6, 204);
			this.chkExportOverwriteCheck.Name = "chkExportOverwriteCheck";
			this.chkExportOverwriteCheck.Size = new System.Drawing.Size(270, 16);
			this.chkExportOverwriteCheck.TabIndex = 11;
			this.chkExportOverwriteCheck.Text = ".psuファイル出力時にかぶらないファイル名で出力する";
			this.chkExportOverwriteCheck.UseVisualStyleBackColor = true;
			this.chkExportOverwriteCheck.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkTranslateWithGoogle
			// 
			this.chkTranslateWithGoogle.AutoSize = true;
			this.chkTranslateWithGoogle.Checked = true;
			this.chkTranslateWithGoogle.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkTranslateWithGoogle.Location = new System.Drawing.Point(6, 182);
			this.chkTranslateWithGoogle.Name = "chkTranslateWithGoogle";
			this.chkTranslateWithGoogle.Size = new System.Drawing.Size(371, 16);
			this.chkTranslateWithGoogle.TabIndex = 10;
			this.chkTranslateWithGoogle.Text = "日本のゲームの.psuファイル名を英語で出力する場合にGoogleで翻訳する";
			this.chkTranslateWithGoogle.UseVisualStyleBackColor = true;
			this.chkTranslateWithGoogle.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkSavedataOutputANK
			// 
			this.chkSavedataOutputANK.AutoSize = true;
			this.chkSavedataOutputANK.Checked = true;
			this.chkSavedataOutputANK.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkSavedataOutputANK.Location = new System.Drawing.Point(6, 160);
			this.chkSavedataOutputANK.Name = "chkSavedataOutputANK";
			this.chkSavedataOutputANK.Size = new System.Drawing.Size(293, 16);
			this.chkSavedataOutputANK.TabIndex = 9;
			this.chkSavedataOutputANK.Text = ".psuファイル出力時のファイル名を英語(半角英数)で出力";
			this.chkSavedataOutputANK.UseVisualStyleBackColor = true;
			this.chkSavedataOutputANK.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkMemorycardAutoExport
			// 
			this.chkMemorycardAutoExport.AutoSize = true;
			this.chkMemorycardAutoExport.Checked = true;
			this.chkMemorycardAutoExport.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMemorycardAutoExport.Location = new System.Drawing.Point(6, 138);
			this.chkMemorycardAutoExport.Name = "chkMemorycardAutoExport";
			this.chkMemorycardAutoExport.Size = new System.Drawing.Size(287, 16);
			this.chkMemorycardAutoExport.TabIndex = 8;
			this.chkMemorycardAutoExport.Text = "メモリカードの内容を自動的に.psuファイルとして出力する";
			this.chkMemorycardAutoExport.UseVisualStyleBackColor = true;
			this.chkMemorycardAutoExport.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkMemorycardAutoImport
			// 
			this.chkMemorycardAutoImport.AutoSize = true;
			this.chkMemorycardAutoImport.Checked = true;
			this.chkMemorycardAutoImport.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMemorycardAutoImport.Location = new System.Drawing.Point(6, 72);
			this.chkMemorycardAutoImport.Name = "chkMemorycardAutoImport";
			this.chkMemorycardAutoImport.Size = new System.Drawing.Size(435, 16);
			this.chkMemorycardAutoImport.TabIndex = 5;
			this.chkMemorycardAutoImport.Text = ".psu/.max/.cbs/.sps/.xps/.psvのセーブデータファイルを自動的にメモリカードに取り込む";
			this.chkMemorycardAutoImport.UseVisualStyleBackColor = true;
			this.chkMemorycardAutoImport.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkMemorycardFormat
			// 
			this.chkMemorycardFormat.AutoSize = true;
			this.chkMemorycardFormat.Checked = true;
			this.chkMemorycardFormat.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkMemorycardFormat.Location = new System.Drawing.Point(6, 50);
			this.chkMemorycardFormat.Name = "chkMemorycardFormat";
			this.chkMemorycardFormat.Size = new System.Drawing.Size(410, 16);
			this.chkMemorycardFormat.TabIndex = 4;
			this.chkMemorycardFormat.Text = "メモリカードを作る場合フォーマットまで行う(emptyMemcard.ps2が存在しない場合)";
			this.chkMemorycardFormat.UseVisualStyleBackColor = true;
			this.chkMemorycardFormat.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// labelIconSize
			// 
			this.labelIconSize.AutoSize = true;
			this.labelIconSize.Location = new System.Drawing.Point(4, 101);
			this.labelIconSize.Name = "labelIconSize";
			this.labelIconSize.Size = new System.Drawing.Size(203, 12);
			this.labelIconSize.TabIndex = 9;
			this.labelIconSize.Text = "アイコンの大きさ(変更時は再起動が必要)";
			// 
			// cbIconSize
			// 
			this.cbIconSize.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbIconSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbIconSize.FormattingEnabled = true;
			this.cbIconSize.Items.AddRange(new object[] {
															" 80x 80",
															"120x120",
															"160x160",
															"200x200",
															"240x240"});
			this.cbIconSize.Location = new System.Drawing.Point(272, 98);
			this.cbIconSize.Name = "cbIconSize";
			this.cbIconSize.Size = new System.Drawing.Size(350, 20);
			this.cbIconSize.TabIndex = 10;
			// 
			// tabControl1
			// 
			this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Controls.Add(this.tabPage5);
			this.tabControl1.Controls.Add(this.tabPage6);
			this.tabControl1.Location = new System.Drawing.Point(3, 2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(628, 296);
			this.tabControl1.TabIndex = 1;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.cbDoubleClickAction);
			this.tabPage1.Controls.Add(this.cbMeasureHangsUp);
			this.tabPage1.Controls.Add(this.labelDoubleClickAction);
			this.tabPage1.Controls.Add(this.labelMeasureHangsUp);
			this.tabPage1.Controls.Add(this.cbResolution);
			this.tabPage1.Controls.Add(this.chkChangeResolution);
			this.tabPage1.Controls.Add(this.chkAutoGetSerial);
			this.tabPage1.Controls.Add(this.chkCDVDFastStart);
			this.tabPage1.Controls.Add(this.labelPortableIni);
			this.tabPage1.Controls.Add(this.chkAutoShutdown);
			this.tabPage1.Controls.Add(this.cbPortableIni);
			this.tabPage1.Controls.Add(this.btOpen);
			this.tabPage1.Controls.Add(this.labelPCSX2);
			this.tabPage1.Controls.Add(this.tHotKey);
			this.tabPage1.Controls.Add(this.tPCSX2Path);
			this.tabPage1.Controls.Add(this.chkBackupInis);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(620, 270);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "PCSX2 Setting";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// cbDoubleClickAction
			// 
			this.cbDoubleClickAction.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbDoubleClickAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbDoubleClickAction.FormattingEnabled = true;
			this.cbDoubleClickAction.Items.AddRange(new object[] {
																	 "Normal Start",
																	 "Config Save Start"});
			this.cbDoubleClickAction.Location = new System.Drawing.Point(196, 244);
			this.cbDoubleClickAction.Name = "cbDoubleClickAction";
			this.cbDoubleClickAction.Size = new System.Drawing.Size(263, 20);
			this.cbDoubleClickAction.TabIndex = 17;
			this.cbDoubleClickAction.SelectedIndexChanged += new System.EventHandler(this.cbMeasureHangsUp_SelectedIndexChanged);
			// 
			// cbMeasureHangsUp
			// 
			this.cbMeasureHangsUp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbMeasureHangsUp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMeasureHangsUp.FormattingEnabled = true;
			this.cbMeasureHangsUp.Items.AddRange(new object[] {
																  "使わない",
																  "Kill PCSX2ボタンを表示する",
																  "ホットキーを使用する"});
			this.cbMeasureHangsUp.Location = new System.Drawing.Point(196, 219);
			this.cbMeasureHangsUp.Name = "cbMeasureHangsUp";
			this.cbMeasureHangsUp.Size = new System.Drawing.Size(263, 20);
			this.cbMeasureHangsUp.TabIndex = 14;
			this.cbMeasureHangsUp.SelectedIndexChanged += new System.EventHandler(this.cbMeasureHangsUp_SelectedIndexChanged);
			// 
			// labelDoubleClickAction
			// 
			this.labelDoubleClickAction.AutoSize = true;
			this.labelDoubleClickAction.Location = new System.Drawing.Point(6, 249);
			this.labelDoubleClickAction.Name = "labelDoubleClickAction";
			this.labelDoubleClickAction.Size = new System.Drawing.Size(107, 12);
			this.labelDoubleClickAction.TabIndex = 16;
			this.labelDoubleClickAction.Text = "Double Click Action";
			// 
			// labelMeasureHangsUp
			// 
			this.labelMeasureHangsUp.AutoSize = true;
			this.labelMeasureHangsUp.Location = new System.Drawing.Point(6, 221);
			this.labelMeasureHangsUp.Name = "labelMeasureHangsUp";
			this.labelMeasureHangsUp.Size = new System.Drawing.Size(157, 12);
			this.labelMeasureHangsUp.TabIndex = 13;
			this.labelMeasureHangsUp.Text = "Measure for PCSX2 hangs-up";
			// 
			// cbResolution
			// 
			this.cbResolution.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolution.FormattingEnabled = true;
			this.cbResolution.Location = new System.Drawing.Point(6, 170);
			this.cbResolution.Name = "cbResolution";
			this.cbResolution.Size = new System.Drawing.Size(608, 20);
			this.cbResolution.TabIndex = 11;
			// 
			// chkChangeResolution
			// 
			this.chkChangeResolution.AutoSize = true;
			this.chkChangeResolution.Location = new System.Drawing.Point(6, 148);
			this.chkChangeResolution.Name = "chkChangeResolution";
			this.chkChangeResolution.Size = new System.Drawing.Size(226, 16);
			this.chkChangeResolution.TabIndex = 10;
			this.chkChangeResolution.Text = "PCSX2開始時に以下の解像度に変更する";
			this.chkChangeResolution.UseVisualStyleBackColor = true;
			this.chkChangeResolution.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkAutoGetSerial
			// 
			this.chkAutoGetSerial.AutoSize = true;
			this.chkAutoGetSerial.Checked = true;
			this.chkAutoGetSerial.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkAutoGetSerial.Location = new System.Drawing.Point(6, 196);
			this.chkAutoGetSerial.Name = "chkAutoGetSerial";
			this.chkAutoGetSerial.Size = new System.Drawing.Size(314, 16);
			this.chkAutoGetSerial.TabIndex = 12;
			this.chkAutoGetSerial.Text = "型番がセットされていないプロファイルは自動で型番をセットする";
			this.chkAutoGetSerial.UseVisualStyleBackColor = true;
			this.chkAutoGetSerial.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// chkCDVDFastStart
			// 
			this.chkCDVDFastStart.AutoSize = true;
			this.chkCDVDFastStart.Checked = true;
			this.chkCDVDFastStart.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkCDVDFastStart.Location = new System.Drawing.Point(6, 78);
			this.chkCDVDFastStart.Name = "chkCDVDFastStart";
			this.chkCDVDFastStart.Size = new System.Drawing.Size(168, 16);
			this.chkCDVDFastStart.TabIndex = 6;
			this.chkCDVDFastStart.Text = "通常起動でCDVDfastで起動";
			this.chkCDVDFastStart.UseVisualStyleBackColor = true;
			this.chkCDVDFastStart.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// labelPortableIni
			// 
			this.labelPortableIni.AutoSize = true;
			this.labelPortableIni.Location = new System.Drawing.Point(6, 126);
			this.labelPortableIni.Name = "labelPortableIni";
			this.labelPortableIni.Size = new System.Drawing.Size(60, 12);
			this.labelPortableIni.TabIndex = 8;
			this.labelPortableIni.Text = "portable.ini";
			// 
			// chkAutoShutdown
			// 
			this.chkAutoShutdown.AutoSize = true;
			this.chkAutoShutdown.Location = new System.Drawing.Point(6, 100);
			this.chkAutoShutdown.Name = "chkAutoShutdown";
			this.chkAutoShutdown.Size = new System.Drawing.Size(186, 16);
			this.chkAutoShutdown.TabIndex = 7;
			this.chkAutoShutdown.Text = "自動でシャットダウン(実験的対応)";
			this.chkAutoShutdown.UseVisualStyleBackColor = true;
			// 
			// cbPortableIni
			// 
			this.cbPortableIni.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbPortableIni.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbPortableIni.FormattingEnabled = true;
			this.cbPortableIni.Items.AddRange(new object[] {
															   "とくになにも処理しない",
															   "常にportable.iniを使用する",
															   "常にportable.iniを削除する"});
			this.cbPortableIni.Location = new System.Drawing.Point(96, 122);
			this.cbPortableIni.Name = "cbPortableIni";
			this.cbPortableIni.Size = new System.Drawing.Size(518, 20);
			this.cbPortableIni.TabIndex = 9;
			// 
			// btOpen
			// 
			this.btOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btOpen.AutoSize = true;
			this.btOpen.Location = new System.Drawing.Point(524, 24);
			this.btOpen.Name = "btOpen";
			this.btOpen.Size = new System.Drawing.Size(88, 23);
			this.btOpen.TabIndex = 4;
			this.btOpen.Text = "開く";
			this.btOpen.UseVisualStyleBackColor = true;
			this.btOpen.Click += new System.EventHandler(this.btOpen_Click);
			// 
			// labelPCSX2
			// 
			this.labelPCSX2.AutoSize = true;
			this.labelPCSX2.Location = new System.Drawing.Point(6, 8);
			this.labelPCSX2.Name = "labelPCSX2";
			this.labelPCSX2.Size = new System.Drawing.Size(165, 12);
			this.labelPCSX2.TabIndex = 2;
			this.labelPCSX2.Text = "デフォルト時のPCSX2.exeへのパス";
			// 
			// tHotKey
			// 
			this.tHotKey.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.tHotKey.BackColor = System.Drawing.SystemColors.Window;
			this.tHotKey.Location = new System.Drawing.Point(465, 219);
			this.tHotKey.Name = "tHotKey";
			this.tHotKey.ReadOnly = true;
			this.tHotKey.Size = new System.Drawing.Size(150, 19);
			this.tHotKey.TabIndex = 15;
			this.tHotKey.Text = "Ctrl + Shift + K";
			this.tHotKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tHotKey_KeyDown);
			// 
			// tPCSX2Path
			// 
			this.tPCSX2Path.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tPCSX2Path.Location = new System.Drawing.Point(6, 26);
			this.tPCSX2Path.Name = "tPCSX2Path";
			this.tPCSX2Path.Size = new System.Drawing.Size(512, 19);
			this.tPCSX2Path.TabIndex = 3;
			// 
			// chkBackupInis
			// 
			this.chkBackupInis.AutoSize = true;
			this.chkBackupInis.Location = new System.Drawing.Point(6, 56);
			this.chkBackupInis.Name = "chkBackupInis";
			this.chkBackupInis.Size = new System.Drawing.Size(222, 16);
			this.chkBackupInis.TabIndex = 5;
			this.chkBackupInis.Text = "inisフォルダはバックアップして終了時に戻す";
			this.chkBackupInis.UseVisualStyleBackColor = true;
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.chkMemcardSave);
			this.tabPage2.Controls.Add(this.chkImportUseTimestamp);
			this.tabPage2.Controls.Add(this.chkMemcardCreate);
			this.tabPage2.Controls.Add(this.chkSavedataOverwriteCheck);
			this.tabPage2.Controls.Add(this.chkMemorycardFormat);
			this.tabPage2.Controls.Add(this.chkMemorycardBackup);
			this.tabPage2.Controls.Add(this.chkMemorycardAutoImport);
			this.tabPage2.Controls.Add(this.chkExportOverwriteCheck);
			this.tabPage2.Controls.Add(this.chkMemorycardAutoExport);
			this.tabPage2.Controls.Add(this.chkTranslateWithGoogle);
			this.tabPage2.Controls.Add(this.chkSavedataOutputANK);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(620, 270);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Memorycard Option";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.labelSavestateMaxCount);
			this.tabPage3.Controls.Add(this.tSavestateMaxCount);
			this.tabPage3.Controls.Add(this.chkSavestate);
			this.tabPage3.Controls.Add(this.chkSavestateMove);
			this.tabPage3.Controls.Add(this.chkSavestateRename);
			this.tabPage3.Controls.Add(this.chkSavestateAutoSlot);
			this.tabPage3.Controls.Add(this.chkSavestateSort);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(620, 270);
			this.tabPage3.TabIndex = 2;
			this.tabPage3.Text = "Savestate Option";
			this.tabPage3.UseVisualStyleBackColor = true;
			// 
			// labelSavestateMaxCount
			// 
			this.labelSavestateMaxCount.AutoSize = true;
			this.labelSavestateMaxCount.Location = new System.Drawing.Point(86, 94);
			this.labelSavestateMaxCount.Name = "labelSavestateMaxCount";
			this.labelSavestateMaxCount.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.labelSavestateMaxCount.Size = new System.Drawing.Size(195, 12);
			this.labelSavestateMaxCount.TabIndex = 5;
			this.labelSavestateMaxCount.Text = "最大保存ファイル数（0の場合は無制限)";
			this.labelSavestateMaxCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// tSavestateMaxCount
			// 
			this.tSavestateMaxCount.Location = new System.Drawing.Point(24, 91);
			this.tSavestateMaxCount.Name = "tSavestateMaxCount";
			this.tSavestateMaxCount.Size = new System.Drawing.Size(56, 19);
			this.tSavestateMaxCount.TabIndex = 23;
			// 
			// chkSavestateAutoSlot
			// 
			this.chkSavestateAutoSlot.AutoSize = true;
			this.chkSavestateAutoSlot.Location = new System.Drawing.Point(6, 116);
			this.chkSavestateAutoSlot.Name = "chkSavestateAutoSlot";
			this.chkSavestateAutoSlot.Size = new System.Drawing.Size(404, 16);
			this.chkSavestateAutoSlot.TabIndex = 6;
			this.chkSavestateAutoSlot.Text = "F1キーを押したときにステートセーブ前の内容を自動的に次のスロットへセットする。";
			this.chkSavestateAutoSlot.UseVisualStyleBackColor = true;
			this.chkSavestateAutoSlot.CheckedChanged += new System.EventHandler(this.chkBoxes_CheckedChanged);
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.labelIconSize);
			this.tabPage4.Controls.Add(this.chkScreenShotSave);
			this.tabPage4.Controls.Add(this.cbIconSize);
			this.tabPage4.Controls.Add(this.tScreenShotResizeWidth);
			this.tabPage4.Controls.Add(this.labelWidth);
			this.tabPage4.Controls.Add(this.chkScreenShotMove);
			this.tabPage4.Controls.Add(this.labelHeight);
			this.tabPage4.Controls.Add(this.cbScreenShotExtension);
			this.tabPage4.Controls.Add(this.tScreenShotResizeHeight);
			this.tabPage4.Controls.Add(this.chkScreenShotResize);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new System.Drawing.Size(620, 270);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "ScreenShot Option";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// tabPage5
			// 
			this.tabPage5.Controls.Add(this.cbLanguage);
			this.tabPage5.Controls.Add(this.labelBackgroundImage);
			this.tabPage5.Controls.Add(this.labelLanguage);
			this.tabPage5.Controls.Add(this.labelForegroundColor);
			this.tabPage5.Controls.Add(this.labelBackgroundColor);
			this.tabPage5.Controls.Add(this.labelFontName);
			this.tabPage5.Controls.Add(this.btOpenViewImage);
			this.tabPage5.Controls.Add(this.btBackgroundColor);
			this.tabPage5.Controls.Add(this.btForegroundColor);
			this.tabPage5.Controls.Add(this.btSelectFont);
			this.tabPage5.Controls.Add(this.tBackgroudImage);
			this.tabPage5.Controls.Add(this.tFontName);
			this.tabPage5.Location = new System.Drawing.Point(4, 22);
			this.tabPage5.Name = "tabPage5";
			this.tabPage5.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage5.Size = new System.Drawing.Size(620, 270);
			this.tabPage5.TabIndex = 4;
			this.tabPage5.Text = "Design";
			this.tabPage5.UseVisualStyleBackColor = true;
			// 
			// cbLanguage
			// 
			this.cbLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbLanguage.FormattingEnabled = true;
			this.cbLanguage.Location = new System.Drawing.Point(266, 91);
			this.cbLanguage.Name = "cbLanguage";
			this.cbLanguage.Size = new System.Drawing.Size(353, 20);
			this.cbLanguage.TabIndex = 13;
			// 
			// labelBackgroundImage
			// 
			this.labelBackgroundImage.AutoSize = true;
			this.labelBackgroundImage.Location = new System.Drawing.Point(6, 64);
			this.labelBackgroundImage.Name = "labelBackgroundImage";
			this.labelBackgroundImage.Size = new System.Drawing.Size(91, 12);
			this.labelBackgroundImage.TabIndex = 9;
			this.labelBackgroundImage.Text = "メインビューの背景";
			// 
			// labelLanguage
			// 
			this.labelLanguage.AutoSize = true;
			this.labelLanguage.Location = new System.Drawing.Point(6, 94);
			this.labelLanguage.Name = "labelLanguage";
			this.labelLanguage.Size = new System.Drawing.Size(153, 12);
			this.labelLanguage.TabIndex = 12;
			this.labelLanguage.Text = "言語(変更時は再起動が必要)";
			// 
			// labelForegroundColor
			// 
			this.labelForegroundColor.AutoSize = true;
			this.labelForegroundColor.Location = new System.Drawing.Point(6, 34);
			this.labelForegroundColor.Name = "labelForegroundColor";
			this.labelForegroundColor.Size = new System.Drawing.Size(41, 12);
			this.labelForegroundColor.TabIndex = 5;
			this.labelForegroundColor.Text = "文字色";
			// 
			// labelBackgroundColor
			// 
			this.labelBackgroundColor.AutoSize = true;
			this.labelBackgroundColor.Location = new System.Drawing.Point(365, 34);
			this.labelBackgroundColor.Name = "labelBackgroundColor";
			this.labelBackgroundColor.Size = new System.Drawing.Size(41, 12);
			this.labelBackgroundColor.TabIndex = 7;
			this.labelBackgroundColor.Text = "背景色";
			// 
			// labelFontName
			// 
			this.labelFontName.AutoSize = true;
			this.labelFontName.Location = new System.Drawing.Point(6, 8);
			this.labelFontName.Name = "labelFontName";
			this.labelFontName.Size = new System.Drawing.Size(72, 12);
			this.labelFontName.TabIndex = 2;
			this.labelFontName.Text = "文字のフォント";
			// 
			// btOpenViewImage
			// 
			this.btOpenViewImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btOpenViewImage.AutoSize = true;
			this.btOpenViewImage.Location = new System.Drawing.Point(490, 61);
			this.btOpenViewImage.Name = "btOpenViewImage";
			this.btOpenViewImage.Size = new System.Drawing.Size(130, 23);
			this.btOpenViewImage.TabIndex = 11;
			this.btOpenViewImage.Text = "Open";
			this.btOpenViewImage.UseVisualStyleBackColor = true;
			this.btOpenViewImage.Click += new System.EventHandler(this.btOpenViewImage_Click);
			// 
			// btBackgroundColor
			// 
			this.btBackgroundColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btBackgroundColor.AutoSize = true;
			this.btBackgroundColor.Location = new System.Drawing.Point(490, 32);
			this.btBackgroundColor.Name = "btBackgroundColor";
			this.btBackgroundColor.Size = new System.Drawing.Size(130, 23);
			this.btBackgroundColor.TabIndex = 8;
			this.btBackgroundColor.Text = "Select Color";
			this.btBackgroundColor.UseVisualStyleBackColor = true;
			this.btBackgroundColor.Click += new System.EventHandler(this.btBackgroundColor_Click);
			// 
			// btForegroundColor
			// 
			this.btForegroundColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btForegroundColor.AutoSize = true;
			this.btForegroundColor.BackColor = System.Drawing.Color.Transparent;
			this.btForegroundColor.Location = new System.Drawing.Point(131, 32);
			this.btForegroundColor.Name = "btForegroundColor";
			this.btForegroundColor.Size = new System.Drawing.Size(130, 23);
			this.btForegroundColor.TabIndex = 6;
			this.btForegroundColor.Text = "Select Color";
			this.btForegroundColor.UseVisualStyleBackColor = false;
			this.btForegroundColor.Click += new System.EventHandler(this.btForegroundColor_Click);
			// 
			// btSelectFont
			// 
			this.btSelectFont.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btSelectFont.AutoSize = true;
			this.btSelectFont.Location = new System.Drawing.Point(490, 3);
			this.btSelectFont.Name = "btSelectFont";
			this.btSelectFont.Size = new System.Drawing.Size(130, 23);
			this.btSelectFont.TabIndex = 4;
			this.btSelectFont.Text = "Select Font";
			this.btSelectFont.UseVisualStyleBackColor = true;
			this.btSelectFont.Click += new System.EventHandler(this.btSelectFont_Click);
			// 
			// tBackgroudImage
			// 
			this.tBackgroudImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tBackgroudImage.Location = new System.Drawing.Point(131, 63);
			this.tBackgroudImage.Name = "tBackgroudImage";
			this.tBackgroudImage.Size = new System.Drawing.Size(353, 19);
			this.tBackgroudImage.TabIndex = 10;
			// 
			// tFontName
			// 
			this.tFontName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tFontName.Location = new System.Drawing.Point(131, 5);
			this.tFontName.Name = "tFontName";
			this.tFontName.Size = new System.Drawing.Size(353, 19);
			this.tFontName.TabIndex = 3;
			// 
			// tabPage6
			// 
			this.tabPage6.Controls.Add(this.btJoypadExitButtons);
			this.tabPage6.Controls.Add(this.gbSensitivitySetting);
			this.tabPage6.Controls.Add(this.tJoypadTabKey);
			this.tabPage6.Controls.Add(this.tJoypadExitButtons);
			this.tabPage6.Controls.Add(this.tJoypadShiftTabKey);
			this.tabPage6.Controls.Add(this.tJoypadSpeedDown);
			this.tabPage6.Controls.Add(this.tJoypadMoveLeft);
			this.tabPage6.Controls.Add(this.labelJoypadShiftTabKey);
			this.tabPage6.Controls.Add(this.labelJoypadTabKey);
			this.tabPage6.Controls.Add(this.labelJoypadSpeedDown);
			this.tabPage6.Controls.Add(this.labelJoypadMoveLeft);
			this.tabPage6.Controls.Add(this.tJoypadSpeedUp);
			this.tabPage6.Controls.Add(this.tJoypadMoveRight);
			this.tabPage6.Controls.Add(this.labelJoypadSpeedUp);
			this.tabPage6.Controls.Add(this.labelJoypadMoveRight);
			this.tabPage6.Controls.Add(this.tJoypadMouseRightButton);
			this.tabPage6.Controls.Add(this.tJoypadMoveDown);
			this.tabPage6.Controls.Add(this.labelJoypadMouseRightButton);
			this.tabPage6.Controls.Add(this.labelJoypadMoveDown);
			this.tabPage6.Controls.Add(this.tJoypadMouseLeftButton);
			this.tabPage6.Controls.Add(this.tJoypadMoveUp);
			this.tabPage6.Controls.Add(this.cbJoypadUse);
			this.tabPage6.Controls.Add(this.labelJoypadMouseLeftButton);
			this.tabPage6.Controls.Add(this.labelJoypadMoveUp);
			this.tabPage6.Controls.Add(this.labelJoypadUse);
			this.tabPage6.Location = new System.Drawing.Point(4, 22);
			this.tabPage6.Name = "tabPage6";
			this.tabPage6.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage6.Size = new System.Drawing.Size(620, 270);
			this.tabPage6.TabIndex = 5;
			this.tabPage6.Text = "Joypad";
			this.tabPage6.UseVisualStyleBackColor = true;
			// 
			// btJoypadExitButtons
			// 
			this.btJoypadExitButtons.Location = new System.Drawing.Point(288, 215);
			this.btJoypadExitButtons.Name = "btJoypadExitButtons";
			this.btJoypadExitButtons.Size = new System.Drawing.Size(322, 23);
			this.btJoypadExitButtons.TabIndex = 40;
			this.btJoypadExitButtons.Text = "PCSX2を終了するボタンの組み合わせを設定";
			this.btJoypadExitButtons.UseVisualStyleBackColor = true;
			this.btJoypadExitButtons.Click += new System.EventHandler(this.button1_Click);
			// 
			// gbSensitivitySetting
			// 
			this.gbSensitivitySetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbSensitivitySetting.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.gbSensitivitySetting.Controls.Add(this.tbJoypadSensitivity);
			this.gbSensitivitySetting.Controls.Add(this.tbSpeedUpMultiplier);
			this.gbSensitivitySetting.Controls.Add(this.tbSpeedDownMultiplier);
			this.gbSensitivitySetting.Controls.Add(this.labelSpeedDownMultiplier);
			this.gbSensitivitySetting.Controls.Add(this.labelSpeedUpMultiplier);
			this.gbSensitivitySetting.Controls.Add(this.labelSpeedDownMultiplierValue);
			this.gbSensitivitySetting.Controls.Add(this.labelSpeedUpMultiplierValue);
			this.gbSensitivitySetting.Controls.Add(this.labelJoypadSensitivityValue);
			this.gbSensitivitySetting.Controls.Add(this.labelJoypadSensitivity);
			this.gbSensitivitySetting.Location = new System.Drawing.Point(288, 33);
			this.gbSensitivitySetting.Name = "gbSensitivitySetting";
			this.gbSensitivitySetting.Size = new System.Drawing.Size(322, 176);
			this.gbSensitivitySetting.TabIndex = 30;
			this.gbSensitivitySetting.TabStop = false;
			this.gbSensitivitySetting.Text = "マウスモード時のマウスの感度の調整";
			// 
			// tbJoypadSensitivity
			// 
			this.tbJoypadSensitivity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbJoypadSensitivity.Location = new System.Drawing.Point(148, 18);
			this.tbJoypadSensitivity.Maximum = 30;
			this.tbJoypadSensitivity.Minimum = 1;
			this.tbJoypadSensitivity.Name = "tbJoypadSensitivity";
			this.tbJoypadSensitivity.Size = new System.Drawing.Size(168, 45);
			this.tbJoypadSensitivity.TabIndex = 33;
			this.tbJoypadSensitivity.TickFrequency = 3;
			this.tbJoypadSensitivity.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.tbJoypadSensitivity.Value = 4;
			this.tbJoypadSensitivity.Scroll += new System.EventHandler(this.tbJoypadSensitivity_Scroll);
			// 
			// tbSpeedUpMultiplier
			// 
			this.tbSpeedUpMultiplier.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbSpeedUpMultiplier.Location = new System.Drawing.Point(148, 71);
			this.tbSpeedUpMultiplier.Maximum = 91;
			this.tbSpeedUpMultiplier.Minimum = 1;
			this.tbSpeedUpMultiplier.Name = "tbSpeedUpMultiplier";
			this.tbSpeedUpMultiplier.Size = new System.Drawing.Size(168, 45);
			this.tbSpeedUpMultiplier.TabIndex = 36;
			this.tbSpeedUpMultiplier.TickFrequency = 10;
			this.tbSpeedUpMultiplier.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.tbSpeedUpMultiplier.Value = 9;
			this.tbSpeedUpMultiplier.Scroll += new System.EventHandler(this.tbSpeedUpMultiplier_Scroll);
			// 
			// tbSpeedDownMultiplier
			// 
			this.tbSpeedDownMultiplier.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbSpeedDownMultiplier.Location = new System.Drawing.Point(148, 124);
			this.tbSpeedDownMultiplier.Minimum = 1;
			this.tbSpeedDownMultiplier.Name = "tbSpeedDownMultiplier";
			this.tbSpeedDownMultiplier.Size = new System.Drawing.Size(168, 45);
			this.tbSpeedDownMultiplier.TabIndex = 39;
			this.tbSpeedDownMultiplier.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.tbSpeedDownMultiplier.Value = 4;
			this.tbSpeedDownMultiplier.Scroll += new System.EventHandler(this.tbSpeedDownMultiplier_Scroll);
			// 
			// labelSpeedDownMultiplier
			// 
			this.labelSpeedDownMultiplier.AutoSize = true;
			this.labelSpeedDownMultiplier.Location = new System.Drawing.Point(4, 128);
			this.labelSpeedDownMultiplier.Name = "labelSpeedDownMultiplier";
			this.labelSpeedDownMultiplier.Size = new System.Drawing.Size(93, 12);
			this.labelSpeedDownMultiplier.TabIndex = 37;
			this.labelSpeedDownMultiplier.Text = "スピードダウン倍率";
			// 
			// labelSpeedUpMultiplier
			// 
			this.labelSpeedUpMultiplier.AutoSize = true;
			this.labelSpeedUpMultiplier.Location = new System.Drawing.Point(4, 75);
			this.labelSpeedUpMultiplier.Name = "labelSpeedUpMultiplier";
			this.labelSpeedUpMultiplier.Size = new System.Drawing.Size(91, 12);
			this.labelSpeedUpMultiplier.TabIndex = 34;
			this.labelSpeedUpMultiplier.Text = "スピードアップ倍率";
			// 
			// labelSpeedDownMultiplierValue
			// 
			this.labelSpeedDownMultiplierValue.AutoSize = true;
			this.labelSpeedDownMultiplierValue.Location = new System.Drawing.Point(38, 151);
			this.labelSpeedDownMultiplierValue.MinimumSize = new System.Drawing.Size(70, 0);
			this.labelSpeedDownMultiplierValue.Name = "labelSpeedDownMultiplierValue";
			this.labelSpeedDownMultiplierValue.Size = new System.Drawing.Size(70, 12);
			this.labelSpeedDownMultiplierValue.TabIndex = 38;
			this.labelSpeedDownMultiplierValue.Text = "5";
			this.labelSpeedDownMultiplierValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelSpeedUpMultiplierValue
			// 
			this.labelSpeedUpMultiplierValue.AutoSize = true;
			this.labelSpeedUpMultiplierValue.Location = new System.Drawing.Point(38, 98);
			this.labelSpeedUpMultiplierValue.MinimumSize = new System.Drawing.Size(70, 0);
			this.labelSpeedUpMultiplierValue.Name = "labelSpeedUpMultiplierValue";
			this.labelSpeedUpMultiplierValue.Size = new System.Drawing.Size(70, 12);
			this.labelSpeedUpMultiplierValue.TabIndex = 35;
			this.labelSpeedUpMultiplierValue.Text = "5";
			this.labelSpeedUpMultiplierValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelJoypadSensitivityValue
			// 
			this.labelJoypadSensitivityValue.AutoSize = true;
			this.labelJoypadSensitivityValue.Location = new System.Drawing.Point(38, 45);
			this.labelJoypadSensitivityValue.MinimumSize = new System.Drawing.Size(70, 0);
			this.labelJoypadSensitivityValue.Name = "labelJoypadSensitivityValue";
			this.labelJoypadSensitivityValue.Size = new System.Drawing.Size(70, 12);
			this.labelJoypadSensitivityValue.TabIndex = 32;
			this.labelJoypadSensitivityValue.Text = "5";
			this.labelJoypadSensitivityValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// labelJoypadSensitivity
			// 
			this.labelJoypadSensitivity.AutoSize = true;
			this.labelJoypadSensitivity.Location = new System.Drawing.Point(4, 22);
			this.labelJoypadSensitivity.Name = "labelJoypadSensitivity";
			this.labelJoypadSensitivity.Size = new System.Drawing.Size(53, 12);
			this.labelJoypadSensitivity.TabIndex = 31;
			this.labelJoypadSensitivity.Text = "移動速度";
			// 
			// tJoypadTabKey
			// 
			this.tJoypadTabKey.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadTabKey.Location = new System.Drawing.Point(154, 217);
			this.tJoypadTabKey.Name = "tJoypadTabKey";
			this.tJoypadTabKey.ReadOnly = true;
			this.tJoypadTabKey.Size = new System.Drawing.Size(111, 19);
			this.tJoypadTabKey.TabIndex = 21;
			this.tJoypadTabKey.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadTabKey.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadTabKey_KeyUp);
			this.tJoypadTabKey.Leave += new System.EventHandler(this.tJoypadTabKey_Leave);
			// 
			// tJoypadExitButtons
			// 
			this.tJoypadExitButtons.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadExitButtons.Location = new System.Drawing.Point(288, 240);
			this.tJoypadExitButtons.Name = "tJoypadExitButtons";
			this.tJoypadExitButtons.ReadOnly = true;
			this.tJoypadExitButtons.Size = new System.Drawing.Size(322, 19);
			this.tJoypadExitButtons.TabIndex = 41;
			this.tJoypadExitButtons.TabStop = false;
			this.tJoypadExitButtons.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadExitButtons.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadExitButtons_KeyUp);
			this.tJoypadExitButtons.Leave += new System.EventHandler(this.tJoypadExitButtons_Leave);
			// 
			// tJoypadShiftTabKey
			// 
			this.tJoypadShiftTabKey.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadShiftTabKey.Location = new System.Drawing.Point(154, 240);
			this.tJoypadShiftTabKey.Name = "tJoypadShiftTabKey";
			this.tJoypadShiftTabKey.ReadOnly = true;
			this.tJoypadShiftTabKey.Size = new System.Drawing.Size(111, 19);
			this.tJoypadShiftTabKey.TabIndex = 23;
			this.tJoypadShiftTabKey.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadShiftTabKey.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadShiftTabKey_KeyUp);
			this.tJoypadShiftTabKey.Leave += new System.EventHandler(this.tJoypadShiftTabKey_Leave);
			// 
			// tJoypadSpeedDown
			// 
			this.tJoypadSpeedDown.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadSpeedDown.Location = new System.Drawing.Point(154, 194);
			this.tJoypadSpeedDown.Name = "tJoypadSpeedDown";
			this.tJoypadSpeedDown.ReadOnly = true;
			this.tJoypadSpeedDown.Size = new System.Drawing.Size(111, 19);
			this.tJoypadSpeedDown.TabIndex = 19;
			this.tJoypadSpeedDown.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadSpeedDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadSpeedDown_KeyUp);
			this.tJoypadSpeedDown.Leave += new System.EventHandler(this.tJoypadSpeedDown_Leave);
			// 
			// tJoypadMoveLeft
			// 
			this.tJoypadMoveLeft.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadMoveLeft.Location = new System.Drawing.Point(154, 102);
			this.tJoypadMoveLeft.Name = "tJoypadMoveLeft";
			this.tJoypadMoveLeft.ReadOnly = true;
			this.tJoypadMoveLeft.Size = new System.Drawing.Size(111, 19);
			this.tJoypadMoveLeft.TabIndex = 11;
			this.tJoypadMoveLeft.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadMoveLeft.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadMoveLeft_KeyUp);
			this.tJoypadMoveLeft.Leave += new System.EventHandler(this.tJoypadMoveLeft_Leave);
			// 
			// labelJoypadShiftTabKey
			// 
			this.labelJoypadShiftTabKey.AutoSize = true;
			this.labelJoypadShiftTabKey.Location = new System.Drawing.Point(9, 243);
			this.labelJoypadShiftTabKey.Name = "labelJoypadShiftTabKey";
			this.labelJoypadShiftTabKey.Size = new System.Drawing.Size(80, 12);
			this.labelJoypadShiftTabKey.TabIndex = 22;
			this.labelJoypadShiftTabKey.Text = "シフト＋タブキー";
			// 
			// labelJoypadTabKey
			// 
			this.labelJoypadTabKey.AutoSize = true;
			this.labelJoypadTabKey.Location = new System.Drawing.Point(9, 220);
			this.labelJoypadTabKey.Name = "labelJoypadTabKey";
			this.labelJoypadTabKey.Size = new System.Drawing.Size(42, 12);
			this.labelJoypadTabKey.TabIndex = 20;
			this.labelJoypadTabKey.Text = "タブキー";
			// 
			// labelJoypadSpeedDown
			// 
			this.labelJoypadSpeedDown.AutoSize = true;
			this.labelJoypadSpeedDown.Location = new System.Drawing.Point(9, 197);
			this.labelJoypadSpeedDown.Name = "labelJoypadSpeedDown";
			this.labelJoypadSpeedDown.Size = new System.Drawing.Size(69, 12);
			this.labelJoypadSpeedDown.TabIndex = 18;
			this.labelJoypadSpeedDown.Text = "スピードダウン";
			// 
			// labelJoypadMoveLeft
			// 
			this.labelJoypadMoveLeft.AutoSize = true;
			this.labelJoypadMoveLeft.Location = new System.Drawing.Point(9, 105);
			this.labelJoypadMoveLeft.Name = "labelJoypadMoveLeft";
			this.labelJoypadMoveLeft.Size = new System.Drawing.Size(44, 12);
			this.labelJoypadMoveLeft.TabIndex = 10;
			this.labelJoypadMoveLeft.Text = "左ボタン";
			// 
			// tJoypadSpeedUp
			// 
			this.tJoypadSpeedUp.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadSpeedUp.Location = new System.Drawing.Point(154, 171);
			this.tJoypadSpeedUp.Name = "tJoypadSpeedUp";
			this.tJoypadSpeedUp.ReadOnly = true;
			this.tJoypadSpeedUp.Size = new System.Drawing.Size(111, 19);
			this.tJoypadSpeedUp.TabIndex = 17;
			this.tJoypadSpeedUp.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadSpeedUp.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadSpeedUp_KeyUp);
			this.tJoypadSpeedUp.Leave += new System.EventHandler(this.tJoypadSpeedUp_Leave);
			// 
			// tJoypadMoveRight
			// 
			this.tJoypadMoveRight.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadMoveRight.Location = new System.Drawing.Point(154, 79);
			this.tJoypadMoveRight.Name = "tJoypadMoveRight";
			this.tJoypadMoveRight.ReadOnly = true;
			this.tJoypadMoveRight.Size = new System.Drawing.Size(111, 19);
			this.tJoypadMoveRight.TabIndex = 9;
			this.tJoypadMoveRight.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadMoveRight.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadMoveRight_KeyUp);
			this.tJoypadMoveRight.Leave += new System.EventHandler(this.tJoypadMoveRight_Leave);
			// 
			// labelJoypadSpeedUp
			// 
			this.labelJoypadSpeedUp.AutoSize = true;
			this.labelJoypadSpeedUp.Location = new System.Drawing.Point(9, 174);
			this.labelJoypadSpeedUp.Name = "labelJoypadSpeedUp";
			this.labelJoypadSpeedUp.Size = new System.Drawing.Size(67, 12);
			this.labelJoypadSpeedUp.TabIndex = 16;
			this.labelJoypadSpeedUp.Text = "スピードアップ";
			// 
			// labelJoypadMoveRight
			// 
			this.labelJoypadMoveRight.AutoSize = true;
			this.labelJoypadMoveRight.Location = new System.Drawing.Point(9, 82);
			this.labelJoypadMoveRight.Name = "labelJoypadMoveRight";
			this.labelJoypadMoveRight.Size = new System.Drawing.Size(44, 12);
			this.labelJoypadMoveRight.TabIndex = 8;
			this.labelJoypadMoveRight.Text = "右ボタン";
			// 
			// tJoypadMouseRightButton
			// 
			this.tJoypadMouseRightButton.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadMouseRightButton.Location = new System.Drawing.Point(154, 148);
			this.tJoypadMouseRightButton.Name = "tJoypadMouseRightButton";
			this.tJoypadMouseRightButton.ReadOnly = true;
			this.tJoypadMouseRightButton.Size = new System.Drawing.Size(111, 19);
			this.tJoypadMouseRightButton.TabIndex = 15;
			this.tJoypadMouseRightButton.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadMouseRightButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadMouseRightButton_KeyUp);
			this.tJoypadMouseRightButton.Leave += new System.EventHandler(this.tJoypadMouseRightButton_Leave);
			// 
			// tJoypadMoveDown
			// 
			this.tJoypadMoveDown.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadMoveDown.Location = new System.Drawing.Point(154, 56);
			this.tJoypadMoveDown.Name = "tJoypadMoveDown";
			this.tJoypadMoveDown.ReadOnly = true;
			this.tJoypadMoveDown.Size = new System.Drawing.Size(111, 19);
			this.tJoypadMoveDown.TabIndex = 7;
			this.tJoypadMoveDown.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadMoveDown.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadMoveDown_KeyUp);
			this.tJoypadMoveDown.Leave += new System.EventHandler(this.tJoypadMoveDown_Leave);
			// 
			// labelJoypadMouseRightButton
			// 
			this.labelJoypadMouseRightButton.AutoSize = true;
			this.labelJoypadMouseRightButton.Location = new System.Drawing.Point(9, 151);
			this.labelJoypadMouseRightButton.Name = "labelJoypadMouseRightButton";
			this.labelJoypadMouseRightButton.Size = new System.Drawing.Size(47, 12);
			this.labelJoypadMouseRightButton.TabIndex = 14;
			this.labelJoypadMouseRightButton.Text = "右クリック";
			// 
			// labelJoypadMoveDown
			// 
			this.labelJoypadMoveDown.AutoSize = true;
			this.labelJoypadMoveDown.Location = new System.Drawing.Point(9, 59);
			this.labelJoypadMoveDown.Name = "labelJoypadMoveDown";
			this.labelJoypadMoveDown.Size = new System.Drawing.Size(44, 12);
			this.labelJoypadMoveDown.TabIndex = 6;
			this.labelJoypadMoveDown.Text = "下ボタン";
			// 
			// tJoypadMouseLeftButton
			// 
			this.tJoypadMouseLeftButton.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadMouseLeftButton.Location = new System.Drawing.Point(154, 125);
			this.tJoypadMouseLeftButton.Name = "tJoypadMouseLeftButton";
			this.tJoypadMouseLeftButton.ReadOnly = true;
			this.tJoypadMouseLeftButton.Size = new System.Drawing.Size(111, 19);
			this.tJoypadMouseLeftButton.TabIndex = 13;
			this.tJoypadMouseLeftButton.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadMouseLeftButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadMouseLeftButton_KeyUp);
			this.tJoypadMouseLeftButton.Leave += new System.EventHandler(this.tJoypadMouseLeftButton_Leave);
			// 
			// tJoypadMoveUp
			// 
			this.tJoypadMoveUp.BackColor = System.Drawing.SystemColors.Window;
			this.tJoypadMoveUp.Location = new System.Drawing.Point(154, 33);
			this.tJoypadMoveUp.Name = "tJoypadMoveUp";
			this.tJoypadMoveUp.ReadOnly = true;
			this.tJoypadMoveUp.Size = new System.Drawing.Size(111, 19);
			this.tJoypadMoveUp.TabIndex = 5;
			this.tJoypadMoveUp.Enter += new System.EventHandler(this.tJoypadTextBox_Enter);
			this.tJoypadMoveUp.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tJoypadMoveUp_KeyUp);
			this.tJoypadMoveUp.Leave += new System.EventHandler(this.tJoypadMoveUp_Leave);
			// 
			// cbJoypadUse
			// 
			this.cbJoypadUse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbJoypadUse.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbJoypadUse.FormattingEnabled = true;
			this.cbJoypadUse.Items.AddRange(new object[] {
															 "使用しない",
															 "マウスモードで使用する",
															 "キーボードモードで使用する"});
			this.cbJoypadUse.Location = new System.Drawing.Point(154, 7);
			this.cbJoypadUse.Name = "cbJoypadUse";
			this.cbJoypadUse.Size = new System.Drawing.Size(456, 20);
			this.cbJoypadUse.TabIndex = 3;
			this.cbJoypadUse.SelectedIndexChanged += new System.EventHandler(this.cbJoypadUse_SelectedIndexChanged);
			// 
			// labelJoypadMouseLeftButton
			// 
			this.labelJoypadMouseLeftButton.AutoSize = true;
			this.labelJoypadMouseLeftButton.Location = new System.Drawing.Point(9, 128);
			this.labelJoypadMouseLeftButton.Name = "labelJoypadMouseLeftButton";
			this.labelJoypadMouseLeftButton.Size = new System.Drawing.Size(47, 12);
			this.labelJoypadMouseLeftButton.TabIndex = 12;
			this.labelJoypadMouseLeftButton.Text = "左クリック";
			// 
			// labelJoypadMoveUp
			// 
			this.labelJoypadMoveUp.AutoSize = true;
			this.labelJoypadMoveUp.Location = new System.Drawing.Point(9, 36);
			this.labelJoypadMoveUp.Name = "labelJoypadMoveUp";
			this.labelJoypadMoveUp.Size = new System.Drawing.Size(44, 12);
			this.labelJoypadMoveUp.TabIndex = 4;
			this.labelJoypadMoveUp.Text = "上ボタン";
			// 
			// labelJoypadUse
			// 
			this.labelJoypadUse.AutoSize = true;
			this.labelJoypadUse.Location = new System.Drawing.Point(9, 10);
			this.labelJoypadUse.Name = "labelJoypadUse";
			this.labelJoypadUse.Size = new System.Drawing.Size(90, 12);
			this.labelJoypadUse.TabIndex = 2;
			this.labelJoypadUse.Text = "ジョイパッドの使用";
			// 
			// timer1
			// 
			this.timer1.Interval = 1000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// Form2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(634, 339);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form2";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PS2Lunch Setup";
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.tabPage3.PerformLayout();
			this.tabPage4.ResumeLayout(false);
			this.tabPage4.PerformLayout();
			this.tabPage5.ResumeLayout(false);
			this.tabPage5.PerformLayout();
			this.tabPage6.ResumeLayout(false);
			this.tabPage6.PerformLayout();
			this.gbSensitivitySetting.ResumeLayout(false);
			this.gbSensitivitySetting.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.tbJoypadSensitivity)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbSpeedUpMultiplier)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tbSpeedDownMultiplier)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#pragma warning restore 1591
		#endregion

		/// <summary>
		/// Sortable key strings, one for each display mode that passes the refresh-rate filter,
		/// built in the constructor.
		/// </summary>
		private ArrayList DisplayInfo = new ArrayList();
		/// <summary>
		/// Parallel lists of text fields parsed out of DisplayInfo. Entry n of each list describes
		/// item n of cbResolution, and both ResolutionComboboxSelect and btOK_Click rely on that
		/// pairing.
		/// </summary>
		private ArrayList aResWidth = new ArrayList();
		private ArrayList aResHeight = new ArrayList();
		private ArrayList aResFrequency = new ArrayList();
		private ArrayList aResBitsPerPel = new ArrayList();

		public Form2()
		{
			// Built before the form so the enumeration loop further down can reuse it for every
			// call.
			DEVMODE vDevMode = new DEVMODE();
			vDevMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));

			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// Starts from a system colour. While any channel is below CommonConfig.Light, it moves
			// all three channels a quarter of the remaining way to 255, using integer division.
			this.BackColor       = System.Drawing.SystemColors.InactiveCaptionText;
			while ( (this.BackColor.B < CommonConfig.Light)
				|| (this.BackColor.R < CommonConfig.Light)
				|| (this.BackColor.G < CommonConfig.Light) ) {
				// Example for a channel starting at 0: 0 + 63 = 63, then 63 + 48 = 111, 111 + 36 =
				// 147, 147 + 27 = 174, and so on until every channel reaches the threshold.
				this.BackColor = Color.FromArgb(((255 - this.BackColor.R)/4 + this.BackColor.R),
					((255 - this.BackColor.G)/4 + this.BackColor.G),
					((255 - this.BackColor.B)/4 + this.BackColor.B));
			}


			// Language

			labelPCSX2.Text             = LocalizedMsg.lablePCSX2Path;
			// From here on, captions come from LocalizedMsg and replace the designer's Japanese
			// texts.
			btOpen.Text                 = LocalizedMsg.buttonOpen;
			btOK.Text                   = LocalizedMsg.buttonOK;
			btCancel.Text               = LocalizedMsg.buttonCancel;
			chkMemcardSave.Text         = LocalizedMsg.chkboxMemoryCardSave;
			chkMemcardCreate.Text       = LocalizedMsg.chkboxMemoryCardWhenNoData;
			chkCDVDFastStart.Text          = LocalizedMsg.chkboxCDVDFastStart;
			chkSavestate.Text           = LocalizedMsg.chkboxSavestate;
			chkSavestateMove.Text       = LocalizedMsg.chkboxSavestateMove;
			chkSavestateSort.Text       = LocalizedMsg.chkboxSavestateSort;
			chkSavestateRename.Text     = LocalizedMsg.chkboxSavestateRename;
			chkSavestateAutoSlot.Text   = LocalizedMsg.chkboxSavestateAutoSlot;
			chkScreenShotSave.Text      = LocalizedMsg.chkboxScreenShotSave;
			chkScreenShotResize.Text    = LocalizedMsg.chkboxScreenShotResize;
			chkScreenShotMove.Text      = LocalizedMsg.chkboxScreenShotMove;
			chkBackupInis.Text          = LocalizedMsg.chkboxBackupInis;
			// Items are replaced by index, so each combo box must already hold at least as many
			// designer items as are assigned here.
			cbPortableIni.Items[0]      = LocalizedMsg.comboBoxPortableIni0;
			cbPortableIni.Items[1]      = LocalizedMsg.comboBoxPortableIni1;
			cbPortableIni.Items[2]      = LocalizedMsg.comboBoxPortableIni2;
			chkMemorycardFormat.Text     = LocalizedMsg.chkboxMemorycardFormat;
			chkMemorycardAutoImport.Text = LocalizedMsg.chkboxMemorycardAutoImport;
			chkSavedataOverwriteCheck.Text = LocalizedMsg.chkboxSavedataOverwriteCheck;
			chkMemorycardAutoExport.Text  = LocalizedMsg.chkboxMemorycardAutoExport;
			chkSavedataOutputANK.Text     = LocalizedMsg.chkboxSavedataOutputANK;
			chkTranslateWithGoogle.Text   = LocalizedMsg.chkboxTranslateWithGoogle;
			chkMemorycardBackup.Text      = LocalizedMsg.chkboxMemoryBackup;
			chkExportOverwriteCheck.Text  = LocalizedMsg.chkboxExportOverwriteCheck;
			chkImportUseTimestamp.Text    = LocalizedMsg.chkboxImportUseTimestamp;
			labelWidth.Text               = LocalizedMsg.labelScreenShotWidth;
			labelHeight.Text              = LocalizedMsg.labelScreenShotHeight;
			chkChangeResolution.Text      = LocalizedMsg.chkboxChangeResolution;
			chkAutoShutdown.Text          = LocalizedMsg.chkboxAutoShutdown;
			chkAutoGetSerial.Text         = LocalizedMsg.chkboxAutoGetSerial;

			cbIconSize.Items[0]   = LocalizedMsg.comboBoxIconSize0;
			cbIconSize.Items[1]   = LocalizedMsg.comboBoxIconSize1;
			cbIconSize.Items[2]   = LocalizedMsg.comboBoxIconSize2;
			cbIconSize.Items[3]   = LocalizedMsg.comboBoxIconSize3;
			cbIconSize.Items[4]   = LocalizedMsg.comboBoxIconSize4;

			// A provisional choice; the saved icon size is applied further down.
			cbIconSize.SelectedIndex = 0;
			labelIconSize.Text       = LocalizedMsg.labelIconSize;

			labelFontName.Text          = LocalizedMsg.labelFontName;
			btSelectFont.Text           = LocalizedMsg.buttonSelectFont;

			labelForegroundColor.Text   = LocalizedMsg.labelForegroundColor;
			labelBackgroundColor.Text   = LocalizedMsg.labelBackgroundColor;
			btForegroundColor.Text      = LocalizedMsg.buttonSelectColor;
			btBackgroundColor.Text      = LocalizedMsg.buttonSelectColor;

			labelBackgroundImage.Text   = LocalizedMsg.labelBackgroundImage;
			btOpenViewImage.Text        = LocalizedMsg.buttonOpen;

			labelSavestateMaxCount.Text = LocalizedMsg.labelSavestateMaxCount;


			tabPage1.Text               = LocalizedMsg.labelSetupTabPage1;
			tabPage2.Text               = LocalizedMsg.labelSetupTabPage2;
			tabPage3.Text               = LocalizedMsg.labelSetupTabPage3;
			tabPage4.Text               = LocalizedMsg.labelSetupTabPage4;
			tabPage5.Text               = LocalizedMsg.labelSetupTabPage5;
			tabPage6.Text               = LocalizedMsg.labelSetupTabPage6;

			labelMeasureHangsUp.Text    = LocalizedMsg.labelMesureHangup;
			cbMeasureHangsUp.Items[0]   = LocalizedMsg.comboBoxMesureHangup0;
			cbMeasureHangsUp.Items[1]   = LocalizedMsg.comboBoxMesureHangup1;
			cbMeasureHangsUp.Items[2]   = LocalizedMsg.comboBoxMesureHangup2;

			// Also provisional; CommonConfig.isUseKillPCSX2 replaces it further down.
			cbMeasureHangsUp.SelectedIndex = 1;

			labelLanguage.Text = LocalizedMsg.labelLanguage;
			labelDoubleClickAction.Text = LocalizedMsg.labelDoubleClickAction;
			cbDoubleClickAction.Items[0] = LocalizedMsg.buttonNormalStart;
			cbDoubleClickAction.Items[1] = LocalizedMsg.buttonSettingStart;

			labelJoypadUse.Text = LocalizedMsg.labelJoypadUse;
			cbJoypadUse.Items[0] = LocalizedMsg.comboBoxJoypadUse0;
			cbJoypadUse.Items[1] = LocalizedMsg.comboBoxJoypadUse1;
			cbJoypadUse.Items[2] = LocalizedMsg.comboBoxJoypadUse2;
			// Changing the index from its initial -1 raises cbJoypadUse_SelectedIndexChanged,
			// which enables or disables the binding boxes for the chosen mode.
			cbJoypadUse.SelectedIndex = CommonConfig.JoypadUse;
			labelJoypadMoveUp.Text = LocalizedMsg.labelJoypadMoveUp;
			labelJoypadMoveDown.Text = LocalizedMsg.labelJoypadMoveDown;
			labelJoypadMoveLeft.Text = LocalizedMsg.labelJoypadMoveLeft;
			labelJoypadMoveRight.Text = LocalizedMsg.labelJoypadMoveRight;
			labelJoypadMouseLeftButton.Text = LocalizedMsg.labelJoypadMouseLeftButton;
			labelJoypadMouseRightButton.Text = LocalizedMsg.labelJoypadMouseRightButton;
			labelJoypadSpeedUp.Text = LocalizedMsg.labelJoypadSpeedUp;
			labelJoypadSpeedDown.Text = LocalizedMsg.labelJoypadSpeedDown;
			labelJoypadTabKey.Text = LocalizedMsg.labelJoypadTabKey;
			labelJoypadShiftTabKey.Text = LocalizedMsg.labelJoypadShiftTabKey;
			gbSensitivitySetting.Text = LocalizedMsg.labelSensitivitySetting;
			labelJoypadSensitivity.Text = LocalizedMsg.labelJoypadSensitivity;
			labelSpeedUpMultiplier.Text = LocalizedMsg.labelSpeedUpMultiplier;
			labelSpeedDownMultiplier.Text = LocalizedMsg.labelSpeedDownMultiplier;


			tPCSX2Path.Text = CommonConfig.PCSX2Path;

			// Assigning Checked raises CheckedChanged only when the value differs from the
			// designer default. That event runs chkBoxChk through chkBoxes_CheckedChanged and
			// updates the dependent Enabled states.
			chkMemcardSave.Checked = CommonConfig.isSaveMemory;
			chkMemcardCreate.Checked = CommonConfig.isNewSaveMemory;
			chkSavestate.Checked = CommonConfig.isSavestate;
			chkSavestateMove.Checked = CommonConfig.isSavestateMove;
			chkSavestateSort.Checked = CommonConfig.isSavestateSort;
			chkSavestateRename.Checked = CommonConfig.isSavestateRename;
			chkCDVDFastStart.Checked    = CommonConfig.isCDVDFastStart;
			chkAutoShutdown.Checked  = CommonConfig.isAutoShutdown;
			chkScreenShotSave.Checked = CommonConfig.isScreenShotSave;
			chkScreenShotMove.Checked = CommonConfig.isScreenShotMove;
			chkScreenShotResize.Checked = CommonConfig.isScreenShotResize;
			tScreenShotResizeWidth.Text = CommonConfig.ScreenShotResizeWidth.ToString();
			tScreenShotResizeHeight.Text = CommonConfig.ScreenShotResizeHeight.ToString();
			tFontName.Text = CommonConfig.FontName;
			btForegroundColor.BackColor = CommonConfig.Foreground;
			btBackgroundColor.BackColor = CommonConfig.Background;
			tBackgroudImage.Text = CommonConfig.BackgroundImage;
			// Masked to the key code plus the Shift, Ctrl and Alt bits. getKeyString then rebuilds
			// the text and writes the value back into hotKey when it recognises the key.
			hotKey = CommonConfig.KillPCSX2HotKey & 0x7FFFF;
			tHotKey.Text = getKeyString(hotKey);
			btJoypadExitButtons.Text = LocalizedMsg.buttonJoypadExitButtons;
			// Bindings are edited in these copies so that cancelling leaves CommonConfig
			// unchanged.
			tmpJoypadMoveUp = CommonConfig.JoypadMoveUp;
			tmpJoypadMoveDown = CommonConfig.JoypadMoveDown;
			tmpJoypadMoveLeft = CommonConfig.JoypadMoveLeft;
			tmpJoypadMoveRight = CommonConfig.JoypadMoveRight;
			tmpJoypadMouseLeftButton = CommonConfig.JoypadMouseLeftButton;
			tmpJoypadMouseRightButton = CommonConfig.JoypadMouseRightButton;
			tmpJoypadTabKey = CommonConfig.JoypadTabKey;
			tmpJoypadShiftTabKey = CommonConfig.JoypadShiftTabKey;
			tmpJoypadSpeedUp = CommonConfig.JoypadSpeedUp;
			tmpJoypadSpeedDown = CommonConfig.JoypadSpeedDown;
			tmpJoypadExitButtons = CommonConfig.JoypadExitButtons;
			// TrackBar.Value throws ArgumentOutOfRangeException outside Minimum and Maximum. The
			// saved values must therefore lie in 1 to 30, 1 to 91 and 1 to 10; the last slider
			// keeps the default maximum of 10.
			tbJoypadSensitivity.Value = CommonConfig.JoypadSensitivity;
			tbSpeedUpMultiplier.Value = CommonConfig.SpeedUpMultiplier;
			tbSpeedDownMultiplier.Value = CommonConfig.SpeedDownMultiplier;




			// Maps the saved extension to its combo item. Any other text, including an empty one,
			// falls back to ".jpg".
			switch (CommonConfig.ScreenShotExtension) {
				case ".jpg":
					cbScreenShotExtension.SelectedIndex = 0;
					break;
				case ".png":
					cbScreenShotExtension.SelectedIndex = 1;
					break;
				case ".gif":
					cbScreenShotExtension.SelectedIndex = 2;
					break;
				case ".bmp":
					cbScreenShotExtension.SelectedIndex = 3;
					break;
				default:
					cbScreenShotExtension.SelectedIndex = 0;
					break;
			}


			chkBackupInis.Checked = CommonConfig.isBackupInis;
			// Only indexes 0 to 2 exist; any other value makes the assignment throw.
			cbPortableIni.SelectedIndex = CommonConfig.PortableIniNo;

			chkMemorycardFormat.Checked     = CommonConfig.isMemorycardFormat;
			chkMemorycardAutoImport.Checked = CommonConfig.isMemorycardAutoImport;
			chkSavedataOverwriteCheck.Checked = CommonConfig.isSavedataOverwriteCheck;
			chkMemorycardAutoExport.Checked = CommonConfig.isMemorycardAutoExport;
			chkSavedataOutputANK.Checked    = CommonConfig.isSavedataOutputANK;
			chkTranslateWithGoogle.Checked  = CommonConfig.isTranslateWithGoogle;
			chkMemorycardBackup.Checked     = CommonConfig.isMemorycardBackup;
			chkExportOverwriteCheck.Checked = CommonConfig.isExportOverwriteCheck;
			chkImportUseTimestamp.Checked   = CommonConfig.isImportUseTimestamp;
			// Attached only after the saved value is loaded, so loading an unchecked value does
			// not raise the warning that this handler shows.
			chkImportUseTimestamp.CheckedChanged += new System.EventHandler(chkImportUseTimestamp_CheckedChanged);

			// Overrides the provisional index 0 set earlier; the value must be 0 to 4.
			cbIconSize.SelectedIndex = CommonConfig.IconSize;

			chkChangeResolution.Checked = CommonConfig.isChangeResolution;
			chkAutoGetSerial.Checked    = CommonConfig.isAutoGetSerial;
			chkSavestateAutoSlot.Checked = CommonConfig.isSavestateAutoSlot;
			tSavestateMaxCount.Text = CommonConfig.SavestateMaxCount.ToString();

			// The saved value is the combo index itself. Index 2, the hot key option, is the only
			// one that shows tHotKey.
			cbMeasureHangsUp.SelectedIndex = CommonConfig.isUseKillPCSX2;
			if (cbMeasureHangsUp.SelectedIndex == 2) {
				tHotKey.Visible = true;
			}
			else {
				tHotKey.Visible = false;
			}
			// true maps to the first item (normal start) and false to the second; btOK_Click
			// applies the reverse mapping.
			if (CommonConfig.isDoubleClickAction) {
				cbDoubleClickAction.SelectedIndex = 0;
			}
			else {
				cbDoubleClickAction.SelectedIndex = 1;
			}
			// The count comes from LanguagesCode while the names come from LanguagesList, so the
			// name list must be at least as long. LanguageNo must then be a valid index into the
			// combo box.
			for (int i = 0; i < CommonConfig.LanguagesCode.Count; i++) {
				cbLanguage.Items.Add(CommonConfig.LanguagesList[i]);
			}
			cbLanguage.SelectedIndex = CommonConfig.LanguageNo;


			// Search Display List

			for (int n = 0; EnumDisplaySettings(null, n, ref vDevMode); n++) {
				// Walks mode indexes from 0 until EnumDisplaySettings returns false, keeping only
				// modes of 30 Hz or more.
				if (vDevMode.dmDisplayFrequency >= 30) {
					// The key pads each number to a fixed width and separates the fields with the
					// letters a to d. Depth is stored as 1000 minus bits per pixel, so after
					// sorting the deeper modes come first, then modes ordered by width, height and
					// rate. Example: 1920x1080 at 60 Hz and 32 bits gives " 968a1920b1080c 60d32".
					DisplayInfo.Add(string.Format("{0,4}", (1000 - vDevMode.dmBitsPerPel).ToString())
						+ "a" + string.Format("{0,4}", (vDevMode.dmPelsWidth).ToString())
						+ "b" + string.Format("{0,4}", (vDevMode.dmPelsHeight).ToString())
						+ "c" + string.Format("{0,3}", (vDevMode.dmDisplayFrequency).ToString())
						+ "d" + string.Format("{0,2}", (vDevMode.dmBitsPerPel).ToString()));
				}
			}
			// Sorting these strings is what orders the combo box. The parsing below depends on
			// each letter appearing once, which holds because every other character is a digit or
			// a space.
			DisplayInfo.Sort();
			for (int n = 0; n < DisplayInfo.Count; n++) {
				// Each field is cut out between its letter and the next one. For the example key
				// this gives "1920", "1080", " 60" and "32". The padding stays in the text, but
				// int.Parse accepts surrounding spaces.
				aResWidth.Add(DisplayInfo[n].ToString().Substring(DisplayInfo[n].ToString().IndexOf("a") + 1));
				aResWidth[n] = aResWidth[n].ToString().Substring(0, aResWidth[n].ToString().IndexOf("b"));
				aResHeight.Add(DisplayInfo[n].ToString().Substring(DisplayInfo[n].ToString().IndexOf("b") + 1));
				aResHeight[n] = aResHeight[n].ToString().Substring(0, aResHeight[n].ToString().IndexOf("c"));
				aResFrequency.Add(DisplayInfo[n].ToString().Substring(DisplayInfo[n].ToString().IndexOf("c") + 1));
				aResFrequency[n] = aResFrequency[n].ToString().Substring(0, aResFrequency[n].ToString().IndexOf("d"));
				aResBitsPerPel.Add(DisplayInfo[n].ToString().Substring(DisplayInfo[n].ToString().IndexOf("d") + 1));
				// The item text reuses the padded fields, for example "1920 x 1080 x 32  60Hz".
				cbResolution.Items.Add(aResWidth[n].ToString()
					+ " x " + aResHeight[n].ToString()
					+ " x " + aResBitsPerPel[n].ToString()
					+ " " + aResFrequency[n].ToString() + "Hz");
				// Selects the first mode by default, so a non-empty list always has a selection.
				if (n == 0) cbResolution.SelectedIndex = 0;
				// Runs only when resolution change is off, and compares each mode with whatever
				// vDevMode holds after the enumeration loop. ResolutionComboboxSelect then sets
				// the selection again.
				if (vDevMode.dmPelsWidth == int.Parse(aResWidth[n].ToString())
					&& vDevMode.dmPelsHeight == int.Parse(aResHeight[n].ToString())
					&& vDevMode.dmDisplayFrequency == int.Parse(aResFrequency[n].ToString())
					&& vDevMode.dmBitsPerPel == int.Parse(aResBitsPerPel[n].ToString())
					&& CommonConfig.isChangeResolution == false)
					cbResolution.SelectedIndex = n;
			}
			// Makes the final selection, matching either the registry mode or the saved
			// resolution.
			ResolutionComboboxSelect();

			// Fills the binding boxes and slider value labels from the staged values.
			JoypadButtonSet();

			// Applies the saved font name last, after all texts are set.
			ChangeFont();

		}

		/// <summary>
		/// Nothing is written to CommonConfig. Clearing assignKey ends any joypad capture that a
		/// binding box started.
		/// </summary>
		private void btCancel_Click(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			Close();
		}

		/// <summary>
		/// Copies every control back into CommonConfig. Only the numeric text boxes further down
		/// are range-checked.
		/// </summary>
		private void btOK_Click(object sender, System.EventArgs e)
		{
			// パスはそのまま
			CommonConfig.PCSX2Path = tPCSX2Path.Text;

			CommonConfig.isSaveMemory = chkMemcardSave.Checked;
			CommonConfig.isNewSaveMemory = chkMemcardCreate.Checked;
			CommonConfig.isSavestate = chkSavestate.Checked;
			CommonConfig.isCDVDFastStart = chkCDVDFastStart.Checked;
			CommonConfig.isSavestateMove = chkSavestateMove.Checked;
			CommonConfig.isSavestateRename = chkSavestateRename.Checked;
			CommonConfig.isSavestateSort = chkSavestateSort.Checked;

			CommonConfig.isScreenShotSave = chkScreenShotSave.Checked;
			CommonConfig.isScreenShotResize = chkScreenShotResize.Checked;
			CommonConfig.isScreenShotMove = chkScreenShotMove.Checked;

			CommonConfig.isBackupInis = chkBackupInis.Checked;
			// Takes the item text, such as ".png", which the constructor maps back to an index.
			CommonConfig.ScreenShotExtension = cbScreenShotExtension.Text;
			CommonConfig.PortableIniNo = cbPortableIni.SelectedIndex;
			CommonConfig.isMemorycardFormat     = chkMemorycardFormat.Checked;
			CommonConfig.isMemorycardAutoImport = chkMemorycardAutoImport.Checked;
			CommonConfig.isSavedataOverwriteCheck = chkSavedataOverwriteCheck.Checked;
			CommonConfig.isMemorycardAutoExport = chkMemorycardAutoExport.Checked;
			CommonConfig.isSavedataOutputANK    = chkSavedataOutputANK.Checked;
			CommonConfig.isTranslateWithGoogle  = chkTranslateWithGoogle.Checked;
			CommonConfig.isMemorycardBackup     = chkMemorycardBackup.Checked;
			CommonConfig.isExportOverwriteCheck = chkExportOverwriteCheck.Checked;
			CommonConfig.isImportUseTimestamp   = chkImportUseTimestamp.Checked;

			CommonConfig.isChangeResolution     = chkChangeResolution.Checked;
			// SelectedIndex indexes the parallel lists. With no listed modes, all four values are
			// stored as 0.
			if ( cbResolution.Items.Count > 0 ) {
				CommonConfig.ResWidth        = int.Parse(aResWidth[cbResolution.SelectedIndex].ToString());
				CommonConfig.ResHeight       = int.Parse(aResHeight[cbResolution.SelectedIndex].ToString());
				CommonConfig.ResFrequency    = int.Parse(aResFrequency[cbResolution.SelectedIndex].ToString());
				CommonConfig.ResBitsPerPel   = int.Parse(aResBitsPerPel[cbResolution.SelectedIndex].ToString());
			} else {
				CommonConfig.ResWidth      = 0;
				CommonConfig.ResHeight     = 0;
				CommonConfig.ResFrequency  = 0;
				CommonConfig.ResBitsPerPel = 0;

			}
			CommonConfig.isAutoShutdown = chkAutoShutdown.Checked;

			CommonConfig.IconSize       = cbIconSize.SelectedIndex;
			CommonConfig.isAutoGetSerial = chkAutoGetSerial.Checked;

			CommonConfig.FontName          = tFontName.Text;
			CommonConfig.Foreground        = btForegroundColor.BackColor;
			CommonConfig.Background        = btBackgroundColor.BackColor;
			CommonConfig.BackgroundImage   = tBackgroudImage.Text;

			CommonConfig.isSavestateAutoSlot = chkSavestateAutoSlot.Checked;

			// The width must parse and lie in 1 to 6143; otherwise 640 is stored, so "abc", "0"
			// and "7000" all give 640.
			try {
				CommonConfig.ScreenShotResizeWidth = int.Parse(tScreenShotResizeWidth.Text);
				if ( CommonConfig.ScreenShotResizeWidth <= 0 || CommonConfig.ScreenShotResizeWidth >= 6144 ) {
					CommonConfig.ScreenShotResizeWidth = 640;
				}
			}
			catch {
				CommonConfig.ScreenShotResizeWidth = 640;
			}
			// Same rule for the height, with 480 as the fallback.
			try {
				CommonConfig.ScreenShotResizeHeight = int.Parse(tScreenShotResizeHeight.Text);
				if ( CommonConfig.ScreenShotResizeHeight <= 0 || CommonConfig.ScreenShotResizeHeight >= 6144 ) {
					CommonConfig.ScreenShotResizeHeight = 480;
				}
			}
			catch {
				CommonConfig.ScreenShotResizeHeight = 480;
			}
			// A negative or non-numeric count is stored as 0, which the label describes as no
			// limit.
			try {
				CommonConfig.SavestateMaxCount = int.Parse(tSavestateMaxCount.Text);
				if ( CommonConfig.SavestateMaxCount < 0 ) {
					CommonConfig.SavestateMaxCount = 0;
				}
			}
			catch {
				CommonConfig.SavestateMaxCount = 0;
			}

			CommonConfig.isUseKillPCSX2 = cbMeasureHangsUp.SelectedIndex;
			// Keeps only the key code and modifier bits before saving.
			CommonConfig.KillPCSX2HotKey = hotKey & 0x7FFFF;

			CommonConfig.LanguageNo = cbLanguage.SelectedIndex;

			// Index 0 maps to true, the reverse of the constructor's mapping.
			if (cbDoubleClickAction.SelectedIndex == 0) {
				CommonConfig.isDoubleClickAction = true;
			}
			else {
				CommonConfig.isDoubleClickAction = false;
			}
			// Staged bindings and slider values are committed only here.
			CommonConfig.JoypadUse = cbJoypadUse.SelectedIndex;
			CommonConfig.JoypadMoveUp = tmpJoypadMoveUp;
			CommonConfig.JoypadMoveDown = tmpJoypadMoveDown;
			CommonConfig.JoypadMoveLeft = tmpJoypadMoveLeft;
			CommonConfig.JoypadMoveRight = tmpJoypadMoveRight;
			CommonConfig.JoypadMouseLeftButton = tmpJoypadMouseLeftButton;
			CommonConfig.JoypadMouseRightButton = tmpJoypadMouseRightButton;
			CommonConfig.JoypadSpeedUp = tmpJoypadSpeedUp;
			CommonConfig.JoypadSpeedDown = tmpJoypadSpeedDown;
			CommonConfig.JoypadTabKey = tmpJoypadTabKey;
			CommonConfig.JoypadShiftTabKey = tmpJoypadShiftTabKey;
			CommonConfig.JoypadSensitivity = tbJoypadSensitivity.Value;
			CommonConfig.SpeedUpMultiplier = tbSpeedUpMultiplier.Value;
			CommonConfig.SpeedDownMultiplier = tbSpeedDownMultiplier.Value;
			CommonConfig.JoypadExitButtons = tmpJoypadExitButtons;
			// Clears any capture flag that is still set before the form closes.
			CommonConfig.assignKey = 0;
			Close();
		}

		/// <summary>
		/// 使用可能解像度リストのコンボボックスのアイテムを現在の解像度と合わせる
		/// </summary>
		private void ResolutionComboboxSelect()
		{
			// Win32 defines -2 as ENUM_REGISTRY_SETTINGS, so this call reads the mode stored in
			// the registry rather than one entry of the mode list.
			DEVMODE vDevMode = new DEVMODE();
			vDevMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));

			EnumDisplaySettings(null, -2, ref vDevMode);
			// When resolution change is off, the selection follows the registry mode; otherwise it
			// follows the saved Res values. The last matching entry wins, and with no match the
			// earlier selection stays.
			for (int n = 0; n < DisplayInfo.Count; n++) {
				if (CommonConfig.isChangeResolution == false) {
					if(vDevMode.dmPelsWidth == int.Parse(aResWidth[n].ToString())
						&& vDevMode.dmPelsHeight == int.Parse(aResHeight[n].ToString())
						&& vDevMode.dmDisplayFrequency == int.Parse(aResFrequency[n].ToString())
						&& vDevMode.dmBitsPerPel == int.Parse(aResBitsPerPel[n].ToString()))
						cbResolution.SelectedIndex = n;
				}
				else {
					if(CommonConfig.ResWidth == int.Parse(aResWidth[n].ToString())
						&& CommonConfig.ResHeight == int.Parse(aResHeight[n].ToString())
						&& CommonConfig.ResFrequency == int.Parse(aResFrequency[n].ToString())
						&& CommonConfig.ResBitsPerPel == int.Parse(aResBitsPerPel[n].ToString()))
						cbResolution.SelectedIndex = n;
				}
			}
		}

		private void btOpen_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();
			// An empty path is replaced by "pcsx2.exe" before the dialog opens, which gives the
			// dialog a file name and an empty initial directory.
			if ( tPCSX2Path.Text == null ) {
				tPCSX2Path.Text = "pcsx2.exe";
			} else if ( tPCSX2Path.Text.Length == 0 ) {
				tPCSX2Path.Text = "pcsx2.exe";
			}
			// Splits the path so the dialog opens in the current folder with the file name already
			// filled in.
			ofd.FileName = Path.GetFileName(tPCSX2Path.Text);
			ofd.InitialDirectory = Path.GetDirectoryName(tPCSX2Path.Text);
			ofd.Filter = LocalizedMsg.fileSelectFilter;
			ofd.FilterIndex = 1;
			ofd.Title = LocalizedMsg.msgSelectPCSX2EXE;
			ofd.RestoreDirectory = true;
			// Only an existing file can be confirmed. Cancelling leaves the text as it was,
			// including any default just written.
			ofd.CheckFileExists = true;
			ofd.CheckPathExists = true;
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				tPCSX2Path.Text = ofd.FileName;
			}
		}

		/// <summary>
		/// Shared by most check boxes, so any change recomputes all dependencies at once.
		/// </summary>
		private void chkBoxes_CheckedChanged(object sender, System.EventArgs e)
		{
			chkBoxChk();
		}

		/// <summary>
		/// Enables each option only while the options it depends on are checked. It changes Enabled
		/// only, so a disabled box keeps its Checked value and btOK_Click still saves it.
		/// </summary>
		private void chkBoxChk()
		{
			// Automatic shutdown is offered only together with CDVDfast start.
			if (!chkCDVDFastStart.Checked) chkAutoShutdown.Enabled = false;
			else                                chkAutoShutdown.Enabled = true;
			
			// Every memory card option depends on saving memory cards.
			if ( ! chkMemcardSave.Checked ) {
				chkMemcardCreate.Enabled = false;
				chkMemorycardFormat.Enabled = false;
				chkMemorycardAutoImport.Enabled = false;
				chkSavedataOverwriteCheck.Enabled = false;
				chkMemorycardAutoExport.Enabled = false;
				chkSavedataOutputANK.Enabled = false;
				chkTranslateWithGoogle.Enabled = false;
				chkMemorycardBackup.Enabled = false;
				chkExportOverwriteCheck.Enabled = false;
				chkImportUseTimestamp.Enabled = false;
			}
			else {
				chkMemcardCreate.Enabled = true;
				// Formatting applies only when a card is created.
				if ( ! chkMemcardCreate.Checked ) {
					chkMemorycardFormat.Enabled = false;
				}
				else {
					chkMemorycardFormat.Enabled = true;
				}
				chkMemorycardAutoImport.Enabled = true;
				// The overwrite prompt and the timestamp rule apply only to automatic import.
				if ( ! chkMemorycardAutoImport.Checked ) {
					chkSavedataOverwriteCheck.Enabled = false;
					chkImportUseTimestamp.Enabled = false;
				}
				else {
					chkSavedataOverwriteCheck.Enabled = true;
					chkImportUseTimestamp.Enabled = true;
				}
				chkMemorycardAutoExport.Enabled = true;

				chkSavedataOutputANK.Enabled = true;
				// Google translation applies only to English file names.
				if ( chkSavedataOutputANK.Checked ) {
					chkTranslateWithGoogle.Enabled = true;
				} else {
					chkTranslateWithGoogle.Enabled = false;
				}

				chkMemorycardBackup.Enabled = true;
				chkExportOverwriteCheck.Enabled = true;
			}

			// Savestate options depend on keeping savestates. The maximum count also needs
			// renaming, and the automatic slot also needs sorting.
			if ( ! chkSavestate.Checked ) {
				chkSavestateMove.Enabled = false;
				chkSavestateRename.Enabled = false;
				tSavestateMaxCount.Enabled = false;
				chkSavestateSort.Enabled = false;
				chkSavestateAutoSlot.Enabled = false;
			}
			else {
				chkSavestateMove.Enabled = true;
				chkSavestateRename.Enabled = true;
				if ( chkSavestateRename.Checked ) {
					tSavestateMaxCount.Enabled = true;
				} else {
					tSavestateMaxCount.Enabled = false;
				}
				chkSavestateSort.Enabled = true;
				if ( chkSavestateSort.Checked ) {
					chkSavestateAutoSlot.Enabled = true;
				} else {
					chkSavestateAutoSlot.Enabled = false;
				}
			}
			// Screenshot options depend on saving screenshots, and the size boxes also need
			// resizing to be checked.
			if ( ! chkScreenShotSave.Checked ) {
				chkScreenShotMove.Enabled = false;
				chkScreenShotResize.Enabled = false;
				tScreenShotResizeWidth.Enabled = false;
				tScreenShotResizeHeight.Enabled = false;
				cbScreenShotExtension.Enabled = false;
			}	
			else {
				cbScreenShotExtension.Enabled = true;
				chkScreenShotMove.Enabled = true;
				chkScreenShotResize.Enabled = true;
				if ( ! chkScreenShotResize.Checked ) {
					tScreenShotResizeWidth.Enabled = false;
					tScreenShotResizeHeight.Enabled = false;
				}
				else {
					tScreenShotResizeWidth.Enabled = true;
					tScreenShotResizeHeight.Enabled = true;
				}
			}

			// The mode list can be used only while resolution change is checked.
			if ( chkChangeResolution.Checked ) {
				cbResolution.Enabled = true;
			} else {
				cbResolution.Enabled = false;
			}
		}

		/// <summary>
		/// This box is not wired to chkBoxes_CheckedChanged, so this handler runs chkBoxChk itself.
		/// The warning appears every time the box is unchecked.
		/// </summary>
		private void chkImportUseTimestamp_CheckedChanged(object sender, System.EventArgs e)
		{
			chkBoxChk();
			if ( ! chkImportUseTimestamp.Checked ) {
				MessageBox.Show(LocalizedMsg.msgUseCreateTimestampNotRecomended,
					"warning",
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
			}
		}

		private void btSelectFont_Click(object sender, System.EventArgs e)
		{
			// Starts from the preview box's current font. A minimum and maximum size of 9 keep the
			// choice at 9 points.
			FontDialog fd = new FontDialog();
			fd.Font = tFontName.Font;
			fd.Color = tFontName.ForeColor;
			fd.FontMustExist = true;
			fd.ShowColor =false;
			fd.ShowEffects = false;
			fd.ShowApply = false;
			fd.ScriptsOnly = true;
			fd.FixedPitchOnly = false;
			fd.MaxSize = 9;
			fd.MinSize = 9;
			if ( fd.ShowDialog() == DialogResult.OK) {
				// The chosen font shows in tFontName as a preview, but only its name is stored,
				// through the box text.
				tFontName.Font = fd.Font;
				tFontName.ForeColor = fd.Color;
				tFontName.Text = fd.Font.Name;
			}
			// Disposed whether or not the user confirmed.
			fd.Dispose();
		}

		/// <summary>
		/// Sets only the form's direct children. The controls inside tabControl1 take its font
		/// unless their own font has been set.
		/// </summary>
		private void ChangeFont()
		{
			for (int i = 0; i < this.Controls.Count ; i++) {
				try
				{
					// Keeps each control's size and style and changes only the family. An
					// exception leaves that control's font as it was.
					this.Controls[i].Font = new System.Drawing.Font(
						CommonConfig.FontName,
						this.Controls[i].Font.Size,
						this.Controls[i].Font.Style
						);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The button's BackColor doubles as the stored colour: the constructor loads it there and
		/// btOK_Click saves it from there.
		/// </summary>
		private void btForegroundColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			cd.Color = btForegroundColor.BackColor;
			cd.FullOpen = true;
			cd.AnyColor = true;
			if ( cd.ShowDialog() == DialogResult.OK ) {
				btForegroundColor.BackColor = cd.Color;
			}
			cd.Dispose();
		}

		/// <summary>
		/// Same pattern for the background colour.
		/// </summary>
		private void btBackgroundColor_Click(object sender, System.EventArgs e)
		{
			ColorDialog cd = new ColorDialog();
			cd.Color = btBackgroundColor.BackColor;
			cd.FullOpen = true;
			cd.AnyColor = true;
			if ( cd.ShowDialog() == DialogResult.OK ) {
				btBackgroundColor.BackColor = cd.Color;
			}
			cd.Dispose();
		}

		private void btOpenViewImage_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog ofd = new OpenFileDialog();

			// Opens in the current image's folder only when a path is set.
			if ( tBackgroudImage.Text != "" ) {
				ofd.FileName = Path.GetFileName(tBackgroudImage.Text);
				ofd.InitialDirectory = Path.GetDirectoryName(tBackgroudImage.Text);
			}

			ofd.Filter = LocalizedMsg.imageSelectFilter;
			ofd.FilterIndex = 1;
			ofd.Title = LocalizedMsg.msgSelectImage;
			ofd.RestoreDirectory = true;
			ofd.CheckFileExists = true;
			ofd.CheckPathExists = true;
			if (ofd.ShowDialog() == DialogResult.OK) {
				tBackgroudImage.Text = ofd.FileName;
			}
		}

		/// <summary>
		/// Builds text such as "Shift + Ctrl + K". As a side effect, it stores keyData in hotKey
		/// when the data names a listed key together with a modifier.
		/// </summary>
		private string getKeyString(int keyData)
		{
			string ret = "";
			// Drops the bits above Alt, leaving only the key code and the Shift, Ctrl and Alt
			// flags.
			keyData = keyData & 0x7FFFF;

			// The key codes accepted for the hot key. Any other code, such as a modifier key on
			// its own, adds no key name.
			Keys[] keys = {
				Keys.A,
				Keys.Add,
				Keys.B,
				Keys.Back,
				Keys.C,
				Keys.Cancel,
				Keys.Clear,
				Keys.D,
				Keys.D0,
				Keys.D1,
				Keys.D2,
				Keys.D3,
				Keys.D4,
				Keys.D5,
				Keys.D6,
				Keys.D7,
				Keys.D8,
				Keys.D9,
				Keys.Delete,
				Keys.Divide,
				Keys.Down,
				Keys.E,
				Keys.End,
				Keys.Return,
				Keys.Escape,
				Keys.F,
				Keys.F1,
				Keys.F10,
				Keys.F11,
				Keys.F12,
				Keys.F13,
				Keys.F14,
				Keys.F15,
				Keys.F16,
				Keys.F17,
				Keys.F18,
				Keys.F19,
				Keys.F2,
				Keys.F20,
				Keys.F21,
				Keys.F22,
				Keys.F23,
				Keys.F24,
				Keys.F3,
				Keys.F4,
				Keys.F5,
				Keys.F6,
				Keys.F7,
				Keys.F8,
				Keys.F9,
				Keys.G,
				Keys.H,
				Keys.Help,
				Keys.Home,
				Keys.I,
				Keys.Insert,
				Keys.J,
				Keys.K,
				Keys.L,
				Keys.Left,
				Keys.M,
				Keys.Multiply,
				Keys.N,
				Keys.Next,
				Keys.NumPad0,
				Keys.NumPad1,
				Keys.NumPad2,
				Keys.NumPad3,
				Keys.NumPad4,
				Keys.NumPad5,
				Keys.NumPad6,
				Keys.NumPad7,
				Keys.NumPad8,
				Keys.NumPad9,
				Keys.O,
				Keys.Oem1,
				Keys.Oem102,
				Keys.Oem2,
				Keys.Oem3,
				Keys.Oem4,
				Keys.Oem5,
				Keys.Oem6,
				Keys.Oem7,
				Keys.Oem8,
				Keys.OemBackslash,
				Keys.OemClear,
				Keys.OemCloseBrackets,
				Keys.Oemcomma,
				Keys.OemMinus,
				Keys.OemOpenBrackets,
				Keys.OemPeriod,
				Keys.OemPipe,
				Keys.Oemplus,
				Keys.OemQuestion,
				Keys.OemQuotes,
				Keys.OemSemicolon,
				Keys.Oemtilde,
				Keys.P,
				Keys.PageDown,
				Keys.PageUp,
				Keys.Pause,
				Keys.Print,
				Keys.PrintScreen,
				Keys.Q,
				Keys.R,
				Keys.Return,
				Keys.Right,
				Keys.S,
				Keys.Scroll,
				Keys.Select,
				Keys.Separator,
				Keys.Space,
				Keys.Subtract,
				Keys.T,
				Keys.Tab,
				Keys.U,
				Keys.Up,
				Keys.V,
				Keys.W,
				Keys.X,
				Keys.Y,
				Keys.Z,
			};

			// Modifiers are always written in the order Shift, Ctrl, Alt, whatever order they were
			// pressed in.
			if ((keyData & 0x10000) == 0x10000) {
				if (ret.Length > 0) ret += " + ";
				ret += "Shift";
			}
			if ((keyData & 0x20000) == 0x20000) {
				if (ret.Length > 0) ret += " + ";
				ret += "Ctrl";
			}
			if ((keyData & 0x40000) == 0x40000) {
				if (ret.Length > 0) ret += " + ";
				ret += "Alt";
			}
			// A key without any modifier gives an empty string and leaves hotKey unchanged.
			// Example: Ctrl+Shift+K gives 0x3004B, whose low word 0x4B is Keys.K, so the text is
			// "Shift + Ctrl + K" and hotKey becomes 0x3004B. Pressing only Ctrl gives "Ctrl" with
			// no key name, and hotKey keeps its old value.
			if (ret.Length > 0) {
				for (int i = 0; i < keys.Length; i++) {
					if ((keyData & 0x0ffff) == (int)(keys[i])) {
						ret += " + " + ((Keys)(keyData & 0x0ffff)).ToString();
						hotKey = keyData;
						break;
					}
				}
			}
			return ret;
		}

		private void tHotKey_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The box is read-only, so typing does not edit it; each key press rewrites it from
			// the key data.
			tHotKey.Text = getKeyString((int)e.KeyData);
			tHotKey.Refresh();
		}

		/// <summary>
		/// Also wired to cbDoubleClickAction, but it reads only cbMeasureHangsUp, so a change in
		/// that other combo has no effect here.
		/// </summary>
		private void cbMeasureHangsUp_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbMeasureHangsUp.SelectedIndex == 2) {
				tHotKey.Visible = true;
			}
			else {
				tHotKey.Visible = false;
			}

		}

		/// <summary>
		/// Each slider's Scroll handler refreshes the value labels through JoypadButtonSet.
		/// </summary>
		private void tbJoypadSensitivity_Scroll(object sender, System.EventArgs e)
		{
			JoypadButtonSet();
		}

		private void tbSpeedUpMultiplier_Scroll(object sender, System.EventArgs e)
		{
			JoypadButtonSet();
		}

		private void tbSpeedDownMultiplier_Scroll(object sender, System.EventArgs e)
		{
			JoypadButtonSet();
		}

		/// <summary>
		/// Renders every staged binding and slider value. It is called after any change, because
		/// the binding boxes are read-only and show only this text.
		/// </summary>
		private void JoypadButtonSet()
		{
			if (tmpJoypadMoveUp == -1) {
				tJoypadMoveUp.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadMoveUp.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadMoveUp.ToString();
			}
			if (tmpJoypadMoveDown == -1) {
				tJoypadMoveDown.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadMoveDown.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadMoveDown.ToString();
			}
			if (tmpJoypadMoveRight == -1) {
				tJoypadMoveRight.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadMoveRight.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadMoveRight.ToString();
			}
			if (tmpJoypadMoveLeft == -1) {
				tJoypadMoveLeft.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadMoveLeft.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadMoveLeft.ToString();
			}
			if (tmpJoypadMouseLeftButton == -1) {
				tJoypadMouseLeftButton.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadMouseLeftButton.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadMouseLeftButton.ToString();
			}
			if (tmpJoypadMouseRightButton == -1) {
				tJoypadMouseRightButton.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadMouseRightButton.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadMouseRightButton.ToString();
			}
			if (tmpJoypadSpeedUp == -1) {
				tJoypadSpeedUp.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadSpeedUp.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadSpeedUp.ToString();
			}
			if (tmpJoypadSpeedDown == -1) {
				tJoypadSpeedDown.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadSpeedDown.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadSpeedDown.ToString();
			}
			if (tmpJoypadTabKey == -1) {
				tJoypadTabKey.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadTabKey.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadTabKey.ToString();
			}
			if (tmpJoypadShiftTabKey == -1) {
				tJoypadShiftTabKey.Text = LocalizedMsg.msgJoypadButtonNone;
			} else {
				tJoypadShiftTabKey.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadShiftTabKey.ToString();
			}
			labelJoypadSensitivityValue.Text = tbJoypadSensitivity.Value.ToString();
			// The speed-up value v shows as 1 + (v - 1) / 10, so 1 gives x1, the default 9 gives
			// x1.8 and 91 gives x10. The speed-down value shows as v / 10, so 1 gives x0.1, 4
			// gives x0.4 and 10 gives x1.
			labelSpeedUpMultiplierValue.Text = "x " + (((double)(tbSpeedUpMultiplier.Value - 1) / 10) + 1).ToString();
			labelSpeedDownMultiplierValue.Text = "x " + ((double)(tbSpeedDownMultiplier.Value) / 10).ToString();
			// The exit combination uses the text "None" rather than -1 as its empty marker.
			if (tmpJoypadExitButtons == "None") {
				tJoypadExitButtons.Text = LocalizedMsg.msgJoypadButtonNone;
			}
			else {
				tJoypadExitButtons.Text = LocalizedMsg.msgJoypadButton + " " + tmpJoypadExitButtons;
			}
		}

		/// <summary>
		/// Shared Enter handler. It sets assignKey to 1 and lastReleasebutton to -1, so any other
		/// value lastReleasebutton holds when focus leaves becomes the binding. Stopping timer1
		/// keeps a running countdown from clearing assignKey during the capture.
		/// </summary>
		private void tJoypadTextBox_Enter(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 1;
			CommonConfig.lastReleasebutton = -1;
			timer1.Enabled = false;
		}

		/// <summary>
		/// Each Leave handler ends the capture. If lastReleasebutton moved off -1 while the box had
		/// focus, that number becomes the staged binding; otherwise the old binding stays.
		/// </summary>
		private void tJoypadMoveUp_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadMoveUp = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		/// <summary>
		/// Same rule as the other Leave handlers, applied to the down binding.
		/// </summary>
		private void tJoypadMoveDown_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadMoveDown = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		private void tJoypadMoveRight_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadMoveRight = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		private void tJoypadMoveLeft_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadMoveLeft = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		private void tJoypadMouseLeftButton_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadMouseLeftButton = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		private void tJoypadMouseRightButton_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadMouseRightButton = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		private void tJoypadSpeedUp_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadSpeedUp = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		private void tJoypadSpeedDown_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadSpeedDown = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		private void tJoypadTabKey_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadTabKey = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		private void tJoypadShiftTabKey_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadShiftTabKey = CommonConfig.lastReleasebutton;
				JoypadButtonSet();
			}
		}

		/// <summary>
		/// Stores a single button as the exit combination, replacing any list the capture dialog
		/// produced.
		/// </summary>
		private void tJoypadExitButtons_Leave(object sender, System.EventArgs e)
		{
			CommonConfig.assignKey = 0;
			if (CommonConfig.lastReleasebutton != -1) {
				tmpJoypadExitButtons = CommonConfig.lastReleasebutton.ToString();
				JoypadButtonSet();
			}
		}

		/// <summary>
		/// Escape clears the binding to -1 and moves focus on. The Leave handler then runs and
		/// keeps the cleared value only if lastReleasebutton is still -1.
		/// </summary>
		private void tJoypadMoveUp_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadMoveUp = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadMoveUp, true, true, true, true);
			}
		}

		private void tJoypadMoveDown_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadMoveDown = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadMoveDown, true, true, true, true);
			}
		}

		private void tJoypadMoveRight_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadMoveRight = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadMoveRight, true, true, true, true);
			}
		}

		private void tJoypadMoveLeft_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadMoveLeft = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadMoveLeft, true, true, true, true);
			}
		}

		private void tJoypadMouseLeftButton_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadMouseLeftButton = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadMouseLeftButton, true, true, true, true);
			}
		}

		private void tJoypadMouseRightButton_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadMouseRightButton = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadMouseRightButton, true, true, true, true);
			}
		}

		private void tJoypadSpeedUp_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadSpeedUp = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadSpeedUp, true, true, true, true);
			}
		}

		private void tJoypadSpeedDown_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadSpeedDown = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadSpeedDown, true, true, true, true);
			}
		}

		private void tJoypadTabKey_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadTabKey = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadTabKey, true, true, true, true);
			}
		}

		private void tJoypadShiftTabKey_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadShiftTabKey = -1;
				JoypadButtonSet();
				this.SelectNextControl(tJoypadShiftTabKey, true, true, true, true);
			}
		}

		/// <summary>
		/// Escape here sets the "None" marker rather than -1.
		/// </summary>
		private void tJoypadExitButtons_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Escape) {
				tmpJoypadExitButtons = "None";
				JoypadButtonSet();
				this.SelectNextControl(tJoypadExitButtons, true, true, true, true);
			}
		}

		/// <summary>
		/// Index 0 disables every binding box and slider. Index 1 enables the mouse clicks, the
		/// speed buttons and the sliders; index 2 enables the tab keys instead of the speed buttons
		/// and sliders. In both 1 and 2, the direction boxes are disabled when
		/// CommonConfig.controllerType is 1. The exit-combination controls are left as they are.
		/// </summary>
		private void cbJoypadUse_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbJoypadUse.SelectedIndex == 0) {
				tJoypadMoveUp.Enabled = false;
				tJoypadMoveDown.Enabled = false;
				tJoypadMoveLeft.Enabled = false;
				tJoypadMoveRight.Enabled = false;
				tJoypadMouseLeftButton.Enabled = false;
				tJoypadMouseRightButton.Enabled = false;
				tJoypadSpeedUp.Enabled = false;
				tJoypadSpeedDown.Enabled = false;
				tJoypadTabKey.Enabled = false;
				tJoypadShiftTabKey.Enabled = false;
				tbJoypadSensitivity.Enabled = false;
				tbSpeedUpMultiplier.Enabled = false;
				tbSpeedDownMultiplier.Enabled = false;
			}
			else if (cbJoypadUse.SelectedIndex == 1) {
				if (CommonConfig.controllerType == 1) {
					tJoypadMoveUp.Enabled = false;
					tJoypadMoveDown.Enabled = false;
					tJoypadMoveLeft.Enabled = false;
					tJoypadMoveRight.Enabled = false;
				}
				else {
					tJoypadMoveUp.Enabled = true;
					tJoypadMoveDown.Enabled = true;
					tJoypadMoveLeft.Enabled = true;
					tJoypadMoveRight.Enabled = true;
				}
				tJoypadMouseLeftButton.Enabled = true;
				tJoypadMouseRightButton.Enabled = true;
				tJoypadSpeedUp.Enabled = true;
				tJoypadSpeedDown.Enabled = true;
				tJoypadTabKey.Enabled = false;
				tJoypadShiftTabKey.Enabled = false;
				tbJoypadSensitivity.Enabled = true;
				tbSpeedUpMultiplier.Enabled = true;
				tbSpeedDownMultiplier.Enabled = true;
			}
			else if (cbJoypadUse.SelectedIndex == 2) {
				if (CommonConfig.controllerType == 1) {
					tJoypadMoveUp.Enabled = false;
					tJoypadMoveDown.Enabled = false;
					tJoypadMoveLeft.Enabled = false;
					tJoypadMoveRight.Enabled = false;
				}
				else {
					tJoypadMoveUp.Enabled = true;
					tJoypadMoveDown.Enabled = true;
					tJoypadMoveLeft.Enabled = true;
					tJoypadMoveRight.Enabled = true;
				}
				tJoypadMouseLeftButton.Enabled = true;
				tJoypadMouseRightButton.Enabled = true;
				tJoypadSpeedUp.Enabled = false;
				tJoypadSpeedDown.Enabled = false;
				tJoypadTabKey.Enabled = true;
				tJoypadShiftTabKey.Enabled = true;
				tbJoypadSensitivity.Enabled = false;
				tbSpeedUpMultiplier.Enabled = false;
				tbSpeedDownMultiplier.Enabled = false;
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			// With the 1000 ms interval this counts down about 10 seconds. At 0, timer1_Tick
			// closes form5, which ends ShowDialog. The timer keeps running to -11, about 11 more
			// seconds, before it clears assignKey and stops.
			timerCnt = 10;
			// form5 is disposed at the end of the using block. Later ticks reach only the branch
			// that does not touch form5.
			using (form5 = new Form5()) {
				// Set before the dialog opens and still set after it closes; timer1_Tick clears
				// it.
				CommonConfig.assignKey = 1;
				form5.Text = LocalizedMsg.msgPushJoypadButtons;
				form5.labelINI2 = LocalizedMsg.msgPushJoypadButtons + LocalizedMsg.msgPushJoypadButtonsRecommend + ":" + timerCnt.ToString();
				timer1.Enabled = true;
				form5.ShowDialog();
				// After the dialog closes, scans button indexes 0 to 127 and joins the pressed
				// ones. Buttons 2 and 7 give "2,7", one button gives "2", and none leaves "None".
				// j counts entries, so the first one replaces "None" instead of being appended to
				// it.
				int j = 0;
				tmpJoypadExitButtons = "None";
				for (int i = 0; i < 128; i++) {
					if (CommonConfig.buttons[i]) {
						if (j != 0) {
							tmpJoypadExitButtons = tmpJoypadExitButtons + ","+i.ToString();
						} else {
							tmpJoypadExitButtons = i.ToString();
						}
						j++;
					}
				}
				JoypadButtonSet();
			}
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			timerCnt--;
			// Ticks one to nine show 9 down to 1 in the dialog label.
			if (timerCnt > 0) {
				form5.labelINI2 =LocalizedMsg.msgPushJoypadButtons + LocalizedMsg.msgPushJoypadButtonsRecommend + ":" + timerCnt.ToString();
			} else if (timerCnt == 0) {
				// Closing ends form5's ShowDialog (and gives this dialog back its input under Mono
				// too), so button1_Click goes on to read the pressed buttons; its using disposes it.
				form5.Close();
			} else if (timerCnt < -10) {
				CommonConfig.assignKey = 0;
				timer1.Enabled = false;
			}
		}

		/// <summary>
		/// Static, so the countdown state is shared by the class; button1_Click resets it to 10
		/// each time.
		/// </summary>
		private static int timerCnt = 0;

	}
}
