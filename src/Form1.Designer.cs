using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace PS2Lunch
{
    public partial class Form1
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.dummyPictureBox = new System.Windows.Forms.PictureBox();
            this.View1 = new System.Windows.Forms.ListView();
            this.Title = new System.Windows.Forms.ColumnHeader();
            this.Pcsx2Path = new System.Windows.Forms.ColumnHeader();
            this.Memo1 = new System.Windows.Forms.ColumnHeader();
            this.Memo2 = new System.Windows.Forms.ColumnHeader();
            this.Memo3 = new System.Windows.Forms.ColumnHeader();
            this.Genre = new System.Windows.Forms.ColumnHeader();
            this.Serial = new System.Windows.Forms.ColumnHeader();
            this.LastStart = new System.Windows.Forms.ColumnHeader();
            this.SettingFolder = new System.Windows.Forms.ColumnHeader();
            this.MemcardGroup = new System.Windows.Forms.ColumnHeader();
            this.imageListLarge = new System.Windows.Forms.ImageList(this.components);
            this.Panel1 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.TView1 = new System.Windows.Forms.TreeView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btNormalStart = new System.Windows.Forms.ToolStripDropDownButton();
            this.saveLastConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btUpdateStart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btChangeProfile = new System.Windows.Forms.ToolStripButton();
            this.btNewProfile = new System.Windows.Forms.ToolStripSplitButton();
            this.btCreateProfilesFromIsoFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.btCreateProfilesFromIsoFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btDefaultProfile = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btChangeTree = new System.Windows.Forms.ToolStripButton();
            this.btChangeForm = new System.Windows.Forms.ToolStripSplitButton();
            this.SortByTitleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortByPCSX2PathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortByMemo1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortByMemo2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortByMemo3ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortByMemorycardGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortByGenreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortBySerialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.SortByLastStartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btExit = new System.Windows.Forms.ToolStripButton();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.searchPanel = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.btNext = new System.Windows.Forms.ToolStripButton();
            this.btLast = new System.Windows.Forms.ToolStripButton();
            this.btColumn = new System.Windows.Forms.ToolStripSplitButton();
            this.MIsearchTitle = new System.Windows.Forms.ToolStripMenuItem();
            this.MIsearchMemo1 = new System.Windows.Forms.ToolStripMenuItem();
            this.MIsearchMemo2 = new System.Windows.Forms.ToolStripMenuItem();
            this.MIsearchMemo3 = new System.Windows.Forms.ToolStripMenuItem();
            this.MIsearchMemoryCardGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.MIsearchGenre = new System.Windows.Forms.ToolStripMenuItem();
            this.MIsearchSerial = new System.Windows.Forms.ToolStripMenuItem();
            this.btClose = new System.Windows.Forms.ToolStripButton();
            this.labelSeachresult = new System.Windows.Forms.Label();
            this.searchTextBox = new System.Windows.Forms.TextBox();
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.timer4 = new System.Windows.Forms.Timer(this.components);
            this.ImagePanel = new System.Windows.Forms.Panel();

            ((System.ComponentModel.ISupportInitialize)(this.dummyPictureBox)).BeginInit();
            this.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.searchPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 1;
            this.toolTip1.AutoPopDelay = 100;
            this.toolTip1.InitialDelay = 1;
            this.toolTip1.OwnerDraw = true;
            this.toolTip1.ReshowDelay = 0;
            this.toolTip1.ShowAlways = true;
            this.toolTip1.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // dummyPictureBox
            // 
            this.dummyPictureBox.Location = new System.Drawing.Point(3, 522);
            this.dummyPictureBox.Name = "dummyPictureBox";
            this.dummyPictureBox.Size = new System.Drawing.Size(18, 17);
            this.dummyPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.dummyPictureBox.TabIndex = 5;
            this.dummyPictureBox.TabStop = false;
            this.toolTip1.SetToolTip(this.dummyPictureBox, "0");
            this.dummyPictureBox.Visible = false;
            this.dummyPictureBox.MouseLeave += new System.EventHandler(this.dummyPictureBox_MouseLeave);
            // 
            // View1
            // 
            this.View1.BackgroundImageTiled = true;
            this.View1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Title,
            this.Pcsx2Path,
            this.Memo1,
            this.Memo2,
            this.Memo3,
            this.Genre,
            this.Serial,
            this.LastStart,
            this.SettingFolder,
            this.MemcardGroup});
            this.View1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.View1.Font = new System.Drawing.Font("MS UI Gothic", 10F);
            this.View1.FullRowSelect = true;
            this.View1.GridLines = true;
            this.View1.HideSelection = false;
            this.View1.LargeImageList = this.imageListLarge;
            this.View1.Location = new System.Drawing.Point(0, 0);
            this.View1.MultiSelect = false;
            this.View1.Name = "View1";
            this.View1.Size = new System.Drawing.Size(916, 472);
            this.View1.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.View1.TabIndex = 0;
            this.View1.UseCompatibleStateImageBehavior = false;
            this.View1.View = System.Windows.Forms.View.Details;
            this.View1.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.View1_ColumnClick);
            this.View1.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.View1_ColumnWidthChanged);
            this.View1.SelectedIndexChanged += new System.EventHandler(this.View1_SelectedIndexChanged);
            this.View1.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.View1_QueryContinueDrag);
            this.View1.DoubleClick += new System.EventHandler(this.View1_DoubleClick);
            this.View1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.View1_KeyPress);
            this.View1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.View1_MouseDown);
            this.View1.MouseEnter += new System.EventHandler(this.dummyPictureBox_MouseLeave);
            this.View1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.View1_MouseMove);
            this.View1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.View1_MouseUp);
            this.View1.Resize += new System.EventHandler(this.View1_Resize);
            // 
            // Title
            // 
            this.Title.Tag = constIniTitle;
            this.Title.Text = "タイトル";
            this.Title.Width = 314;
            // 
            // Pcsx2Path
            // 
            this.Pcsx2Path.Tag = constIniPcsx2Path;
            this.Pcsx2Path.Text = "本体";
            this.Pcsx2Path.Width = 64;
            // 
            // Memo1
            // 
            this.Memo1.Tag = constIniMemo1;
            this.Memo1.Text = "メモ１";
            this.Memo1.Width = 64;
            // 
            // Memo2
            // 
            this.Memo2.Tag = constIniMemo2;
            this.Memo2.Text = "メモ２";
            this.Memo2.Width = 64;
            // 
            // Memo3
            // 
            this.Memo3.Tag = constIniMemo3;
            this.Memo3.Text = "メモ３";
            this.Memo3.Width = 64;
            // 
            // Genre
            // 
            this.Genre.DisplayIndex = 6;
            this.Genre.Tag = constIniGenre;
            this.Genre.Text = "ジャンル";
            this.Genre.Width = 63;
            // 
            // Serial
            // 
            this.Serial.DisplayIndex = 7;
            this.Serial.Tag = constIniSerial;
            this.Serial.Text = "型番";
            this.Serial.Width = 62;
            // 
            // LastStart
            // 
            this.LastStart.DisplayIndex = 8;
            this.LastStart.Tag = constIniLastStart;
            this.LastStart.Text = "最終起動日時";
            this.LastStart.Width = 153;
            // 
            // SettingFolder
            // 
            this.SettingFolder.DisplayIndex = 9;
            this.SettingFolder.Tag = "SettingFolder";
            this.SettingFolder.Text = "設定フォルダ";
            this.SettingFolder.Width = 0;
            // 
            // MemcardGroup
            // 
            this.MemcardGroup.DisplayIndex = 5;
            this.MemcardGroup.Tag = constIniMemcardGroup;
            this.MemcardGroup.Text = "メモリグループ";
            this.MemcardGroup.Width = 64;
            // 
            // imageListLarge
            // 
            this.imageListLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            this.imageListLarge.ImageSize = new System.Drawing.Size(80, 80);
            this.imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // Panel1
            // 
            this.Panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Panel1.Controls.Add(this.splitContainer1);
            this.Panel1.Location = new System.Drawing.Point(2, 25);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(1125, 472);
            this.Panel1.TabIndex = 7;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.TView1);
            this.splitContainer1.Panel1MinSize = 0;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.View1);
            this.splitContainer1.Size = new System.Drawing.Size(1125, 472);
            this.splitContainer1.SplitterDistance = 208;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 1;
            this.splitContainer1.TabStop = false;
            // 
            // TView1
            // 
            this.TView1.AllowDrop = true;
            this.TView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TView1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.TView1.LabelEdit = true;
            this.TView1.Location = new System.Drawing.Point(0, 0);
            this.TView1.Name = "TView1";
            this.TView1.Size = new System.Drawing.Size(208, 472);
            this.TView1.TabIndex = 2;
            this.TView1.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TView1_BeforeLabelEdit);
            this.TView1.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.TView1_AfterLabelEdit);
            this.TView1.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.TView1_BeforeSelect);
            this.TView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TView1_AfterSelect);
            this.TView1.DragDrop += new System.Windows.Forms.DragEventHandler(this.TView1_DragDrop);
            this.TView1.DragEnter += new System.Windows.Forms.DragEventHandler(this.TView1_DragEnter);
            this.TView1.DragOver += new System.Windows.Forms.DragEventHandler(this.TView1_DragOver);
            this.TView1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TView1_KeyDown);
            this.TView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TView1_MouseDown);
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btNormalStart,
            this.btUpdateStart,
            this.toolStripSeparator1,
            this.btChangeProfile,
            this.btNewProfile,
            this.toolStripSeparator2,
            this.btDefaultProfile,
            this.toolStripSeparator3,
            this.btChangeTree,
            this.btChangeForm,
            this.toolStripSeparator4,
            this.btExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1130, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.TabStop = true;
            this.toolStrip1.Tag = "";
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btNormalStart
            // 
            this.btNormalStart.AutoSize = false;
            this.btNormalStart.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveLastConfigToolStripMenuItem});
            this.btNormalStart.Image = ((System.Drawing.Image)(resources.GetObject("btNormalStart.Image")));
            this.btNormalStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btNormalStart.Name = "btNormalStart";
            this.btNormalStart.Size = new System.Drawing.Size(136, 22);
            this.btNormalStart.Text = "Normal Start";
            this.btNormalStart.Click += new System.EventHandler(this.btNormalStart_Click);
            // 
            // saveLastConfigToolStripMenuItem
            // 
            this.saveLastConfigToolStripMenuItem.Enabled = false;
            this.saveLastConfigToolStripMenuItem.Name = "saveLastConfigToolStripMenuItem";
            this.saveLastConfigToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.saveLastConfigToolStripMenuItem.Text = "Save Last Config";
            this.saveLastConfigToolStripMenuItem.Click += new System.EventHandler(this.saveLastConfigToolStripMenuItem_Click);
            // 
            // btUpdateStart
            // 
            this.btUpdateStart.AutoSize = false;
            this.btUpdateStart.Image = ((System.Drawing.Image)(resources.GetObject("btUpdateStart.Image")));
            this.btUpdateStart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btUpdateStart.Name = "btUpdateStart";
            this.btUpdateStart.Size = new System.Drawing.Size(136, 22);
            this.btUpdateStart.Text = "Config save start";
            this.btUpdateStart.Click += new System.EventHandler(this.btUpdateStart_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btChangeProfile
            // 
            this.btChangeProfile.AutoSize = false;
            this.btChangeProfile.Image = ((System.Drawing.Image)(resources.GetObject("btChangeProfile.Image")));
            this.btChangeProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btChangeProfile.Name = "btChangeProfile";
            this.btChangeProfile.Size = new System.Drawing.Size(136, 22);
            this.btChangeProfile.Text = "Edit profile";
            this.btChangeProfile.Click += new System.EventHandler(this.btChangeProfile_Click);
            // 
            // btNewProfile
            // 
            this.btNewProfile.AutoSize = false;
            this.btNewProfile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btCreateProfilesFromIsoFolder,
            this.btCreateProfilesFromIsoFile});
            this.btNewProfile.Image = ((System.Drawing.Image)(resources.GetObject("btNewProfile.Image")));
            this.btNewProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btNewProfile.Name = "btNewProfile";
            this.btNewProfile.Size = new System.Drawing.Size(136, 22);
            this.btNewProfile.Text = "Create profile";
            this.btNewProfile.ButtonClick += new System.EventHandler(this.btNewProfile_Click);
            // 
            // btCreateProfilesFromIsoFolder
            // 
            this.btCreateProfilesFromIsoFolder.Name = "btCreateProfilesFromIsoFolder";
            this.btCreateProfilesFromIsoFolder.Size = new System.Drawing.Size(257, 22);
            this.btCreateProfilesFromIsoFolder.Text = "Create profiles from ISO Folder";
            this.btCreateProfilesFromIsoFolder.Click += new System.EventHandler(this.btCreateProfilesFromIsoFolder_Click);
            // 
            // btCreateProfilesFromIsoFile
            // 
            this.btCreateProfilesFromIsoFile.Name = "btCreateProfilesFromIsoFile";
            this.btCreateProfilesFromIsoFile.Size = new System.Drawing.Size(257, 22);
            this.btCreateProfilesFromIsoFile.Text = "Create profiles from ISO files";
            this.btCreateProfilesFromIsoFile.Click += new System.EventHandler(this.btCreateProfilesFromIsoFile_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btDefaultProfile
            // 
            this.btDefaultProfile.AutoSize = false;
            this.btDefaultProfile.Image = ((System.Drawing.Image)(resources.GetObject("btDefaultProfile.Image")));
            this.btDefaultProfile.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btDefaultProfile.Name = "btDefaultProfile";
            this.btDefaultProfile.Size = new System.Drawing.Size(136, 22);
            this.btDefaultProfile.Text = "Default setting";
            this.btDefaultProfile.Click += new System.EventHandler(this.btDefaultProfile_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btChangeTree
            // 
            this.btChangeTree.AutoSize = false;
            this.btChangeTree.Image = ((System.Drawing.Image)(resources.GetObject("btChangeTree.Image")));
            this.btChangeTree.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btChangeTree.Name = "btChangeTree";
            this.btChangeTree.Size = new System.Drawing.Size(136, 22);
            this.btChangeTree.Text = "Change tree view";
            this.btChangeTree.Click += new System.EventHandler(this.btChangeTree_Click);
            // 
            // btChangeForm
            // 
            this.btChangeForm.AutoSize = false;
            this.btChangeForm.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.SortByTitleToolStripMenuItem,
            this.SortByPCSX2PathToolStripMenuItem,
            this.SortByMemo1ToolStripMenuItem,
            this.SortByMemo2ToolStripMenuItem,
            this.SortByMemo3ToolStripMenuItem,
            this.SortByMemorycardGroupToolStripMenuItem,
            this.SortByGenreToolStripMenuItem,
            this.SortBySerialToolStripMenuItem,
            this.SortByLastStartToolStripMenuItem});
            this.btChangeForm.Image = ((System.Drawing.Image)(resources.GetObject("btChangeForm.Image")));
            this.btChangeForm.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btChangeForm.Name = "btChangeForm";
            this.btChangeForm.Size = new System.Drawing.Size(136, 20);
            this.btChangeForm.Text = "Change view";
            this.btChangeForm.ButtonClick += new System.EventHandler(this.btChangeForm_Click);
            // 
            // SortByTitleToolStripMenuItem
            // 
            this.SortByTitleToolStripMenuItem.Name = "SortByTitleToolStripMenuItem";
            this.SortByTitleToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortByTitleToolStripMenuItem.Text = "Title column sort";
            this.SortByTitleToolStripMenuItem.Click += new System.EventHandler(this.SortByTitleToolStripMenuItem_Click);
            // 
            // SortByPCSX2PathToolStripMenuItem
            // 
            this.SortByPCSX2PathToolStripMenuItem.Name = "SortByPCSX2PathToolStripMenuItem";
            this.SortByPCSX2PathToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortByPCSX2PathToolStripMenuItem.Text = "PCSX2 Path column sort";
            this.SortByPCSX2PathToolStripMenuItem.Click += new System.EventHandler(this.SortByPCSX2PathToolStripMenuItem_Click);
            // 
            // SortByMemo1ToolStripMenuItem
            // 
            this.SortByMemo1ToolStripMenuItem.Name = "SortByMemo1ToolStripMenuItem";
            this.SortByMemo1ToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortByMemo1ToolStripMenuItem.Text = "Memo1 column sort";
            this.SortByMemo1ToolStripMenuItem.Click += new System.EventHandler(this.SortByMemo1ToolStripMenuItem_Click);
            // 
            // SortByMemo2ToolStripMenuItem
            // 
            this.SortByMemo2ToolStripMenuItem.Name = "SortByMemo2ToolStripMenuItem";
            this.SortByMemo2ToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortByMemo2ToolStripMenuItem.Text = "Memo2 column sort";
            this.SortByMemo2ToolStripMenuItem.Click += new System.EventHandler(this.SortByMemo2ToolStripMenuItem_Click);
            // 
            // SortByMemo3ToolStripMenuItem
            // 
            this.SortByMemo3ToolStripMenuItem.Name = "SortByMemo3ToolStripMenuItem";
            this.SortByMemo3ToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortByMemo3ToolStripMenuItem.Text = "Memo3 column sort";
            this.SortByMemo3ToolStripMenuItem.Click += new System.EventHandler(this.SortByMemo3ToolStripMenuItem_Click);
            // 
            // SortByMemorycardGroupToolStripMenuItem
            // 
            this.SortByMemorycardGroupToolStripMenuItem.Name = "SortByMemorycardGroupToolStripMenuItem";
            this.SortByMemorycardGroupToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortByMemorycardGroupToolStripMenuItem.Text = "Memorycard Group column sort";
            this.SortByMemorycardGroupToolStripMenuItem.Click += new System.EventHandler(this.SortByMemorycardGroupToolStripMenuItem_Click);
            // 
            // SortByGenreToolStripMenuItem
            // 
            this.SortByGenreToolStripMenuItem.Name = "SortByGenreToolStripMenuItem";
            this.SortByGenreToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortByGenreToolStripMenuItem.Text = "Genre column sort";
            this.SortByGenreToolStripMenuItem.Click += new System.EventHandler(this.SortByGenreToolStripMenuItem_Click);
            // 
            // SortBySerialToolStripMenuItem
            // 
            this.SortBySerialToolStripMenuItem.Name = "SortBySerialToolStripMenuItem";
            this.SortBySerialToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortBySerialToolStripMenuItem.Text = "Serial column sort";
            this.SortBySerialToolStripMenuItem.Click += new System.EventHandler(this.SortBySerialToolStripMenuItem_Click);
            // 
            // SortByLastStartToolStripMenuItem
            // 
            this.SortByLastStartToolStripMenuItem.Name = "SortByLastStartToolStripMenuItem";
            this.SortByLastStartToolStripMenuItem.Size = new System.Drawing.Size(259, 22);
            this.SortByLastStartToolStripMenuItem.Text = "Last Start Date column sort";
            this.SortByLastStartToolStripMenuItem.Click += new System.EventHandler(this.SortByLastStartToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // btExit
            // 
            this.btExit.AutoSize = false;
            this.btExit.Image = ((System.Drawing.Image)(resources.GetObject("btExit.Image")));
            this.btExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btExit.Name = "btExit";
            this.btExit.Size = new System.Drawing.Size(136, 22);
            this.btExit.Text = "Exit";
            this.btExit.Click += new System.EventHandler(this.btExit_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 3;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // timer2
            // 
            this.timer2.Interval = 15;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // searchPanel
            // 
            this.searchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchPanel.Controls.Add(this.panel2);
            this.searchPanel.Controls.Add(this.labelSeachresult);
            this.searchPanel.Controls.Add(this.searchTextBox);
            this.searchPanel.Location = new System.Drawing.Point(0, 567);
            this.searchPanel.Name = "searchPanel";
            this.searchPanel.Size = new System.Drawing.Size(1130, 27);
            this.searchPanel.TabIndex = 3;
            this.searchPanel.Visible = false;
            // 
            // panel2
            // 
            this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.panel2.Controls.Add(this.toolStrip2);
            this.panel2.Location = new System.Drawing.Point(1015, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(112, 23);
            this.panel2.TabIndex = 3;
            // 
            // toolStrip2
            // 
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btNext,
            this.btLast,
            this.btColumn,
            this.btClose});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.Size = new System.Drawing.Size(112, 25);
            this.toolStrip2.TabIndex = 0;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // btNext
            // 
            this.btNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btNext.Image = ((System.Drawing.Image)(resources.GetObject("btNext.Image")));
            this.btNext.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btNext.Name = "btNext";
            this.btNext.Size = new System.Drawing.Size(23, 22);
            this.btNext.Text = "Next";
            this.btNext.Click += new System.EventHandler(this.btSearchNext_Click);
            // 
            // btLast
            // 
            this.btLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btLast.Image = ((System.Drawing.Image)(resources.GetObject("btLast.Image")));
            this.btLast.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btLast.Name = "btLast";
            this.btLast.Size = new System.Drawing.Size(23, 22);
            this.btLast.Text = "last";
            this.btLast.Click += new System.EventHandler(this.btSearchLast_Click);
            // 
            // btColumn
            // 
            this.btColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btColumn.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MIsearchTitle,
            this.MIsearchMemo1,
            this.MIsearchMemo2,
            this.MIsearchMemo3,
            this.MIsearchMemoryCardGroup,
            this.MIsearchGenre,
            this.MIsearchSerial});
            this.btColumn.Image = ((System.Drawing.Image)(resources.GetObject("btColumn.Image")));
            this.btColumn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btColumn.Name = "btColumn";
            this.btColumn.Size = new System.Drawing.Size(32, 22);
            this.btColumn.Text = constIniColumn;
            // 
            // MIsearchTitle
            // 
            this.MIsearchTitle.Checked = true;
            this.MIsearchTitle.CheckOnClick = true;
            this.MIsearchTitle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.MIsearchTitle.Name = "MIsearchTitle";
            this.MIsearchTitle.Size = new System.Drawing.Size(192, 22);
            this.MIsearchTitle.Text = constIniTitle;
            // 
            // MIsearchMemo1
            // 
            this.MIsearchMemo1.CheckOnClick = true;
            this.MIsearchMemo1.Name = "MIsearchMemo1";
            this.MIsearchMemo1.Size = new System.Drawing.Size(192, 22);
            this.MIsearchMemo1.Text = constIniMemo1;
            // 
            // MIsearchMemo2
            // 
            this.MIsearchMemo2.CheckOnClick = true;
            this.MIsearchMemo2.Name = "MIsearchMemo2";
            this.MIsearchMemo2.Size = new System.Drawing.Size(192, 22);
            this.MIsearchMemo2.Text = constIniMemo2;
            // 
            // MIsearchMemo3
            // 
            this.MIsearchMemo3.CheckOnClick = true;
            this.MIsearchMemo3.Name = "MIsearchMemo3";
            this.MIsearchMemo3.Size = new System.Drawing.Size(192, 22);
            this.MIsearchMemo3.Text = constIniMemo3;
            // 
            // MIsearchMemoryCardGroup
            // 
            this.MIsearchMemoryCardGroup.CheckOnClick = true;
            this.MIsearchMemoryCardGroup.Name = "MIsearchMemoryCardGroup";
            this.MIsearchMemoryCardGroup.Size = new System.Drawing.Size(192, 22);
            this.MIsearchMemoryCardGroup.Text = "Memory Card Group";
            // 
            // MIsearchGenre
            // 
            this.MIsearchGenre.CheckOnClick = true;
            this.MIsearchGenre.Name = "MIsearchGenre";
            this.MIsearchGenre.Size = new System.Drawing.Size(192, 22);
            this.MIsearchGenre.Text = constIniGenre;
            // 
            // MIsearchSerial
            // 
            this.MIsearchSerial.CheckOnClick = true;
            this.MIsearchSerial.Name = "MIsearchSerial";
            this.MIsearchSerial.Size = new System.Drawing.Size(192, 22);
            this.MIsearchSerial.Text = constIniSerial;
            // 
            // btClose
            // 
            this.btClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btClose.Image = ((System.Drawing.Image)(resources.GetObject("btClose.Image")));
            this.btClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btClose.Name = "btClose";
            this.btClose.Size = new System.Drawing.Size(23, 22);
            this.btClose.Text = "Close";
            this.btClose.Click += new System.EventHandler(this.btSearchClose_Click);
            // 
            // labelSeachresult
            // 
            this.labelSeachresult.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSeachresult.BackColor = System.Drawing.SystemColors.Window;
            this.labelSeachresult.Location = new System.Drawing.Point(913, 6);
            this.labelSeachresult.Name = "labelSeachresult";
            this.labelSeachresult.Size = new System.Drawing.Size(87, 16);
            this.labelSeachresult.TabIndex = 2;
            this.labelSeachresult.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // searchTextBox
            // 
            this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.searchTextBox.Location = new System.Drawing.Point(3, 4);
            this.searchTextBox.Name = "searchTextBox";
            this.searchTextBox.Size = new System.Drawing.Size(1006, 19);
            this.searchTextBox.TabIndex = 0;
            this.searchTextBox.TextChanged += new System.EventHandler(this.searchTextBox_TextChanged);
            // 
            // timer3
            // 
            this.timer3.Interval = 80;
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // timer4
            // 
            this.timer4.Tick += new System.EventHandler(this.timer4_Tick);
            // 
            // ImagePanel
            // 
            this.ImagePanel.BackColor = System.Drawing.SystemColors.Window;
            this.ImagePanel.Location = new System.Drawing.Point(12, 503);
            this.ImagePanel.Name = "ImagePanel";
            this.ImagePanel.Size = new System.Drawing.Size(1114, 62);
            this.ImagePanel.TabIndex = 8;
            this.ImagePanel.Visible = false;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1130, 599);
            this.Controls.Add(this.dummyPictureBox);
            this.Controls.Add(this.ImagePanel);
            this.Controls.Add(this.searchPanel);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.Panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PS2Lunch";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResizeEnd += new System.EventHandler(this.Form1_ResizeEnd);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyUp);
            ((System.ComponentModel.ISupportInitialize)(this.dummyPictureBox)).EndInit();
            this.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.searchPanel.ResumeLayout(false);
            this.searchPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
