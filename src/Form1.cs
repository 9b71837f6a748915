/*
 * A launcher window that either builds its full interface or, when started with a command-line
 * argument, stays hidden and minimized and starts timer4. Per-profile data sit in lists that share
 * one index, and each View1 item carries that index in the Tag of its first subitem. A profile's
 * categories are kept in listTree as category paths, each prefixed by three backslashes. The
 * category tree handlers edit those strings, save each changed profile with WriteSubSettingINI and
 * rebuild NodesAll. The image strip is laid out by View1SizeSetting, and a hovered preview is
 * shown enlarged through an owner-drawn tooltip on dummyPictureBox.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections;
using System.Security.Principal;
using System.Collections.Generic;
using System.Reflection;
using System.Drawing;
using System.Management;
//Version1.3.3

namespace PS2Lunch
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Width and height of the square large icons; the constructor applies it to
        /// imageListLarge.
        /// </summary>
        private int constLargeImageSize = 80;
        private string constMyDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\PCSX2";
        private int[] constColumnWidthNo = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        private int lastSelectedRow = -1;
        private ListViewItemComparer view1Sorter = new ListViewItemComparer(0);
        /// <summary>
        /// Sixteen preview boxes, created only when no argument is given. View1SizeSetting and the
        /// tooltip handlers walk all of them.
        /// </summary>
        private PictureBox[] pbImages = new PictureBox[16];
        private string[] pbFiles = new string[16];
        /// <summary>
        /// Captured once at construction, so the settings folder path built from it does not follow
        /// later changes of the working directory.
        /// </summary>
        private string nowDirectory = Directory.GetCurrentDirectory();
        private string bkpDirectory = Directory.GetCurrentDirectory() + "\\bkp";
        private Point mouseDownPoint = Point.Empty;
        private string selectedTree = "";
        private bool isInitialProfileRead = true;
        private ArrayList backupMemcardsFilesSrc = new ArrayList();
        private ArrayList backupMemcardsFilesDest = new ArrayList();
        private ArrayList bkpFolder = new ArrayList();
        /// <summary>
        /// This list and the ones below hold one entry per profile at the same index: the handlers
        /// read listTitle[i], listTree[i] and listDelFG[i] with one i below ProfileNo.
        /// </summary>
        private List<string> listTitle = new List<string>();
        private List<string> listPCSX2Path = new List<string>();
        private List<string> listMemo1 = new List<string>();
        private List<string> listMemo2 = new List<string>();
        private List<string> listMemo3 = new List<string>();
        private List<string> listMemcardGroup = new List<string>();
        private List<string> listGenre = new List<string>();
        private List<string> listSerial = new List<string>();
        /// <summary>
        /// Compared as plain strings in the constructor, so the most recent start is found only if
        /// the stored text sorts in time order.
        /// </summary>
        private List<string> listLastStart = new List<string>();
        private List<string> listSettingDir = new List<string>();
        /// <summary>
        /// Only profiles whose entry is "0" get categories added by addAllUncategorizedGames.
        /// </summary>
        private List<string> listDelFG = new List<string>();
        /// <summary>
        /// Each entry is a run of category paths, each prefixed by three backslashes, e.g.
        /// "\\\A\\\B\C" for categories A and B\C. Inside a path, levels are split by the tree's
        /// single backslash.
        /// </summary>
        private List<string> listTree = new List<string>();
        private List<int> listImageListIdx = new List<int>();
        /// <summary>
        /// Full paths of every node below the top-level nodes except the first, in pre-order.
        /// nodesAllMake rebuilds it after each tree change.
        /// </summary>
        private List<string> NodesAll = new List<string>();
        private List<string> listMemorycardAutoExport = new List<string>();
        private List<bool> listChangeResolution = new List<bool>();
        private List<int> listResWidth = new List<int>();
        private List<int> listResHeight = new List<int>();
        private List<int> listResFrequency = new List<int>();
        private List<int> listResBitsPerPel = new List<int>();
        private List<string> listReadImage = new List<string>();
        private string wkSerial = "";
        private bool TView1MouseDownFlg = true;
        /// <summary>
        /// First command-line argument; its presence switches the form into hidden mode.
        /// </summary>
        private string RunGameName = "";

        /// <summary>
        /// LocalizedMsgInit runs first because every caption set below comes from LocalizedMsg. The
        /// preview boxes are added before InitializeComponent. The settings folder is ensured
        /// before ReadInifile and ReadProfiles, and the latest-started row is chosen only after
        /// those reads.
        /// </summary>
        public Form1(string[] args)
        {
            string vStr1;
            string Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string V1 = Version.Substring(0, Version.IndexOf("."));
            string V2 = Version.Substring(V1.Length + 1, Version.Substring(V1.Length + 1).IndexOf("."));
            string V3 = Version.Substring(V1.Length + 1 + V2.Length + 1, Version.Substring(V1.Length + 1 + V2.Length + 1).IndexOf("."));
            LocalizedMsgInit();
            if (args.Length == 0)
            {
                RunWithArgument = false;
            }
            else
            {
                RunWithArgument = true;
                RunGameName = args[0];
                ShowInTaskbar = false;
            }
            if (RunWithArgument == false)
            {
                for (int i = 0; i < pbImages.Length; i++)
                {
                    pbImages[i] = new PictureBox();
                    pbImages[i].Location = new Point(2, constOpenBottom-100);
                    pbImages[i].Size = new Size(128, constImageSizeY);
                    pbImages[i].SizeMode = PictureBoxSizeMode.Zoom;
                    pbImages[i].Visible = false;
                    Controls.Add(pbImages[i]);
                }
            }
            InitializeComponent();
            Text = Text + " " + V1 + "." + V2 + (V3 == "0" ? "" : ((char)('a' + int.Parse(V3) - 1)).ToString());
            Visible = false;
            Location = new Point(-DesktopLocation.X, -DesktopLocation.Y);
            ClientSize = new Size(ClientSize.Width, constOpenBottom);
            if (RunWithArgument == false)
            {
                // The height the form's client area has beyond Panel1 at the opening height.
                // View1SizeSetting subtracts it to size Panel1.
                vPadding = constOpenBottom - Panel1.Height;
                vOpen = false;
                // With vOpen false and the client height just set to constOpenBottom,
                // View1SizeSetting shrinks the client height to 506 (to 0 below 100), unless the
                // window is maximized.
                View1SizeSetting(true);
                // Attached after the initial sizing, so those size changes do not reach
                // Form1_Resize.
                this.Resize += new EventHandler(Form1_Resize);
                btNormalStart.Text = LocalizedMsg.buttonNormalStart;
                btUpdateStart.Text = LocalizedMsg.buttonSettingStart;
                btChangeProfile.Text = LocalizedMsg.buttonChangeSetting;
                btNewProfile.Text = LocalizedMsg.buttonNewSetting;
                btChangeTree.Text = LocalizedMsg.buttonChangeTree;
                btDefaultProfile.Text = LocalizedMsg.buttonDefaultSetting;
                btChangeForm.Text = LocalizedMsg.buttonChangeView;
                btExit.Text  = LocalizedMsg.buttonExit;
                btCreateProfilesFromIsoFolder.Text = LocalizedMsg.buttonCreateProfilesFromIsoFolder;
                btCreateProfilesFromIsoFile.Text = LocalizedMsg.buttonCreateProfilesFromIsoFile;
                SortByTitleToolStripMenuItem.Text = LocalizedMsg.stripMenuSortByTitle;
                SortByPCSX2PathToolStripMenuItem.Text= LocalizedMsg.stripMenuSortByPCSX2Path;
                SortByMemo1ToolStripMenuItem.Text= LocalizedMsg.stripMenuSortByMemo1;
                SortByMemo2ToolStripMenuItem.Text= LocalizedMsg.stripMenuSortByMemo2;
                SortByMemo3ToolStripMenuItem.Text= LocalizedMsg.stripMenuSortByMemo3;
                SortByMemorycardGroupToolStripMenuItem.Text= LocalizedMsg.stripMenuSortByMemorycardGroup;
                SortByGenreToolStripMenuItem.Text= LocalizedMsg.stripMenuSortByGenre;
                SortBySerialToolStripMenuItem.Text= LocalizedMsg.stripMenuSortBySerial;
                SortByLastStartToolStripMenuItem.Text= LocalizedMsg.stripMenuSortByLastStart;
                View1.Columns[0].Text= LocalizedMsg.columnTitle;
                View1.Columns[1].Text= LocalizedMsg.columnPcsx2Path;
                View1.Columns[2].Text= LocalizedMsg.columnMemo1;
                View1.Columns[3].Text= LocalizedMsg.columnMemo2;
                View1.Columns[4].Text= LocalizedMsg.columnMemo3;
                View1.Columns[5].Text= LocalizedMsg.columnGenre;
                View1.Columns[6].Text= LocalizedMsg.columnSerial;
                View1.Columns[7].Text= LocalizedMsg.columnLastStart;
                View1.Columns[8].Text= LocalizedMsg.columnSettingFolder;
                View1.Columns[9].Text = LocalizedMsg.columnMemcardGroup;
                imageListLarge.ImageSize = new Size(constLargeImageSize, constLargeImageSize);
                saveLastConfigToolStripMenuItem.Text = LocalizedMsg.stripMenuSaveLastConfig;
                MIsearchTitle.Text = LocalizedMsg.columnTitle;
                MIsearchMemo1.Text = LocalizedMsg.columnMemo1;
                MIsearchMemo2.Text = LocalizedMsg.columnMemo2;
                MIsearchMemo3.Text = LocalizedMsg.columnMemo3;
                MIsearchSerial.Text = LocalizedMsg.columnSerial;
                MIsearchGenre.Text = LocalizedMsg.columnGenre;
                MIsearchMemoryCardGroup.Text = LocalizedMsg.columnMemcardGroup;
                btNext.Text = LocalizedMsg.buttonNext;
                btLast.Text = LocalizedMsg.buttonLast;
                btColumn.Text = LocalizedMsg.buttonColumn;
                btClose.Text = LocalizedMsg.buttonClose;
            }

            // A plain file with the settings folder's name blocks creating the folder, so the
            // program stops with exit code -1.
            if (File.Exists(nowDirectory + constSettingFolder))
            {
                MessageBox.Show(LocalizedMsg.msgSettingFileAlreadyExist,
                    LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), constEnumError));
                Environment.Exit(-1);
            }
            // If the folder cannot be created, the program exits with -1 before any settings are
            // read.
            if (Directory.Exists(nowDirectory + constSettingFolder) == false)
            {
                try
                {
                    Directory.CreateDirectory(nowDirectory + constSettingFolder);
                }
                catch
                {
                    MessageBox.Show(LocalizedMsg.msgCannotCreateSettingFolder,
                        LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse(typeof(MessageBoxIcon), constEnumError));
                    Environment.Exit(-1);
                }
            }
            if (RunWithArgument == false)
            {
                toolTip1.OwnerDraw = true;
                toolTip1.Draw += new DrawToolTipEventHandler(toolTip1_Draw);
                toolTip1.Popup += new PopupEventHandler(toolTip1_Popup);
                // A ToolTip raises Popup only for controls that have tip text, so each preview box
                // gets a placeholder.
                for (int i = 0; i < 16; i++)
                {
                    toolTip1.SetToolTip(pbImages[i], "0");
                }
                // The all-games root stays at index 0. nodesAllMake starts at index 1, so the root
                // is never listed as a category.
                TView1.Nodes.Add(LocalizedMsg.treeAllGames);
                TView1.SelectedNode = TView1.Nodes[0];
                TView1.ContextMenuStrip = new ContextMenuStrip();
                TView1.ContextMenuStrip.Items.Add(LocalizedMsg.treeMenuCreateNode);
                TView1.ContextMenuStrip.Items.Add(LocalizedMsg.treeMenuCreateSubNode);
                TView1.ContextMenuStrip.Items.Add(LocalizedMsg.treeMenuAddUncategorized);
                TView1.ContextMenuStrip.Items.Add(LocalizedMsg.treeMenuDeleteNode);
                // These handlers are bound by position, so they must follow the order of the Add
                // calls above.
                TView1.ContextMenuStrip.Items[0].Click += new EventHandler(createNode);
                TView1.ContextMenuStrip.Items[1].Click += new EventHandler(createSubNode);
                TView1.ContextMenuStrip.Items[2].Click += new EventHandler(addAllUncategorizedGames);
                TView1.ContextMenuStrip.Items[3].Click += new EventHandler(deleteNode);
            }
            ReadInifile();
            ReadProfiles();
            if (RunWithArgument == false)
            {
                timer1.Enabled = true;
                // The root is renamed to "\r" just for the sort so that it stays ahead of the
                // categories. Sorted is then switched off so that later nodes keep insertion
                // order, and the real caption is restored.
                TView1.Nodes[0].Text = "\r";
                TView1.Sort();
                TView1.Sorted = false;
                TView1.Nodes[0].Text = LocalizedMsg.treeAllGames;
                Visible = true;
                View1.ContextMenuStrip = new ContextMenuStrip();
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonNormalStart);
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonSettingStart);
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.stripMenuSaveLastConfig);
                View1.ContextMenuStrip.Items.Add("-");
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonChangeSetting);
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonNewSetting);
                View1.ContextMenuStrip.Items.Add("-");
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.menuDeleteSetting);
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.menuDeleteTree);
                View1.ContextMenuStrip.Items.Add("-");
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonDefaultSetting);
                View1.ContextMenuStrip.Items.Add("-");
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonChangeTree);
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonChangeView);
                View1.ContextMenuStrip.Items.Add("-");
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.menuOpenExplorer);
                View1.ContextMenuStrip.Items.Add("-");
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonCreateProfilesFromIsoFolder);
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonCreateProfilesFromIsoFile);
                View1.ContextMenuStrip.Items.Add("-");
                View1.ContextMenuStrip.Items.Add(LocalizedMsg.buttonCreateExefile);
                // Each "-" entry becomes a separator that still takes an index, which is why the
                // handler indexes skip 3, 6, 9, 11, 14, 16 and 19. Adding an item shifts every
                // later index.
                View1.ContextMenuStrip.Items[0].Click += new EventHandler(btNormalStart_Click);
                View1.ContextMenuStrip.Items[1].Click += new EventHandler(btUpdateStart_Click);
                View1.ContextMenuStrip.Items[2].Click += new EventHandler(saveLastConfigToolStripMenuItem_Click);
                View1.ContextMenuStrip.Items[2].Enabled = false;
                View1.ContextMenuStrip.Items[4].Click += new EventHandler(btChangeProfile_Click);
                View1.ContextMenuStrip.Items[5].Click += new EventHandler(btNewProfile_Click);
                View1.ContextMenuStrip.Items[7].Click += new EventHandler(btDeleteProfile_Click);
                View1.ContextMenuStrip.Items[8].Click += new EventHandler(btDeleteTree_Click);
                View1.ContextMenuStrip.Items[10].Click += new EventHandler(btDefaultProfile_Click);
                View1.ContextMenuStrip.Items[12].Click += new EventHandler(btChangeTree_Click);
                View1.ContextMenuStrip.Items[13].Click += new EventHandler(btChangeForm_Click);
                View1.ContextMenuStrip.Items[15].Click += new EventHandler(btOpenExplorer_Click);
                View1.ContextMenuStrip.Items[17].Click += new EventHandler(btCreateProfilesFromIsoFolder_Click);
                View1.ContextMenuStrip.Items[18].Click += new EventHandler(btCreateProfilesFromIsoFile_Click);
                View1.ContextMenuStrip.Items[20].Click += new EventHandler(btCreateExefile_Click);
                BackColor = System.Drawing.SystemColors.InactiveCaptionText;
                // Each pass moves every channel a quarter of the remaining way to 255, e.g. 0 → 63
                // → 111 → 147 → 174. The loop stops once all three channels reach
                // CommonConfig.Light.
                while (BackColor.B < CommonConfig.Light ||
                    BackColor.R < CommonConfig.Light ||
                    BackColor.G < CommonConfig.Light)
                {
                    BackColor = Color.FromArgb(
                        (255 - BackColor.R) / 4 + BackColor.R,
                        (255 - BackColor.G) / 4 + BackColor.G,
                        (255 - BackColor.B) / 4 + BackColor.B);
                }
                View1.MultiSelect = true;
                // Starting from "" means rows with an empty last-start value are never chosen. On
                // a tie the earlier row is kept because only a strictly greater value replaces it.
                vStr1 = "";
                int lastselectedrow = -1;
                for (int i = 0; i < View1.Items.Count; i++)
                {
                    int tag = int.Parse(View1.Items[i].SubItems[0].Tag.ToString());
                    if (string.Compare(vStr1, listLastStart[tag]) < 0)
                    {
                        lastselectedrow = i;
                        vStr1 = listLastStart[tag];
                    }
                }
                if (lastselectedrow >= 0)
                {
                    View1.Items[lastselectedrow].Selected = true;
                }
                SetViewItems();
                SetView(View1.View);
                // Sorting after the row is selected keeps the selection on that item.
                // EnsureVisible runs afterwards so that it scrolls to the item's sorted position.
                View1.Sort();
                if (View1.SelectedItems.Count > 0)
                {
                    View1.SelectedItems[0].EnsureVisible();
                    View1.SelectedItems[0].Focused = true;
                }
                toolStrip1.ShowItemToolTips = false;
                saveLastConfigToolStripMenuItem.Enabled = false;
                View1.ContextMenuStrip.Items[2].Enabled = false;
                ChangeFont();
                View1.Focus();
            }
            else
            {
                // Hidden mode skips all UI setup and leaves further work to timer4.
                Visible = false;
                WindowState = FormWindowState.Minimized;
                timer4.Start();
            }
        }

        /// <summary>
        /// A pre-order walk: nodeno -1 records the node and continues with its first child, while
        /// any other value visits that child and then the next sibling. For A with children B and C
        /// it adds "A", "A\B", "A\C". Recursion goes as deep as the number of siblings as well as
        /// the tree depth.
        /// </summary>
        private void GetNext(TreeNode parentNode, int nodeno)
        {
            if (nodeno == -1)
            {
                NodesAll.Add(parentNode.FullPath);
                GetNext(parentNode, nodeno + 1);
                return;
            }
            if (parentNode.Nodes.Count > nodeno)
            {
                GetNext(parentNode.Nodes[nodeno], -1);
                GetNext(parentNode, nodeno + 1);
            }
        }

        private void nodesAllMake()
        {
            NodesAll.Clear();
            for (int i = 1; i < TView1.Nodes.Count; i++)
            {
                GetNext(TView1.Nodes[i], -1);
            }
        }

        /// <summary>
        /// Adds a top-level node and renames it "… (1)", "… (2)" and so on until its path matches
        /// no earlier top-level node. If "New" and "New (1)" exist it ends as "New (2)". The node
        /// then opens for label editing, and the tree menu stays disabled during the edit.
        /// </summary>
        private void createNode(object sender, EventArgs e)
        {
            int newIndex = TView1.Nodes.Count;
            TView1.Nodes.Add(LocalizedMsg.treeMenuNewNode);
            int suffix = 1;
            while (true)
            {
                int i;
                for (i = 0; i < newIndex; i++)
                {
                    if (TView1.Nodes[i].FullPath == TView1.Nodes[newIndex].FullPath)
                    {
                        break;
                    }
                }
                if (i >= newIndex)
                {
                    break;
                }
                TView1.Nodes[newIndex].Text = LocalizedMsg.treeMenuNewNode + " (" + suffix.ToString() + ")";
                suffix++;
            }
            EditNode = TView1.Nodes[newIndex];
            TView1.SelectedNode = TView1.Nodes[newIndex];
            TView1.LabelEdit = true;
            TView1.Nodes[newIndex].BeginEdit();
            TView1.ContextMenuStrip.Enabled = false;
        }

        /// <summary>
        /// The search starts at index 1 so that the leading three-backslash marker is skipped. For
        /// "\\\A\\\B\C" the result is "\\\A". With no second marker the whole string is returned.
        /// </summary>
        private string getFirstNodePath(string src)
        {
            string result;
            if (src.IndexOf("\\\\\\", 1) != -1)
            {
                result = src.Substring(0, src.IndexOf("\\\\\\", 1));
            }
            else
            {
                result = src;
            }
            return result;
        }

        /// <summary>
        /// Returns the segment that begins three characters after NowPath's length and runs to the
        /// next backslash. For NowPath "A" and FullPath "A\\\B\C" scanning starts at index 4 and
        /// returns "B". A FullPath shorter than that start gives "".
        /// </summary>
        private string getNodeChild(string FullPath, string NowPath)
        {
            if (FullPath.Length < NowPath.Length + 3)
            {
                return "";
            }
            if (FullPath.IndexOf("\\", NowPath.Length + 3) == -1)
            {
                return FullPath.Substring(NowPath.Length + 3);
            }
            return FullPath.Substring(NowPath.Length + 3, FullPath.IndexOf("\\", NowPath.Length + 3) - NowPath.Length - 3);
        }

        private void deleteNode(object sender, EventArgs e)
        {
            // Every profile is scanned, and only those whose string changed are written back.
            // Tracing "\\\A\\\AB\\\A\X" with A deleted gives "\\\AB". Any text with no marker left
            // in it is not carried over.
            for (int i = 0; i < ProfileNo; i++)
            {
                string rest = listTree[i];
                string newTree = "";
                while (rest.IndexOf("\\\\\\") != -1)
                {
                    string first = getFirstNodePath(rest);
                    rest = rest.Substring(first.Length);
                    // The leading separator and a "\" appended to both sides keep deleting "A" from
                    // also dropping an entry for "AB" or "B\A".
                    if ((first + "\\").IndexOf("\\\\\\" + nowSelectedNode.FullPath + "\\") != -1)
                    {
                        first = "";
                    }
                    newTree += first;
                }
                if (newTree != listTree[i])
                {
                    listTree[i] = newTree;
                    WriteSubSettingINI(i);
                }
            }
            // The node is removed only after the loop because the loop reads its FullPath.
            nowSelectedNode.Remove();
            nodesAllMake();
        }

        /// <summary>
        /// The check runs against the top-level ancestor of the selected node. For selected "A\B" a
        /// profile with "\\\X" becomes "\\\X\\\A\B", while one already in "\\\A\C" counts as
        /// categorized and is skipped.
        /// </summary>
        private void addAllUncategorizedGames(object sender, EventArgs e)
        {
            string rootPath = "";
            if (nowSelectedNode.Parent == null)
            {
                rootPath = "\\\\\\" + nowSelectedNode.FullPath;
            }
            else
            {
                rootPath = "\\\\\\" + nowSelectedNode.FullPath.Substring(0, nowSelectedNode.FullPath.IndexOf("\\"));
            }
            Form5 progress = new Form5();
            progress.Visible = true;
            for (int i = 0; i < ProfileNo; i++)
            {
                if (listDelFG[i] == "0")
                {
                    progress.labelINI = listTitle[i];
                    // Refresh repaints the progress form while this loop keeps the message loop
                    // busy.
                    progress.Refresh();
                    if ((listTree[i] + "\\").IndexOf(rootPath + "\\") == -1)
                    {
                        listTree[i] = listTree[i] + "\\\\\\" + nowSelectedNode.FullPath;
                        setView(i);
                        WriteSubSettingINI(i);
                    }
                }
            }
            progress.Dispose();
            nodesAllMake();
            SetViewItems();
            SetView(View1.View);
        }

        /// <summary>
        /// Works like createNode but among the selected node's children. Because siblings share the
        /// parent path, comparing FullPath amounts to comparing their text.
        /// </summary>
        private void createSubNode(object sender, EventArgs e)
        {
            int newIndex = nowSelectedNode.Nodes.Count;
            nowSelectedNode.Nodes.Add(LocalizedMsg.treeMenuNewNode);
            int suffix = 1;
            while (true)
            {
                int i;
                for (i = 0; i < newIndex; i++)
                {
                    if (nowSelectedNode.Nodes[i].FullPath == nowSelectedNode.Nodes[newIndex].FullPath)
                    {
                        break;
                    }
                }
                if (i >= newIndex)
                {
                    break;
                }
                nowSelectedNode.Nodes[newIndex].Text = LocalizedMsg.treeMenuNewNode + " (" + suffix.ToString() + ")";
                suffix++;
            }
            EditNode = nowSelectedNode.Nodes[newIndex];
            TView1.SelectedNode = EditNode;
            EditNode.BeginEdit();
            TView1.ContextMenuStrip.Enabled = false;
        }

        private void View1SizeSetting(bool vNow)
        {
            int searchHeight = 0;
            // vNow true with vOpen false shrinks the client height by constOpenBottom - 506. vOpen
            // true with vNow false grows it by the same amount, capped so that the outer height
            // fills the screen's working area. Other combinations and a maximized window keep the
            // size.
            if (vOpen == false && vNow)
            {
                if (WindowState != FormWindowState.Maximized)
                {
                    if (ClientSize.Height < 100)
                    {
                        ClientSize = new Size(ClientSize.Width, 0);
                    }
                    else
                    {
                        ClientSize = new Size(ClientSize.Width, ClientSize.Height - constOpenBottom + 506);
                    }
                }
            }
            else if (vOpen && vNow == false && WindowState != FormWindowState.Maximized)
            {
                if (Screen.GetWorkingArea(this).Height <= Height + constOpenBottom - 506)
                {
                    ClientSize = new Size(ClientSize.Width, ClientSize.Height - Height + Screen.GetWorkingArea(this).Height);
                }
                else
                {
                    ClientSize = new Size(ClientSize.Width, ClientSize.Height + constOpenBottom - 506);
                }
            }
            // The search bar takes 27 pixels under the 25-pixel top strip, so Panel1 starts at 52
            // when it is shown and at 25 otherwise.
            if (searchPanel.Visible)
            {
                searchHeight = 27;
            }
            else
            {
                searchHeight = 0;
            }
            if (vOpen == false)
            {
                ImagePanel.Visible = false;
                // When the image strip is closed, Panel1 also takes the constOpenBottom - 506
                // pixels that the strip would use. Any negative height is clamped to 0.
                if (ClientSize.Height - vPadding + constOpenBottom - 506 - searchHeight > 0)
                {
                    Panel1.Top = 25 + searchHeight;
                    Panel1.Size = new Size(Panel1.Size.Width, ClientSize.Height - vPadding + constOpenBottom - 506 - searchHeight);
                }
                else
                {
                    Panel1.Top = 25 + searchHeight;
                    Panel1.Size = new Size(Panel1.Size.Width, 0);
                }
                searchPanel.Top = 25;
            }
            else
            {
                if (ClientSize.Height - vPadding - searchHeight > 0)
                {
                    Panel1.Top = 25 + searchHeight;
                    Panel1.Size = new Size(Panel1.Size.Width, ClientSize.Height - vPadding - searchHeight);
                }
                else
                {
                    Panel1.Top = 25 + searchHeight;
                    Panel1.Size = new Size(Panel1.Size.Width, 0);
                }
                searchPanel.Top = 25;
                int imageRight = 0;
                // Finds the right edge of the rightmost visible preview plus a 5-pixel gap. The
                // image panel fills the width from there, 4 pixels under Panel1.
                for (int i = 0; i < pbImages.Length; i++)
                {
                    if (pbImages[i].Visible && imageRight <= pbImages[i].Location.X)
                    {
                        imageRight = pbImages[i].Location.X + pbImages[i].Width + 5;
                    }
                }
                ImagePanel.Location = new Point(imageRight, Panel1.Location.Y + Panel1.Size.Height + 4);
                ImagePanel.Size = new Size(Panel1.Size.Width - imageRight, constImageSizeY);
                ImagePanel.Visible = true;
            }
            // Preview boxes follow Panel1's bottom even when the strip is hidden, so they are
            // already in place when it opens.
            for (int i = 0; i < pbImages.Length; i++)
            {
                pbImages[i].Location = new Point(pbImages[i].Location.X, Panel1.Location.Y + Panel1.Size.Height + 4);
            }
        }

        private void toolTip1_Popup(object sender, PopupEventArgs e)
        {
            // The tip drawn for dummyPictureBox is sized to its image so that toolTip1_Draw can
            // paint the image at its natural size.
            if (e.AssociatedControl == dummyPictureBox)
            {
                e.ToolTipSize = dummyPictureBox.Image.Size;
                return;
            }
            for (int i = 0; i < 16; i++)
            {
                if (e.AssociatedControl == pbImages[i])
                {
                    dummyPictureBox.Visible = false;
                    dummyPictureBox.Image = pbImages[i].Image;
                    // dummyPictureBox covers the hovered preview. The enlarged image goes 5 pixels
                    // to its right and is centred vertically on it.
                    dummyPictureBox.Location = new Point(pbImages[i].Location.X, pbImages[i].Location.Y);
                    dummyPictureBox.Size = pbImages[i].Size;
                    int offsetX = pbImages[i].Width + 5;
                    int offsetY = pbImages[i].Height / 2 - pbImages[i].Image.Height / 2;
                    // If the image would pass the working area's right edge it flips to the left
                    // side, e.g. offset -305 for a 300-pixel image.
                    if (Location.X + pbImages[i].Location.X + offsetX + pbImages[i].Image.Width > Screen.GetWorkingArea(this).Width)
                    {
                        offsetX = -pbImages[i].Image.Width - 5;
                    }
                    // If the left side also does not fit, the image is centred horizontally on the
                    // working area and placed below the preview, or above it if it would pass the
                    // bottom.
                    if (Location.X + pbImages[i].Location.X + offsetX < 0)
                    {
                        offsetX = Screen.GetWorkingArea(this).Width / 2 - pbImages[i].Image.Width / 2 - Location.X - pbImages[i].Location.X;
                        offsetY = pbImages[i].Height + 5;
                        if (Location.Y + pbImages[i].Location.Y + offsetY + pbImages[i].Image.Height > Screen.GetWorkingArea(this).Height)
                        {
                            offsetY = -pbImages[i].Image.Height - 5;
                        }
                    }
                    dummyPictureBox.BringToFront();
                    dummyPictureBox.Visible = true;
                    // The "0" text only triggers the tooltip, and the owner-draw handler paints
                    // the image instead of the text. The image stays shown for 5000 ms: Mono's
                    // ToolTip shows the box's own tip again after this and keeps it AutoPopDelay.
                    toolTip1.AutoPopDelay = 5000;
                    toolTip1.Show("0", dummyPictureBox, offsetX, offsetY, 5000);
                    return;
                }
            }
        }

        private void toolTip1_Draw(object sender, DrawToolTipEventArgs e)
        {
            // Only the dummy's tip is painted, as background, image at the top-left and border.
            // Tips of other controls get no drawing here.
            if (e.AssociatedControl == dummyPictureBox)
            {
                e.DrawBackground();
                e.Graphics.DrawImage(dummyPictureBox.Image, new Point(0, 0));
                e.DrawBorder();
            }
        }
    }
}
