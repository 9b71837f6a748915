/*
 * Shows a search dialog that filters a tab-separated catalogue file by title keywords and copies
 * the chosen row's fields back to the caller. The caller presets values through the Title, Serial,
 * Genre, Memo3 and SearchComboBoxNo properties, shows the form, then reads OK and the same
 * properties after it closes. Searching (button or Enter) refills Grid2 from the catalogue. The
 * apply button copies the columns picked by comboBox1 into the ret fields, then closes the form.
 * Fields the chosen action does not touch keep whatever the caller set.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;


namespace PS2Lunch
{
	public class Form4 : System.Windows.Forms.Form
	{
		// constant
		const Int32 constNone = 0;
		/// <summary>
		/// Action codes equal the item indexes of comboBox1, so a SelectedIndex can be compared
		/// with them directly; 0 closes without returning data.
		/// </summary>
		const Int32 constTitleGenreSerial = 1;
		const Int32 constTitleGenreSerialMemo3 = 2;
		const Int32 constGenreSerialMemo3 = 3;
		const Int32 constTitleSerial = 4;
		const Int32 constTitle = 5;
		const Int32 constSerial = 6;
		const Int32 constGenre = 7;
		const Int32 constMemo3 = 8;

		/// <summary>
		/// Column indexes follow the order in which InitializeComponent adds the grid columns:
		/// title, serial, genre, release date.
		/// </summary>
		const Int32 constColumnTitle = 0;			// カラム定数
		const Int32 constColumnSerial = 1;
		const Int32 constColumnGenre = 2;
		const Int32 constColumnReleaseDate = 3;

		/// <summary>
		/// Backing fields for the public properties; btSettei_Click overwrites only those its
		/// selected action covers.
		/// </summary>
		private string retTitle;
		private string retMemo3;
		private string retSerial;
		private string retGenre;
		private Int32 retSearchComboBoxNo;
		private bool retOK;

		// public
		public string Title {
			get {
				return retTitle;
			}
			set {
				retTitle = value;
				// Also fills the search box, so the caller can preset a search term before showing
				// the dialog.
				tSearch.Text = retTitle;
			}
		}

		public Int32 SearchComboBoxNo {
			get {
				return retSearchComboBoxNo;
			}
			set {
				retSearchComboBoxNo = value;
				// Assigning an index outside comboBox1's nine items makes ComboBox throw
				// ArgumentOutOfRangeException.
				comboBox1.SelectedIndex = retSearchComboBoxNo;
			}
		}

		public string Memo3 {
			get {
				return retMemo3;
			}
			set {
				retMemo3 = value;
			}
		}

		public string Serial {
			get {
				return retSerial;
			}
			set {
				retSerial = value;
			}
		}

		public string Genre {
			get {
				return retGenre;
			}
			set {
				retGenre = value;
			}
		}

		/// <summary>
		/// Read-only; true only after an action other than 0 was applied to a selected row.
		/// </summary>
		public bool OK {
			get {
				return retOK;
			}
		}

		public Form4()
		{
			InitializeComponent();

			this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;

			// Each pass moves every channel a quarter of the way to 255 with integer division,
			// e.g. B 0 → 63 → 111 → 147 → 174 → 194; this loop tests only blue.
			while (this.BackColor.B < CommonConfig.Light) {
				this.BackColor = Color.FromArgb((255 - this.BackColor.R) / 4 + this.BackColor.R,
												(255 - this.BackColor.G) / 4 + this.BackColor.G,
												(255 - this.BackColor.B) / 4 + this.BackColor.B);
			}

			if (this.BackColor.B >= CommonConfig.Light &&
												this.BackColor.R >= CommonConfig.Light && 
												this.BackColor.G >= CommonConfig.Light ) {

			} else {
				// Keeps lightening until red and green also reach CommonConfig.Light, since the
				// first loop may stop while they are still darker.
				while (this.BackColor.B < CommonConfig.Light
									||  this.BackColor.R < CommonConfig.Light
									||  this.BackColor.G < CommonConfig.Light
									) {
					this.BackColor = Color.FromArgb((255 - this.BackColor.R) / 4 + this.BackColor.R,
													(255 - this.BackColor.G) / 4 + this.BackColor.G,
													(255 - this.BackColor.B) / 4 + this.BackColor.B);
				}
			}

			// Defaults the action to item 1 (title, genre and serial).
			comboBox1.SelectedIndex = 1;
			tSearch.Focus();

			tMessage.BackColor = System.Windows.Forms.Control.DefaultBackColor;
			tMessage.ForeColor = System.Windows.Forms.Control.DefaultForeColor;

			labelSearch.Text = LocalizedMsg.labelSearch;
			labelProcess.Text  = LocalizedMsg.labelProcess;
			btSearch.Text = LocalizedMsg.buttonSearch;
			btSettei.Text = LocalizedMsg.buttonProcess;

			// Replaces items by index, which relies on InitializeComponent having added exactly
			// nine items first.
			comboBox1.Items[0] = LocalizedMsg.comboBox0;
			comboBox1.Items[1] = LocalizedMsg.comboBox1;
			comboBox1.Items[2] = LocalizedMsg.comboBox2;
			comboBox1.Items[3] = LocalizedMsg.comboBox3;
			comboBox1.Items[4] = LocalizedMsg.comboBox4;
			comboBox1.Items[5] = LocalizedMsg.comboBox5;
			comboBox1.Items[6] = LocalizedMsg.comboBox6;
			comboBox1.Items[7] = LocalizedMsg.comboBox7;
			comboBox1.Items[8] = LocalizedMsg.comboBox8;

			Grid2.Columns[constColumnTitle].HeaderText = LocalizedMsg.columnTitle;
			Grid2.Columns[constColumnSerial].HeaderText = LocalizedMsg.columnSerial;
			Grid2.Columns[constColumnGenre].HeaderText = LocalizedMsg.columnGenre;
			Grid2.Columns[constColumnReleaseDate].HeaderText = LocalizedMsg.columnReleaseDate;

			ChangeFont();

			retOK = false;
		}

		private void btSettei_Click(object sender, System.EventArgs e)
		{
			// Action 0 returns nothing: OK stays false and the form closes at once.
			if (comboBox1.SelectedIndex == constNone) {
				retOK = false;
				this.Close();
				return;
			}
				
			Int32 i;
			// Finds the first selected row; with MultiSelect off there is at most one.
			for (i = 0; i < Grid2.RowCount; i++) {
				if (Grid2.Rows[i].Selected == true) {
					break;
				}
			}
			// No row is selected, so an error is shown and the form stays open for another choice.
			if (i >= Grid2.RowCount) {
				MessageBox.Show(LocalizedMsg.msgNotSelected,LocalizedMsg.msgError,MessageBoxButtons.OK,(MessageBoxIcon) Enum.Parse(typeof(MessageBoxIcon), "Error"));
				retSearchComboBoxNo = comboBox1.SelectedIndex;
				return;
			}

			switch (comboBox1.SelectedIndex) {
			case constTitleGenreSerial:
				retTitle 	= Grid2.Rows[i].Cells[constColumnTitle].Value.ToString();
				// Under a Japanese UI culture, the wave dash, minus sign and em dash are mapped to
				// fullwidth forms and the title is round-tripped through Shift_JIS. Any character
				// Shift_JIS cannot encode becomes the encoder's fallback character, so the
				// returned title holds only Shift_JIS-representable text.
				if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja") == true) {
					retTitle = retTitle.Replace("〜", "～").Replace("−", "－").Replace("—", "－");

					Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
					retTitle = enc.GetString(enc.GetBytes(retTitle));
				}
				retSerial 	= Grid2.Rows[i].Cells[constColumnSerial].Value.ToString();
				retGenre 	= Grid2.Rows[i].Cells[constColumnGenre].Value.ToString();
				retOK = true;
				this.Close();
				break;
			case constTitleGenreSerialMemo3:
				retTitle 	= Grid2.Rows[i].Cells[constColumnTitle].Value.ToString();
				if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja") == true) {
					retTitle = retTitle.Replace("〜", "～").Replace("−", "－").Replace("—", "－");

					Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
					retTitle = enc.GetString(enc.GetBytes(retTitle));
				}
				retSerial 	= Grid2.Rows[i].Cells[constColumnSerial].Value.ToString();
				retGenre 	= Grid2.Rows[i].Cells[constColumnGenre].Value.ToString();
				retMemo3	= Grid2.Rows[i].Cells[constColumnReleaseDate].Value.ToString();
				retOK = true;
				this.Close();
				break;
			case constGenreSerialMemo3:
				retSerial 	= Grid2.Rows[i].Cells[constColumnSerial].Value.ToString();
				retGenre 	= Grid2.Rows[i].Cells[constColumnGenre].Value.ToString();
				retMemo3	= Grid2.Rows[i].Cells[constColumnReleaseDate].Value.ToString();
				retOK = true;
				this.Close();
				break;
			case constTitleSerial:
				retTitle 	= Grid2.Rows[i].Cells[constColumnTitle].Value.ToString();
				if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja") == true) {
					retTitle = retTitle.Replace("〜", "～").Replace("−", "－").Replace("—", "－");

					Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
					retTitle = enc.GetString(enc.GetBytes(retTitle));
				}
				retSerial 	= Grid2.Rows[i].Cells[constColumnSerial].Value.ToString();
				retOK = true;
				this.Close();
				break;
			case constTitle:
				retTitle 	= Grid2.Rows[i].Cells[constColumnTitle].Value.ToString();
				if (System.Threading.Thread.CurrentThread.CurrentUICulture.Name.StartsWith("ja") == true) {
					retTitle = retTitle.Replace("〜", "～").Replace("−", "－").Replace("—", "－");

					Encoding enc = System.Text.Encoding.GetEncoding("Shift_JIS");
					retTitle = enc.GetString(enc.GetBytes(retTitle));
				}
				retOK = true;
				this.Close();
				break;
			case constSerial:
				retSerial 	= Grid2.Rows[i].Cells[constColumnSerial].Value.ToString();
				retOK = true;
				this.Close();
				break;
			case constGenre:
				retGenre 	= Grid2.Rows[i].Cells[constColumnGenre].Value.ToString();
				retOK = true;
				this.Close();
				break;
			case constMemo3:
				retMemo3	= Grid2.Rows[i].Cells[constColumnReleaseDate].Value.ToString();
				retOK = true;
				this.Close();
				break;
			}
			// Records the action in use, readable later through SearchComboBoxNo.
			retSearchComboBoxNo = comboBox1.SelectedIndex;
		}

		/// <summary>
		/// Rebuilds Grid2 from catalogue.txt, keeping lines whose title contains every
		/// space-separated keyword, case-insensitively, and reports the match count or an error in
		/// tMessage.
		/// </summary>
		private void SearchTitle()
		{
			ArrayList alKeyword = new ArrayList();
			Int32 i;
			Int32 LastCurrentRow;
			string strOneLine;
			StreamReader softlist;

			// Removes rows from the end so the remaining indexes stay valid while deleting.
			for (i = Grid2.RowCount; i > 0 ; i--) {
				Grid2.Rows.RemoveAt(i - 1);
			}

			alKeyword.Clear();
			string tSearchText = tSearch.Text.ToLower();
		
			// Splits on single spaces. For "ab  cd", "ab" is taken, then the remainder " " + " cd"
			// loses one leading space per pass, and "cd" is taken as the final token. Empty input
			// yields no keywords, so every line matches.
			while(true) {
				if (tSearchText.IndexOf(" ") == -1) {
					if (tSearchText.Length > 0) {
						alKeyword.Add(tSearchText);
					}
					break;
				}else {
					if (tSearchText.IndexOf(" ") == 0) {
						tSearchText = tSearchText.Substring(1);
					}else {
						alKeyword.Add(tSearchText.Substring(0, tSearchText.IndexOf(" ")));
						tSearchText = tSearchText.Substring(tSearchText.IndexOf(" "));
					}
				}					
			}

			// The relative path is resolved against the process's current directory.
			if (File.Exists(@".\catalogue.txt") == true) {
				softlist = new StreamReader(@".\catalogue.txt", System.Text.Encoding.UTF8);
			
				string wString = softlist.ReadLine();
				bool iskatalogue_Utf8 = false;

				if (wString != null) {
					// A first line of exactly "UTF-8" marks the file as UTF-8. That marker line
					// has already been read, so it is never parsed as data.
					if(wString == "UTF-8") {
						iskatalogue_Utf8 = true;
					}
				}

				// Otherwise the file is reopened as Shift_JIS from the start, so its first line is
				// parsed as a catalogue entry.
				if (iskatalogue_Utf8 == false) {
					softlist.Close();
					softlist = new StreamReader(@".\catalogue.txt", System.Text.Encoding.GetEncoding("Shift_JIS"));
				}
				while((strOneLine = softlist.ReadLine()) != null) {
					LastCurrentRow	= strOneLine.IndexOf('\t');
					string strSerial = "";
					string strTitle	 = "";
					string strGenre	 = "";
					string strDate	 = "";

					// Fields are serial, title, genre, date in that order. Each missing tab leaves
					// the later fields empty. The date ends at a fourth tab if there is one, or
					// else takes the rest of the line.
					if (LastCurrentRow != -1) {
						strSerial 		= strOneLine.Substring(0, LastCurrentRow);
						strOneLine	 	= strOneLine.Substring(LastCurrentRow + 1);
						
						LastCurrentRow	= strOneLine.IndexOf('\t');
						if (LastCurrentRow != -1) {
							strTitle 		= strOneLine.Substring(0, LastCurrentRow);
							strOneLine	 	= strOneLine.Substring(LastCurrentRow + 1);
						
							LastCurrentRow	= strOneLine.IndexOf('\t');
							if (LastCurrentRow != -1) {
								strGenre 		= strOneLine.Substring(0, LastCurrentRow);
								strOneLine	 	= strOneLine.Substring(LastCurrentRow + 1);
						
								LastCurrentRow	= strOneLine.IndexOf('\t');
								if (LastCurrentRow != -1) {
									strDate 		= strOneLine.Substring(0, LastCurrentRow);
								}else {
									strDate 		= strOneLine;
								}
							}
						}
					}
					bool matches = true;
					// A line with no tab has an empty title, so it matches only when there are no
					// keywords.
					for (i = 0; i < alKeyword.Count; i++ ) {
						if (strTitle.ToLower().IndexOf(alKeyword[i].ToString()) == -1) {
							matches = false;
							break;
						}
					}
					if (matches == true) {
						Grid2.Rows.Add();
						LastCurrentRow = Grid2.Rows.Count - 1;
						Grid2.Rows[LastCurrentRow].Cells[constColumnTitle].Value  	   = strTitle;
						Grid2.Rows[LastCurrentRow].Cells[constColumnSerial].Value   = strSerial;
						Grid2.Rows[LastCurrentRow].Cells[constColumnGenre].Value = strGenre;
						Grid2.Rows[LastCurrentRow].Cells[constColumnReleaseDate].Value      = strDate;
					}
				}
				if (Grid2.RowCount == 0) {
					tMessage.Text = LocalizedMsg.msgNoDataFound;
					tMessage.BackColor = System.Drawing.Color.LightPink;
					tMessage.ForeColor = System.Drawing.Color.Red;
				}else {
					// The count sits between two localized fragments, e.g. prefix + "12" + suffix.
					tMessage.Text = LocalizedMsg.msgFoundBeforeWords + Grid2.RowCount.ToString() + LocalizedMsg.msgFoundAfterWords;
					tMessage.BackColor = System.Windows.Forms.Control.DefaultBackColor;
					tMessage.ForeColor = System.Windows.Forms.Control.DefaultForeColor;
				}
				softlist.Close();
			}else {
				tMessage.Text = LocalizedMsg.msgCatalogueNotFound;
				tMessage.BackColor = System.Drawing.Color.LightPink;
				tMessage.ForeColor = System.Drawing.Color.Red;
			}
		}
	
		private void btSearch_Click(object sender, System.EventArgs e)
		{
			// Moving focus to the apply button first lets the user apply a result right after
			// searching.
			btSettei.Focus();
			SearchTitle();
		}
		
		/// <summary>
		/// Swaps the font family to CommonConfig.FontName while keeping each control's size and
		/// style. It covers only the form's direct child controls, and any exception from one
		/// control is ignored so the others still change.
		/// </summary>
		private void ChangeFont()
		{
			int j;
			for(j = 0; j < this.Controls.Count; j++) {
				try {
					this.Controls[j].Font = new Font(CommonConfig.FontName, this.Controls[j].Font.Size, this.Controls[j].Font.Style);
				} catch {
				}
			}
		}

		private void tSearch_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter runs the same search as the search button.
			if (e.KeyCode == Keys.Return) {
				btSettei.Focus();
				SearchTitle();
			}
		}

		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose, not during
			// finalization.
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the controls and grid columns and wires the KeyUp and Click handlers. The
		/// constructor then overwrites texts, headers and combo items with localized strings, so
		/// the literals here are only defaults.
		/// </summary>
		private void InitializeComponent()
		{
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form4));
			this.Grid2 = new System.Windows.Forms.DataGridView();
			this.dKidoName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dKataban = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dGenre = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.dHatsubai = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.tMessage = new System.Windows.Forms.TextBox();
			this.tSearch = new System.Windows.Forms.TextBox();
			this.labelSearch = new System.Windows.Forms.Label();
			this.btSearch = new System.Windows.Forms.Button();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.btSettei = new System.Windows.Forms.Button();
			this.labelProcess = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.Grid2)).BeginInit();
			this.SuspendLayout();
			// 
			// Grid2
			// 
			this.Grid2.AllowUserToAddRows = false;
			this.Grid2.AllowUserToDeleteRows = false;
			this.Grid2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.Grid2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.Grid2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.Grid2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dKidoName,
            this.dKataban,
            this.dGenre,
            this.dHatsubai});
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
			dataGridViewCellStyle2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
			this.Grid2.DefaultCellStyle = dataGridViewCellStyle2;
			this.Grid2.Location = new System.Drawing.Point(3, 65);
			this.Grid2.MultiSelect = false;
			this.Grid2.Name = "Grid2";
			this.Grid2.ReadOnly = true;
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle3.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.Grid2.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
			this.Grid2.RowHeadersVisible = false;
			this.Grid2.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.Grid2.RowTemplate.Height = 21;
			this.Grid2.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.Grid2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.Grid2.Size = new System.Drawing.Size(706, 393);
			this.Grid2.TabIndex = 5;
			this.Grid2.TabStop = false;
			// 
			// dKidoName
			// 
			this.dKidoName.Frozen = true;
			this.dKidoName.HeaderText = "タイトル";
			this.dKidoName.Name = "dKidoName";
			this.dKidoName.ReadOnly = true;
			this.dKidoName.Width = 380;
			// 
			// dKataban
			// 
			this.dKataban.Frozen = true;
			this.dKataban.HeaderText = "型番";
			this.dKataban.Name = "dKataban";
			this.dKataban.ReadOnly = true;
			this.dKataban.Width = 80;
			// 
			// dGenre
			// 
			this.dGenre.Frozen = true;
			this.dGenre.HeaderText = "ｼﾞｬﾝﾙ";
			this.dGenre.Name = "dGenre";
			this.dGenre.ReadOnly = true;
			this.dGenre.Width = 120;
			// 
			// dHatsubai
			// 
			this.dHatsubai.Frozen = true;
			this.dHatsubai.HeaderText = "発売日";
			this.dHatsubai.Name = "dHatsubai";
			this.dHatsubai.ReadOnly = true;
			// 
			// tMessage
			// 
			this.tMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tMessage.Enabled = false;
			this.tMessage.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold);
			this.tMessage.Location = new System.Drawing.Point(3, 464);
			this.tMessage.Name = "tMessage";
			this.tMessage.Size = new System.Drawing.Size(706, 19);
			this.tMessage.TabIndex = 9;
			this.tMessage.TabStop = false;
			// 
			// tSearch
			// 
			this.tSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tSearch.Location = new System.Drawing.Point(121, 9);
			this.tSearch.Name = "tSearch";
			this.tSearch.Size = new System.Drawing.Size(474, 19);
			this.tSearch.TabIndex = 1;
			this.tSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tSearch_KeyUp);
			// 
			// labelSearch
			// 
			this.labelSearch.AutoSize = true;
			this.labelSearch.Location = new System.Drawing.Point(5, 12);
			this.labelSearch.Name = "labelSearch";
			this.labelSearch.Size = new System.Drawing.Size(83, 12);
			this.labelSearch.TabIndex = 3;
			this.labelSearch.Text = "検索するタイトル";
			// 
			// btSearch
			// 
			this.btSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btSearch.AutoSize = true;
			this.btSearch.Location = new System.Drawing.Point(601, 7);
			this.btSearch.Name = "btSearch";
			this.btSearch.Size = new System.Drawing.Size(108, 23);
			this.btSearch.TabIndex = 2;
			this.btSearch.Text = "検索";
			this.btSearch.UseVisualStyleBackColor = true;
			this.btSearch.Click += new System.EventHandler(this.btSearch_Click);
			// 
			// comboBox1
			// 
			this.comboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboBox1.DisplayMember = "1";
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.FormattingEnabled = true;
			this.comboBox1.Items.AddRange(new object[] {
            "何もしないで閉じる",
            "タイトル、ジャンル、型番を設定する",
            "タイトル、ジャンル、型番を設定し、メモ３に発売日をセットする",
            "ジャンル、型番を設定し、メモ３に発売日をセットする",
            "タイトル、型番のみセットする",
            "タイトルのみセットする",
            "型番のみセットする",
            "ジャンルのみセットする",
            "メモ３に発売日のみセットする"});
			this.comboBox1.Location = new System.Drawing.Point(121, 36);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(474, 20);
			this.comboBox1.TabIndex = 3;
			this.comboBox1.ValueMember = "1";
			// 
			// btSettei
			// 
			this.btSettei.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btSettei.AutoSize = true;
			this.btSettei.Location = new System.Drawing.Point(601, 34);
			this.btSettei.Name = "btSettei";
			this.btSettei.Size = new System.Drawing.Size(108, 23);
			this.btSettei.TabIndex = 4;
			this.btSettei.Text = "設定";
			this.btSettei.UseVisualStyleBackColor = true;
			this.btSettei.Click += new System.EventHandler(this.btSettei_Click);
			// 
			// labelProcess
			// 
			this.labelProcess.AutoSize = true;
			this.labelProcess.Location = new System.Drawing.Point(5, 38);
			this.labelProcess.Name = "labelProcess";
			this.labelProcess.Size = new System.Drawing.Size(63, 12);
			this.labelProcess.TabIndex = 7;
			this.labelProcess.Text = "設定の処理";
			// 
			// Form4
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(712, 493);
			this.Controls.Add(this.labelProcess);
			this.Controls.Add(this.btSettei);
			this.Controls.Add(this.comboBox1);
			this.Controls.Add(this.btSearch);
			this.Controls.Add(this.labelSearch);
			this.Controls.Add(this.tSearch);
			this.Controls.Add(this.tMessage);
			this.Controls.Add(this.Grid2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "Form4";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PS2Lunch Search";
			((System.ComponentModel.ISupportInitialize)(this.Grid2)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Grid2 is read-only, allows whole-row selection of a single row, and takes no user-added
		/// rows, so every row comes from SearchTitle.
		/// </summary>
		private System.Windows.Forms.DataGridView Grid2;
		private System.Windows.Forms.TextBox tMessage;
		private System.Windows.Forms.TextBox tSearch;
		private System.Windows.Forms.Label labelSearch;
		private System.Windows.Forms.Button btSearch;
		private System.Windows.Forms.ComboBox comboBox1;
		private System.Windows.Forms.Button btSettei;
		private System.Windows.Forms.Label labelProcess;
		private System.Windows.Forms.DataGridViewTextBoxColumn dKidoName;
		private System.Windows.Forms.DataGridViewTextBoxColumn dKataban;
		private System.Windows.Forms.DataGridViewTextBoxColumn dGenre;
		private System.Windows.Forms.DataGridViewTextBoxColumn dHatsubai;
	}

}
