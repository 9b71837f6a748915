/*
 * Provides a modal profile editor for one game entry: the caller fills it through properties,
 * shows it, and after it closes reads the properties back if OK is true. The constructor asks
 * EnumDisplaySettings for each display mode, packs each mode into a sortable key string, sorts the
 * keys and splits them into parallel width, height, frequency and bit-depth lists that back the
 * resolution combo box. Property setters push values into the controls, while the getters return
 * fields that only btOK_Click refreshes from the controls, so cancelling keeps the values that
 * were set. The resolution setters and ChangeResolution share ResolutionComboboxSelect to keep the
 * combo box selection in step.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;


namespace PS2Lunch
{
	public class Form3 : System.Windows.Forms.Form
	{

		/// <summary>
		/// Managed mirror of the ANSI DEVMODE layout passed to EnumDisplaySettings; the private
		/// printer fields are never read but hold their slots so the display fields after them land
		/// at the right offsets.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
		private struct DEVMODE
		{
			[MarshalAs( UnmanagedType.ByValTStr, SizeConst=32)]
			public string dmDeviceName;
			public short dmSpecVersion;
			public short dmDriverVersion;
			public short dmSize;
			public short dmDriverExtra;
			public Int32 dmFields;
			private Int16 dmOrientation;
			private Int16 dmPaperSize;
			private Int16 dmPaperLength;
			private Int16 dmPaperWidth;
			private Int16 dmScale;
			private Int16 dmCopies;
			private Int16 dmDefaultSource;
			private Int16 dmPrintQuality;
			private Int16 dmColor;
			private Int16 dmDuplex;
			private Int16 dmYResolution;
			private Int16 dmTTOption;
			private Int16 dmCollate;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
			public string dmFormName;
			public Int16 dmLogPixels;
			public Int32 dmBitsPerPel;
			public Int32 dmPelsWidth;
			public Int32 dmPelsHeight;
			public Int32 dmDisplayFlags;
			public Int32 dmDisplayFrequency;
			public Int32 dmDisplayOrientation;
		}

		/// <summary>
		/// Fills lpDevMode with mode iModeNum of the named display, where null means the current
		/// one, and returns false once iModeNum runs past the last mode, which ends the listing
		/// loop.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern bool EnumDisplaySettings(string lpszDeviceName, int iModeNum,ref DEVMODE lpDevMode );

		/// <summary>
		/// The ret fields hold what the caller sees; setters write them and btOK_Click overwrites
		/// them from the controls.
		/// </summary>
		private string retTitle = "";
		private string retPCSX2Path = "";
		private string retMemo1 = "";
		private string retMemo2 = "";
		private string retMemo3 = "";
		private string retSerial = "";
		private string retGenre = "";
		private string retMemcardGroup = "";
		private int retMemorycardAutoExport = 0;
		/// <summary>
		/// Sort keys built in the constructor, one per listed mode; index i here, in the four lists
		/// below and in cbResolution.Items all refer to the same mode.
		/// </summary>
		private System.Collections.ArrayList DisplayInfo = new System.Collections.ArrayList();
		private System.Collections.ArrayList aResWidth = new System.Collections.ArrayList();
		private System.Collections.ArrayList aResHeight = new System.Collections.ArrayList();
		private System.Collections.ArrayList aResFrequency = new System.Collections.ArrayList();
		private System.Collections.ArrayList aResBitsPerPel = new System.Collections.ArrayList();
		/// <summary>
		/// Becomes true only when btOK_Click accepts the input, so the caller should read the other
		/// properties only then.
		/// </summary>
		private bool retOK = false;
		private int retSearchComboBoxNo = 0;
		private bool retChangeResolution = false;
		private int retResWidth = 0;
		private int retResHeight = 0;
		private int retResFrequency = 0;
		private int retResBitsPerPel = 0;

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.TextBox tTitle;
		private System.Windows.Forms.TextBox tPCSX2Path;
		private System.Windows.Forms.Label labelTitle;
		private System.Windows.Forms.Label labelPCSX2Path;
		private System.Windows.Forms.Button btOpen;
		private System.Windows.Forms.TextBox tMemo1;
		private System.Windows.Forms.TextBox tMemo2;
		private System.Windows.Forms.TextBox tMemo3;
		private System.Windows.Forms.Label labelMemo1;
		private System.Windows.Forms.Label labelMemo2;
		private System.Windows.Forms.Label labelMemo3;
		private System.Windows.Forms.Button btCancel;
		private System.Windows.Forms.Button btOK;
		private System.Windows.Forms.TextBox tSerial;
		private System.Windows.Forms.Label labelSerial;
		private System.Windows.Forms.TextBox tGenre;
		private System.Windows.Forms.Label labelGenre;
		private System.Windows.Forms.Button btSearch;
		private System.Windows.Forms.ComboBox cbMemcardGroup;
		private System.Windows.Forms.Label labelMemcardGroup;
		private System.Windows.Forms.ComboBox cbMemorycardAutoExport;
		private System.Windows.Forms.Label labelMemorycardAutoExport;
		private System.Windows.Forms.CheckBox chkChangeResolution;
		private System.Windows.Forms.ComboBox cbResolution;

		/// <summary>
		/// Form3 の新しいインスタンスを初期化します。
		/// </summary>
		public Form3()
		{
			// The API requires dmSize to be set before the first call; the same struct is reused
			// for every mode.
			DEVMODE vDevMode = new DEVMODE();
			vDevMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));

			InitializeComponent();

			this.BackColor = SystemColors.InactiveCaptionText;

			// Each pass moves every channel a quarter of the remaining way to 255 with integer
			// division, until all three reach CommonConfig.Light; for example a channel at 0 goes
			// 63, 111, 147, 174.
			while (this.BackColor.B < CommonConfig.Light || this.BackColor.R < CommonConfig.Light || this.BackColor.G < CommonConfig.Light) {
				this.BackColor = Color.FromArgb(((255 - this.BackColor.R) / 4) + this.BackColor.R, ((255 - this.BackColor.G) / 4) + this.BackColor.G, ((255 - this.BackColor.B) / 4) + this.BackColor.B);
			}

			this.labelTitle.Text = LocalizedMsg.columnTitle;
			this.labelPCSX2Path.Text = LocalizedMsg.lablePCSX2Path + LocalizedMsg.msgSpaceDefault;
			this.labelMemo1.Text = LocalizedMsg.columnMemo1;
			this.labelMemo2.Text = LocalizedMsg.columnMemo2;
			this.labelMemo3.Text = LocalizedMsg.columnMemo3;
			this.labelGenre.Text = LocalizedMsg.columnGenre;
			this.labelSerial.Text = LocalizedMsg.columnSerial;
			this.labelMemcardGroup.Text = LocalizedMsg.columnMemcardGroup;
			this.btSearch.Text = LocalizedMsg.buttonSearch;
			this.btOpen.Text = LocalizedMsg.buttonOpen;
			this.btOK.Text = LocalizedMsg.buttonOK;
			this.btCancel.Text = LocalizedMsg.buttonCancel;
			this.labelMemorycardAutoExport.Text = LocalizedMsg.labelExport;
			// The three designer items are overwritten by index, so a selected index of 0, 1 or 2
			// keeps its meaning for MemorycardAutoExport.
			this.cbMemorycardAutoExport.Items[0] = LocalizedMsg.comboBoxExport0;
			this.cbMemorycardAutoExport.Items[1] = LocalizedMsg.comboBoxExport1;
			this.cbMemorycardAutoExport.Items[2] = LocalizedMsg.comboBoxExport2;
			this.chkChangeResolution.Text = LocalizedMsg.chkboxChangeResolution;

			// 解像度一覧リスト作成
			for (int i = 0; EnumDisplaySettings(null, i, ref vDevMode); i++)
			{
                // Modes reporting under 30 Hz are not offered.
                if (vDevMode.dmDisplayFrequency >= 30) {
					// Key layout: 1000 minus the bit depth, then width, height and frequency, each
					// right-aligned with spaces and separated by the letters a to d, then the bit
					// depth. Deeper colour gives a smaller first field, so sorting puts 32-bit
					// modes before 16-bit ones; 1920x1080 at 60 Hz and 32 bits becomes "
					// 968a1920b1080c 60d32".
					DisplayInfo.Add(String.Format("{0,4}",1000 - vDevMode.dmBitsPerPel) + "a" + String.Format("{0,4}",vDevMode.dmPelsWidth) + "b" + String.Format("{0,4}",vDevMode.dmPelsHeight) + "c" + String.Format("{0,3}",vDevMode.dmDisplayFrequency) + "d" + String.Format("{0,2}",vDevMode.dmBitsPerPel));
				}
			}
			// The preselection below compares with the mode stored in the registry, not the last
			// one listed.
			EnumDisplaySettings(null, -2, ref vDevMode);

			// Sort 出力 
			DisplayInfo.Sort();

			// Splits each sorted key back into its parts at the separator letters, which cannot
			// occur in the digit-and-space fields; int.Parse later accepts the leading spaces, so
			// " 60" reads as 60.
			for (int i = 0; i < DisplayInfo.Count; i++)
			{
				aResWidth.Add(DisplayInfo[i].ToString().Substring(DisplayInfo[i].ToString().IndexOf("a") + 1));
				aResWidth[i] = aResWidth[i].ToString().Substring(0, aResWidth[i].ToString().IndexOf("b"));

				aResHeight.Add(DisplayInfo[i].ToString().Substring(DisplayInfo[i].ToString().IndexOf("b") + 1));
				aResHeight[i] = aResHeight[i].ToString().Substring(0, aResHeight[i].ToString().IndexOf("c"));

				aResFrequency.Add(DisplayInfo[i].ToString().Substring(DisplayInfo[i].ToString().IndexOf("c") + 1));
				aResFrequency[i] = aResFrequency[i].ToString().Substring(0, aResFrequency[i].ToString().IndexOf("d"));

				aResBitsPerPel.Add(DisplayInfo[i].ToString().Substring(DisplayInfo[i].ToString().IndexOf("d") + 1));

				// For the example key the item text is "1920 x 1080 x 32  60Hz"; the padding
				// spaces stay in the displayed text.
				cbResolution.Items.Add(aResWidth[i].ToString() + " x " + aResHeight[i].ToString() + " x " + aResBitsPerPel[i].ToString() + " " + aResFrequency[i].ToString() + "Hz");
				
				// 初期値は色深度32
				if (i == 0) {
					// Index 0 is the first key after sorting, so it has the highest bit depth, and
					// it stays selected when no row matches the registry mode.
					cbResolution.SelectedIndex = 0;
				}

				// 登録済みの場合はそちらを選択状態にしておく
				if (vDevMode.dmPelsWidth == int.Parse(aResWidth[i].ToString()) 
					&& vDevMode.dmPelsHeight == int.Parse(aResHeight[i].ToString()) 
					&& vDevMode.dmDisplayFrequency == int.Parse(aResFrequency[i].ToString())
					&& vDevMode.dmBitsPerPel == int.Parse(aResBitsPerPel[i].ToString())
					&& retChangeResolution == false)
				{
					// retChangeResolution still holds its initial false during construction, so
					// the registry mode is chosen; if several rows match, the last one wins.
					cbResolution.SelectedIndex = i;
				}

			}

			// Runs after the controls exist and the combo box is filled, so every top-level
			// control gets the configured font.
			ChangeFont();

			retOK = false;
		}

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer components are released here, and only when disposing is true; the
			// base class handles the rest.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form3));
			this.tTitle = new System.Windows.Forms.TextBox();
			this.tPCSX2Path = new System.Windows.Forms.TextBox();
			this.labelTitle = new System.Windows.Forms.Label();
			this.labelPCSX2Path = new System.Windows.Forms.Label();
			this.btOpen = new System.Windows.Forms.Button();
			this.tMemo1 = new System.Windows.Forms.TextBox();
			this.tMemo2 = new System.Windows.Forms.TextBox();
			this.tMemo3 = new System.Windows.Forms.TextBox();
			this.labelMemo1 = new System.Windows.Forms.Label();
			this.labelMemo2 = new System.Windows.Forms.Label();
			this.labelMemo3 = new System.Windows.Forms.Label();
			this.btCancel = new System.Windows.Forms.Button();
			this.btOK = new System.Windows.Forms.Button();
			this.tSerial = new System.Windows.Forms.TextBox();
			this.labelSerial = new System.Windows.Forms.Label();
			this.tGenre = new System.Windows.Forms.TextBox();
			this.labelGenre = new System.Windows.Forms.Label();
			this.btSearch = new System.Windows.Forms.Button();
			this.cbMemcardGroup = new System.Windows.Forms.ComboBox();
			this.labelMemcardGroup = new System.Windows.Forms.Label();
			this.cbMemorycardAutoExport = new System.Windows.Forms.ComboBox();
			this.labelMemorycardAutoExport = new System.Windows.Forms.Label();
			this.chkChangeResolution = new System.Windows.Forms.CheckBox();
			this.cbResolution = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// tTitle
			// 
			this.tTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.tTitle.Location = new System.Drawing.Point(11, 24);
			this.tTitle.Name = "tTitle";
			this.tTitle.Size = new System.Drawing.Size(439, 19);
			this.tTitle.TabIndex = 1;
			// 
			// tPCSX2Path
			// 
			this.tPCSX2Path.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tPCSX2Path.Location = new System.Drawing.Point(11, 72);
			this.tPCSX2Path.Name = "tPCSX2Path";
			this.tPCSX2Path.Size = new System.Drawing.Size(439, 19);
			this.tPCSX2Path.TabIndex = 3;
			// 
			// labelTitle
			// 
			this.labelTitle.AutoSize = true;
			this.labelTitle.Location = new System.Drawing.Point(9, 6);
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.Size = new System.Drawing.Size(40, 12);
			this.labelTitle.TabIndex = 2;
			this.labelTitle.Text = "タイトル";
			// 
			// labelPCSX2Path
			// 
			this.labelPCSX2Path.AutoSize = true;
			this.labelPCSX2Path.Location = new System.Drawing.Point(9, 54);
			this.labelPCSX2Path.Name = "labelPCSX2Path";
			this.labelPCSX2Path.Size = new System.Drawing.Size(334, 12);
			this.labelPCSX2Path.TabIndex = 3;
			this.labelPCSX2Path.Text = "起動するPCSX2.exe本体のパス(空白時はデフォルトが採用されます。)";
			// 
			// btOpen
			// 
			this.btOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btOpen.AutoSize = true;
			this.btOpen.Location = new System.Drawing.Point(456, 70);
			this.btOpen.Name = "btOpen";
			this.btOpen.Size = new System.Drawing.Size(98, 23);
			this.btOpen.TabIndex = 4;
			this.btOpen.Text = "開く";
			this.btOpen.UseVisualStyleBackColor = true;
			this.btOpen.Click += new System.EventHandler(this.btOpen_Click);
			// 
			// tMemo1
			// 
			this.tMemo1.Location = new System.Drawing.Point(11, 168);
			this.tMemo1.Name = "tMemo1";
			this.tMemo1.Size = new System.Drawing.Size(178, 19);
			this.tMemo1.TabIndex = 7;
			// 
			// tMemo2
			// 
			this.tMemo2.Location = new System.Drawing.Point(195, 168);
			this.tMemo2.Name = "tMemo2";
			this.tMemo2.Size = new System.Drawing.Size(178, 19);
			this.tMemo2.TabIndex = 8;
			// 
			// tMemo3
			// 
			this.tMemo3.Location = new System.Drawing.Point(380, 168);
			this.tMemo3.Name = "tMemo3";
			this.tMemo3.Size = new System.Drawing.Size(178, 19);
			this.tMemo3.TabIndex = 9;
			// 
			// labelMemo1
			// 
			this.labelMemo1.AutoSize = true;
			this.labelMemo1.Location = new System.Drawing.Point(9, 150);
			this.labelMemo1.Name = "labelMemo1";
			this.labelMemo1.Size = new System.Drawing.Size(30, 12);
			this.labelMemo1.TabIndex = 3;
			this.labelMemo1.Text = "メモ１";
			// 
			// labelMemo2
			// 
			this.labelMemo2.AutoSize = true;
			this.labelMemo2.Location = new System.Drawing.Point(195, 150);
			this.labelMemo2.Name = "labelMemo2";
			this.labelMemo2.Size = new System.Drawing.Size(30, 12);
			this.labelMemo2.TabIndex = 3;
			this.labelMemo2.Text = "メモ２";
			// 
			// labelMemo3
			// 
			this.labelMemo3.AutoSize = true;
			this.labelMemo3.Location = new System.Drawing.Point(378, 150);
			this.labelMemo3.Name = "labelMemo3";
			this.labelMemo3.Size = new System.Drawing.Size(30, 12);
			this.labelMemo3.TabIndex = 3;
			this.labelMemo3.Text = "メモ３";
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.AutoSize = true;
			this.btCancel.Location = new System.Drawing.Point(456, 345);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(98, 23);
			this.btCancel.TabIndex = 12;
			this.btCancel.Text = "キャンセル";
			this.btCancel.UseVisualStyleBackColor = true;
			this.btCancel.Click += new System.EventHandler(this.btCancel_Click);
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btOK.AutoSize = true;
			this.btOK.Location = new System.Drawing.Point(353, 345);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(97, 23);
			this.btOK.TabIndex = 11;
			this.btOK.Text = "設定完了";
			this.btOK.UseVisualStyleBackColor = true;
			this.btOK.Click += new System.EventHandler(this.btOK_Click);
			// 
			// tSerial
			// 
			this.tSerial.Location = new System.Drawing.Point(11, 120);
			this.tSerial.Name = "tSerial";
			this.tSerial.Size = new System.Drawing.Size(178, 19);
			this.tSerial.TabIndex = 5;
			// 
			// labelSerial
			// 
			this.labelSerial.AutoSize = true;
			this.labelSerial.Location = new System.Drawing.Point(11, 102);
			this.labelSerial.Name = "labelSerial";
			this.labelSerial.Size = new System.Drawing.Size(29, 12);
			this.labelSerial.TabIndex = 0;
			this.labelSerial.Text = "型番";
			// 
			// tGenre
			// 
			this.tGenre.Location = new System.Drawing.Point(195, 120);
			this.tGenre.Name = "tGenre";
			this.tGenre.Size = new System.Drawing.Size(363, 19);
			this.tGenre.TabIndex = 6;
			// 
			// labelGenre
			// 
			this.labelGenre.AutoSize = true;
			this.labelGenre.Location = new System.Drawing.Point(195, 102);
			this.labelGenre.Name = "labelGenre";
			this.labelGenre.Size = new System.Drawing.Size(42, 12);
			this.labelGenre.TabIndex = 0;
			this.labelGenre.Text = "ジャンル";
			// 
			// btSearch
			// 
			this.btSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btSearch.AutoEllipsis = true;
			this.btSearch.Location = new System.Drawing.Point(455, 22);
			this.btSearch.Name = "btSearch";
			this.btSearch.Size = new System.Drawing.Size(98, 23);
			this.btSearch.TabIndex = 2;
			this.btSearch.Text = "検索";
			this.btSearch.UseVisualStyleBackColor = true;
			this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
			// 
			// cbMemcardGroup
			// 
			this.cbMemcardGroup.FormattingEnabled = true;
			this.cbMemcardGroup.Location = new System.Drawing.Point(11, 216);
			this.cbMemcardGroup.Name = "cbMemcardGroup";
			this.cbMemcardGroup.Size = new System.Drawing.Size(547, 20);
			this.cbMemcardGroup.TabIndex = 10;
			// 
			// labelMemcardGroup
			// 
			this.labelMemcardGroup.AutoSize = true;
			this.labelMemcardGroup.Location = new System.Drawing.Point(9, 198);
			this.labelMemcardGroup.Name = "labelMemcardGroup";
			this.labelMemcardGroup.Size = new System.Drawing.Size(95, 12);
			this.labelMemcardGroup.TabIndex = 3;
			this.labelMemcardGroup.Text = "メモリカードグループ";
			// 
			// cbMemorycardAutoExport
			// 
			this.cbMemorycardAutoExport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbMemorycardAutoExport.FormattingEnabled = true;
			this.cbMemorycardAutoExport.Items.AddRange(new object[] {
            "デフォルト設定に合わせる（現在の設定は%s）",
            "このゲームは常に出力する",
            "このゲームは常に出力しない"});
			this.cbMemorycardAutoExport.Location = new System.Drawing.Point(11, 264);
			this.cbMemorycardAutoExport.Name = "cbMemorycardAutoExport";
			this.cbMemorycardAutoExport.Size = new System.Drawing.Size(546, 20);
			this.cbMemorycardAutoExport.TabIndex = 13;
			// 
			// labelMemorycardAutoExport
			// 
			this.labelMemorycardAutoExport.AutoSize = true;
			this.labelMemorycardAutoExport.Location = new System.Drawing.Point(9, 246);
			this.labelMemorycardAutoExport.Name = "labelMemorycardAutoExport";
			this.labelMemorycardAutoExport.Size = new System.Drawing.Size(278, 12);
			this.labelMemorycardAutoExport.TabIndex = 14;
			this.labelMemorycardAutoExport.Text = "メモリカードの内容を自動的に.psuファイルとして出力するか";
			// 
			// chkChangeResolution
			// 
			this.chkChangeResolution.AutoSize = true;
			this.chkChangeResolution.Location = new System.Drawing.Point(11, 294);
			this.chkChangeResolution.Name = "chkChangeResolution";
			this.chkChangeResolution.Size = new System.Drawing.Size(226, 16);
			this.chkChangeResolution.TabIndex = 15;
			this.chkChangeResolution.Text = "PCSX2開始時に以下の解像度に変更する";
			this.chkChangeResolution.UseVisualStyleBackColor = true;
			this.chkChangeResolution.CheckedChanged += new System.EventHandler(this.chkChangeResolution_CheckedChanged);
			// 
			// cbResolution
			// 
			this.cbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolution.FormattingEnabled = true;
			this.cbResolution.Location = new System.Drawing.Point(11, 312);
			this.cbResolution.Name = "cbResolution";
			this.cbResolution.Size = new System.Drawing.Size(547, 20);
			this.cbResolution.TabIndex = 16;
			// 
			// Form3
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(565, 380);
			this.Controls.Add(this.cbResolution);
			this.Controls.Add(this.chkChangeResolution);
			this.Controls.Add(this.labelMemorycardAutoExport);
			this.Controls.Add(this.cbMemorycardAutoExport);
			this.Controls.Add(this.cbMemcardGroup);
			this.Controls.Add(this.btSearch);
			this.Controls.Add(this.tGenre);
			this.Controls.Add(this.labelGenre);
			this.Controls.Add(this.labelSerial);
			this.Controls.Add(this.tSerial);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.tMemo3);
			this.Controls.Add(this.tMemo2);
			this.Controls.Add(this.tMemo1);
			this.Controls.Add(this.btOpen);
			this.Controls.Add(this.labelMemo3);
			this.Controls.Add(this.labelMemo2);
			this.Controls.Add(this.labelMemcardGroup);
			this.Controls.Add(this.labelMemo1);
			this.Controls.Add(this.labelPCSX2Path);
			this.Controls.Add(this.labelTitle);
			this.Controls.Add(this.tPCSX2Path);
			this.Controls.Add(this.tTitle);
			this.ForeColor = System.Drawing.SystemColors.ControlText;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form3";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PS2Lunch Profile";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btOpen_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.OpenFileDialog openDialog = new OpenFileDialog();
			// Both path calls work on whatever the text box holds, including the default-path
			// message. The chosen file replaces the text only when the dialog returns OK.
			openDialog.FileName = System.IO.Path.GetFileName(tPCSX2Path.Text);
			openDialog.InitialDirectory = System.IO.Path.GetDirectoryName(tPCSX2Path.Text);
			openDialog.Filter = LocalizedMsg.fileSelectFilter;
			openDialog.FilterIndex = 1;
			openDialog.Title = LocalizedMsg.msgSelectPCSX2EXE;
			openDialog.RestoreDirectory = true;
			openDialog.CheckFileExists = true;
			openDialog.CheckPathExists = true;

			if (openDialog.ShowDialog() == DialogResult.OK) {
				tPCSX2Path.Text = openDialog.FileName;
			}
		}

		public string PCSX2Path {
			set {
				// An empty path is shown as the default-path message; btOK_Click maps that exact
				// text back to an empty string.
				retPCSX2Path = value;
				if (retPCSX2Path.Length == 0) {
					tPCSX2Path.Text = LocalizedMsg.msgUseDefault;
				} else {
					tPCSX2Path.Text = retPCSX2Path;
				}
			}
			get {
				return retPCSX2Path;
			}
		}

		public string Title {
			set {
				retTitle = value;
				tTitle.Text = retTitle;
			}
			get {
				return retTitle;
			}
		}

		public string Memo1 {
			set {
				retMemo1 = value;
				tMemo1.Text = retMemo1;
			}
			get {
				return retMemo1;
			}
		}

		public string Memo2 {
			set {
				retMemo2 = value;
				tMemo2.Text = retMemo2;
			}
			get {
				return retMemo2;
			}
		}

		public string Memo3 {
			set
			{
				retMemo3 = value;
				tMemo3.Text = retMemo3;
			}
			get {
				return retMemo3;
			}
		}

		public string Serial {
			set {
				retSerial = value;
				tSerial.Text = retSerial;
			}
			get {
				return retSerial;
			}
		}

		public string Genre {
			set {
				retGenre = value;
				tGenre.Text = retGenre;
			}
			get {
				return retGenre;
			}
		}

		public string MemcardGroup {
			set {
				retMemcardGroup = value;
				// Selects the item equal to the value, so MemcardGroupList must be set first; with
				// no match the selection is left as it was, but the value is still stored.
				for( int i = 0; i < cbMemcardGroup.Items.Count; i++ ){
					if( (string)cbMemcardGroup.Items[i] == retMemcardGroup ){
						cbMemcardGroup.SelectedIndex = i;
					}
				}
			}
			get {
				return retMemcardGroup;
			}
		}

		/// <summary>
		/// Handed to the search dialog and taken back from it when that dialog reports OK; this
		/// form does not otherwise use it.
		/// </summary>
		public int SearchComboBoxNo {
			set {
				retSearchComboBoxNo = value;
			}
			get {
				return retSearchComboBoxNo;
			}
		}
         
		public string MemcardGroupList {
			set {
				// Parses a tab-separated list after an empty first item; runs of tabs and leading
				// or trailing tabs yield no entries, so "A\t\tB\t" gives the items "", "A" and
				// "B".
				string rest = value;
				cbMemcardGroup.Items.Clear();
				cbMemcardGroup.Items.Add("");
				while (rest.Length > 0) {
					if (rest.IndexOf('\t') == 0) {
						rest = rest.Substring(1);
					} else if (rest.IndexOf('\t') == -1) {
						cbMemcardGroup.Items.Add(rest);
						rest = "";
					} else {
						cbMemcardGroup.Items.Add(rest.Substring(0, rest.IndexOf('\t')));
						// The tab is kept here and dropped by the first branch on the next pass.
						rest = rest.Substring(rest.IndexOf('\t'));
					}
				}
			}
		}

		public bool OK {
			get {
				return retOK;
			}
		}
        
		private void btCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void btOK_Click(object sender, System.EventArgs e)
		{
			// An empty title rejects the input and keeps the form open; nothing is copied and OK
			// keeps its previous value.
			if( tTitle.Text.Length > 0 )
			{
				retTitle = tTitle.Text;
				// For a Japanese UI the wave dash, minus sign and em dash are swapped for
				// full-width tilde and hyphen-minus. The title is then round-tripped through
				// Shift_JIS, so characters that encoding cannot represent are replaced by its
				// fallback.
				if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja")) {
					retTitle = retTitle.Replace("〜", "～");
					retTitle = retTitle.Replace("−", "－");
					retTitle = retTitle.Replace("—", "－");

					Encoding sjisEnc = Encoding.GetEncoding("Shift_JIS");
					retTitle = sjisEnc.GetString(sjisEnc.GetBytes(retTitle));
				}
				if (tPCSX2Path.Text == LocalizedMsg.msgUseDefault) {
					retPCSX2Path = "";
				} else {
					retPCSX2Path = tPCSX2Path.Text;
				}
				retMemo1 = tMemo1.Text;
				retMemo2 = tMemo2.Text;
				retMemo3 = tMemo3.Text;
				retSerial = tSerial.Text;
				retGenre = tGenre.Text;
				// Text is read rather than SelectedItem, so a group typed into the editable combo
				// box is kept as well.
				retMemcardGroup = cbMemcardGroup.Text;
				retOK = true;
				retMemorycardAutoExport = cbMemorycardAutoExport.SelectedIndex;
				retChangeResolution = chkChangeResolution.Checked;
				// When modes exist the constructor already selected index 0, so SelectedIndex is a
				// valid index into the four lists; with no modes all four values become zero.
				if (aResWidth.Count > 0) {
					retResWidth = int.Parse(aResWidth[cbResolution.SelectedIndex].ToString());
					retResHeight = int.Parse(aResHeight[cbResolution.SelectedIndex].ToString());
					retResFrequency = int.Parse(aResFrequency[cbResolution.SelectedIndex].ToString());
					retResBitsPerPel = int.Parse(aResBitsPerPel[cbResolution.SelectedIndex].ToString());
				}
				else
				{
					retResWidth = 0;
					retResHeight = 0;
					retResFrequency = 0;
					retResBitsPerPel = 0;
				}
				this.Close();

			} else {
				MessageBox.Show(LocalizedMsg.msgTitleRequire, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon) System.Enum.Parse(typeof (MessageBoxIcon), "Error"));
			}
		}

		private void btSearch_Click(object sender, System.EventArgs e)
		{
			// Form4 gets copies of four fields and the search-box index, and results come back
			// only when it reports OK. It is disposed either way, since ShowDialog does not
			// dispose a modal form.
			Form4 f4 = new Form4();
			f4.Title = tTitle.Text;
			f4.Memo3 = tMemo3.Text;
			f4.Serial = tSerial.Text;
			f4.Genre = tGenre.Text;
			f4.SearchComboBoxNo = retSearchComboBoxNo;
			f4.ShowDialog();
			if( f4.OK ) {
				tTitle.Text = f4.Title;
				tMemo3.Text = f4.Memo3;
				tSerial.Text = f4.Serial;
				tGenre.Text = f4.Genre;
				retSearchComboBoxNo = f4.SearchComboBoxNo;
			}
			f4.Dispose();
		}

		public string MemorycardAutoExport
		{
			get {
				return retMemorycardAutoExport.ToString();
			}
			set {
				// Non-numeric input falls back to 0, and the number is then used directly as the
				// combo box index.
				try{
					retMemorycardAutoExport = int.Parse(value);
				}catch( Exception ){
					retMemorycardAutoExport = 0;
				}
				cbMemorycardAutoExport.SelectedIndex = retMemorycardAutoExport;
			}
		}

		public int ResWidth
		{
			get
			{
				return retResWidth;
			}
			set
			{
				retResWidth = value;
				// Each resolution setter re-runs the selection with the fields as they stand, so a
				// row is picked only once all four values, together with ChangeResolution, agree
				// with it.
				ResolutionComboboxSelect();
			}
		}

		public int ResHeight
		{
			get
			{
				return retResHeight;
			}
			set
			{
				retResHeight = value;
				ResolutionComboboxSelect();
			}
		}

		public int ResFrequency
		{
			get
			{
				return retResFrequency;
			}
			set
			{
				retResFrequency = value;
				ResolutionComboboxSelect();
			}
		}

		public int ResBitsPerPel
		{
			get
			{
				return retResBitsPerPel;
			}
			set
			{
				retResBitsPerPel = value;
				ResolutionComboboxSelect();
			}
		}

		public bool ChangeResolution
		{
			get
			{
				return retChangeResolution;
			}
			set
			{
				retChangeResolution = value;
				// Enabled is set here as well, because assigning Checked its current value raises
				// no CheckedChanged event.
				chkChangeResolution.Checked = retChangeResolution;
				ResolutionComboboxSelect();

				if (chkChangeResolution.Checked == true)
				{
					cbResolution.Enabled = true;
				}
				else
				{
					cbResolution.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Selects the combo box row that matches either the registry display mode or the stored
		/// per-game mode, depending on retChangeResolution. With no matching row the current
		/// selection stays, and with several matches the last one wins.
		/// </summary>
		private void ResolutionComboboxSelect()
		{
			// 解像度情報取得
			DEVMODE vDevMode = new DEVMODE();
			vDevMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
			// Reads the mode saved in the registry, the same reference the constructor uses.
			EnumDisplaySettings(null, -2, ref vDevMode);

			for (int i = 0; i < DisplayInfo.Count; i++)
			{
				// ゲーム別設定オフの場合は現在の解像度を選択状態にしておく
				if (retChangeResolution == false)
				{
					if (vDevMode.dmPelsWidth == int.Parse(aResWidth[i].ToString()) 
						&& vDevMode.dmPelsHeight == int.Parse(aResHeight[i].ToString()) 
						&& vDevMode.dmDisplayFrequency == int.Parse(aResFrequency[i].ToString())
						&& vDevMode.dmBitsPerPel == int.Parse(aResBitsPerPel[i].ToString()))
					{
						cbResolution.SelectedIndex = i;
					}
				}
				// ゲーム別設定オンの場合は登録してある解像度を選択状態にしておく
				else
				{
					if (retResWidth == int.Parse(aResWidth[i].ToString())
						&& retResHeight == int.Parse(aResHeight[i].ToString())
						&& retResFrequency == int.Parse(aResFrequency[i].ToString())
						&& retResBitsPerPel == int.Parse(aResBitsPerPel[i].ToString()))
					{
						cbResolution.SelectedIndex = i;
					}
				}
			}
		}

		private void chkChangeResolution_CheckedChanged(object sender, EventArgs e)
		{
			if (chkChangeResolution.Checked == true)
			{
				cbResolution.Enabled = true;
			}
			else
			{
				cbResolution.Enabled = false;
			}
		}
    
		private void ChangeFont() {
			// Only the form's direct children are changed, and each keeps its size and style. A
			// control whose new font cannot be built keeps its old one, because the exception is
			// swallowed.
			for (int i = 0; i < Controls.Count; i++) {
				try {
					this.Controls[i].Font = new Font(CommonConfig.FontName, Controls[i].Font.Size, Controls[i].Font.Style);
				} catch (Exception) {
				}
			}
		}

	}
}
