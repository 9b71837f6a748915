/*
 * Manages the folder tree (TView1) and the profile list (View1) on the main form. Renaming a node
 * rewrites the stored folder paths in listTree and saves each changed profile through
 * WriteSubSettingINI. Selecting a node refills the list with the non-deleted profiles under it.
 * Dragging list rows onto a node rewrites their stored path, and the remaining handlers sort the
 * list, apply the configured font and colours, and scale the background image to the list's width.
 * BeforeLabelEdit must run before AfterLabelEdit so that EditNode is set. A drag needs a press
 * recorded in mouseDownPoint and mouseDownItem.
 */
using System;
using System.IO.Ports;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;

namespace PS2Lunch
{
    public partial class Form1 : Form
    {
		#region Treenode change section--------------------------------------
		//--------------------------------------Treenode change section here
		private void TView1_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Stays true while no sibling has the new name, and it also ends the loop early.
			bool blnSameFlg=true;
			string ename=e.Label;
			// WinForms gives a null label when the text was not changed, so the node's current
			// text is checked instead.
			if(ename==null)
			{
				ename=e.Node.Text;
			}
			int i;
			// EditNode, saved in TView1_BeforeLabelEdit, picks which names count as siblings: the
			// root nodes or the parent's children. Skipping the node's own Index lets an unchanged
			// name pass.
			if(EditNode.Parent==null)
			{
				for(i=0; blnSameFlg && i<TView1.Nodes.Count; i++)
				{
					if(TView1.Nodes[i].Text==ename && i!=e.Node.Index)
					{
						blnSameFlg=false;
						break;
					}
				}
			}
			else
			{
				for(i=0; blnSameFlg && i<EditNode.Parent.Nodes.Count; i++)
				{
					if(EditNode.Parent.Nodes[i].Text==ename && i!=e.Node.Index)
					{
						blnSameFlg=false;
						break;
					}
				}
			}
			if(blnSameFlg==false)
			{
				// The edit is cancelled and then reopened, so the user stays in the label until
				// the name is unique.
				e.CancelEdit=true;
				MessageBox.Show( LocalizedMsg.msgDuplicateNode, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse( typeof( MessageBoxIcon ), constEnumError ) );
				e.Node.BeginEdit();
				return;
			}
			// A backslash is refused because it separates levels both in FullPath and in the
			// stored paths.
			if(ename.IndexOf("\\")!=-1)
			{
				e.CancelEdit=true;
				MessageBox.Show( LocalizedMsg.msgImpossibleLetter, LocalizedMsg.msgError, MessageBoxButtons.OK, (MessageBoxIcon)Enum.Parse( typeof( MessageBoxIcon ), constEnumError ) );
				e.Node.BeginEdit();
				return;
			}
			if(e.Node.Parent==null)
			{
				// Stored folder paths put three backslashes before each folder path, so replacing
				// "\\\Old" with "\\\New" where a "\" or the end follows moves every saved entry
				// under the renamed root folder and leaves "\\\Older" alone. Deleted profiles are
				// left unchanged.
				string beforename="\\\\\\"+e.Node.FullPath;
				string aftername="\\\\\\"+ename;
				for(i=0; i<listTree.Count; i++)
				{
					// The replacement runs once to test for a change and again to store it, so
					// only entries that really change are written back. The lambda inserts the new
					// name literally, so a "$" in it is not read as a substitution.
					if(listDelFG[i] == "0" && Regex.Replace(listTree[i], Regex.Escape(beforename)+"(?=\\\\|$)", m => aftername)!=listTree[i])
					{
						listTree[i]=Regex.Replace(listTree[i], Regex.Escape(beforename)+"(?=\\\\|$)", m => aftername);
						WriteSubSettingINI(i);
					}
				}
			}
			else
			{
				// For a child node only the last level changes. Renaming node "A\B" to "C" gives
				// "\\\A\B" and "\\\A\C", so a stored "\\\A\B\D" becomes "\\\A\C\D".
				string beforename="\\\\\\"+e.Node.FullPath;
				string aftername="\\\\\\"+e.Node.Parent.FullPath+"\\"+ename;
				for(i=0; i<listTree.Count; i++)
				{
					if(listDelFG[i] == "0" && Regex.Replace(listTree[i], Regex.Escape(beforename)+"(?=\\\\|$)", m => aftername)!=listTree[i])
					{
						listTree[i]=Regex.Replace(listTree[i], Regex.Escape(beforename)+"(?=\\\\|$)", m => aftername);
						WriteSubSettingINI(i);
					}
				}
			}
			TView1.ContextMenuStrip.Enabled = true;
			nodesAllMake();
		}
		
		private void TView1_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Remembered for TView1_AfterLabelEdit's sibling check.
			EditNode=e.Node;
			// Under Mono the edit of a selected node can begin before TView1_MouseDown turns
			// LabelEdit off for the root.
			e.CancelEdit = e.Node.FullPath == LocalizedMsg.treeAllGames;
		}
		
		private void TView1_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Tags of the rows selected now are wrapped as "\tag\" so the same profiles can be
			// reselected after the list is rebuilt. For tags 3 and 12 this gives "\3\\12\", where
			// a search for "\1\" finds nothing.
			string befselectTag="";
			int i;
			for(i=0; i<View1.SelectedItems.Count; i++)
			{
				befselectTag=befselectTag+"\\"+View1.SelectedItems[i].SubItems[0].Tag.ToString()+"\\";
			}
			View1.Items.Clear();
			// The node chosen now is the one new profiles go under ("" for all games).
			selectedTree = TView1.SelectedNode.FullPath == LocalizedMsg.treeAllGames ? "" : TView1.SelectedNode.FullPath;
			if(TView1.SelectedNode.FullPath==LocalizedMsg.treeAllGames)
			{
				// The "all games" root lists every profile whose delete flag is "0".
				for(i=0; i<ProfileNo; i++)
				{
					if(listDelFG[i] == "0")
					{
						setView(i);
					}
				}
				SetViewItems();
				SetView(View1.View);
			}
			else
			{
				for(i=0; i<ProfileNo; i++)
				{
					// Adding "\" to both sides matches the node and all its descendants but not a
					// longer name. For node "A", "\\\A" and "\\\A\B" match and "\\\AB" does not.
					if(listDelFG[i] == "0" && (listTree[i]+"\\").IndexOf("\\\\\\"+TView1.SelectedNode.FullPath+"\\")!=-1)
					{
						setView(i);
					}
				}
				SetViewItems();
				SetView(View1.View);
			}
			View1.Sort();
			// Colours are set by hand because TView1_BeforeSelect has just reset the previous node
			// to the plain configured colours.
			TView1.SelectedNode.BackColor=SystemColors.Highlight;
			TView1.SelectedNode.ForeColor=SystemColors.HighlightText;
			// Mono paints the selected node itself and, without the focus, on the tree's own
			// background in the node's ForeColor: there it takes the list's way, the control
			// colour behind the list's text colour.
			if(Type.GetType("Mono.Runtime")!=null) { TView1.HideSelection=false; TView1.SelectedNode.ForeColor=CommonConfig.Foreground; }
			for(i=0; i<View1.Items.Count; i++)
			{
				if(befselectTag.IndexOf("\\"+View1.Items[i].SubItems[0].Tag.ToString()+"\\")!=-1)
				{
					View1.Items[i].Selected=true;
				}
			}
			if(TView1MouseDownFlg==false)
			{
				TView1.Focus();
				TView1MouseDownFlg=true;
			}
			buttonOnOff();
		}
		#endregion
		#region listView Select section--------------------------------------
		//---------------------------------------------ListView Section here
			
		//Mouse down section
		private void View1_MouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left)
			{
				// mouseDownPoint is only set when the press lands on a row, so a drag can only
				// start from a row.
				mouseDownItem = View1.GetItemAt(e.X, e.Y);
				if(mouseDownItem !=null )
				{
					mouseDownPoint = e.Location;
				}
			}
			else if(e.Button == MouseButtons.Right)
			{
				nowSelectedNode = TView1.SelectedNode;
				mouseDownItem = View1.GetItemAt(e.X, e.Y);
				//マウスダウンでSelectedItemが消えることがあるので、ここでチェック
				if(View1.SelectedItems.Count==1)//１つ選択されている場合
				{
					View1.ContextMenuStrip.Items[0].Enabled=true;
					View1.ContextMenuStrip.Items[1].Enabled=true;
					View1.ContextMenuStrip.Items[4].Enabled=true;
					View1.ContextMenuStrip.Items[7].Enabled=true;
					View1.ContextMenuStrip.Items[8].Enabled=false;
					View1.ContextMenuStrip.Items[15].Enabled=true;
					if(nowSelectedNode != null && nowSelectedNode.FullPath!=LocalizedMsg.treeAllGames)
					{
						View1.ContextMenuStrip.Items[8].Enabled=true;
					}
				}
				else if(mouseDownItem != null && View1.SelectedItems.Count==0)//選択されていない場合
				{
					// A right click on a row when nothing is selected selects that row, and the
					// menu then works as for a single selection.
					mouseDownItem.Selected=true;
					View1.ContextMenuStrip.Items[0].Enabled=true;
					View1.ContextMenuStrip.Items[1].Enabled=true;
					View1.ContextMenuStrip.Items[4].Enabled=true;
					View1.ContextMenuStrip.Items[7].Enabled=true;
					View1.ContextMenuStrip.Items[8].Enabled=false;
					View1.ContextMenuStrip.Items[15].Enabled=true;
					if(nowSelectedNode != null && nowSelectedNode.FullPath!=LocalizedMsg.treeAllGames)
					{
						View1.ContextMenuStrip.Items[8].Enabled=true;
					}
				}
				else if(View1.SelectedItems.Count >0 )//複数選択されている場合
				{
					// With several rows selected, only entry 7 and, under a real folder, entry 8
					// stay enabled.
					View1.ContextMenuStrip.Items[0].Enabled=false;
					View1.ContextMenuStrip.Items[1].Enabled=false;
					View1.ContextMenuStrip.Items[4].Enabled=false;
					View1.ContextMenuStrip.Items[7].Enabled=true;
					View1.ContextMenuStrip.Items[8].Enabled=false;
					View1.ContextMenuStrip.Items[15].Enabled=false;
					if(nowSelectedNode != null && nowSelectedNode.FullPath!=LocalizedMsg.treeAllGames)
					{
						View1.ContextMenuStrip.Items[8].Enabled=true;
					}
				}
				else//上記以外(ここには来ないと思うけど)
				{
					View1.ContextMenuStrip.Items[0].Enabled=false;
					View1.ContextMenuStrip.Items[1].Enabled=false;
					View1.ContextMenuStrip.Items[4].Enabled=false;
					View1.ContextMenuStrip.Items[7].Enabled=false;
					View1.ContextMenuStrip.Items[8].Enabled=false;
					View1.ContextMenuStrip.Items[15].Enabled=false;
				}
			}
		}

		//Mouse move section
		private void View1_MouseMove(object sender, MouseEventArgs e)
		{
			string selecttag="";
			// The drag area is centred on the press point. With a 4×4 drag size and a press at
			// (100,50), the rectangle is (98,48,4,4), and moving to (102,50) leaves it because
			// Contains excludes the right edge.
			if (mouseDownPoint != Point.Empty)
			{
				// ドラッグ開始したと思われる位置から、
				// 上下左右ドラッグサイズ/2分動いているかチェック
				Rectangle dragRect = new Rectangle(
					mouseDownPoint.X - SystemInformation.DragSize.Width/2,
					mouseDownPoint.Y - SystemInformation.DragSize.Height/2,
					SystemInformation.DragSize.Width,
					SystemInformation.DragSize.Height);
				
				if (!dragRect.Contains(e.X, e.Y))
				{
					// A press on a selected row drags every selected row. A press on an unselected
					// row drags only that row. The data is tags each followed by a tab, such as
					// "3\t12\t".
					if (mouseDownItem.Selected)
					{
						//複数ドラッグの場合
						for(int i=0; i<View1.SelectedItems.Count; i++)
						{
							selecttag=selecttag+View1.SelectedItems[i].SubItems[0].Tag.ToString()+"\t";
						}
					}
					else
					{
						//１つだけの場合
						selecttag=mouseDownItem.SubItems[0].Tag.ToString()+"\t";
					}
					// Started after the list's own mouse handling: Mono's ListView goes on using the
					// pressed row's index after this handler, and a drop rebuilds the list.
					BeginInvoke((MethodInvoker)delegate { TView1.DoDragDrop(selecttag, DragDropEffects.All); });
					// Clearing the point makes one press start at most one drag.
					mouseDownPoint = Point.Empty;
				}
			}
		}
			
		//Mouse up section
		private void View1_MouseUp(object sender, MouseEventArgs e)
		{
			// Releasing before the pointer leaves the drag area means no drag starts.
			mouseDownPoint = Point.Empty;
		}
		#endregion
		#region DragDrop section---------------------------------------------
		//------------------------------------------DragDrop Section here
		private void View1_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// In KeyState, bit 2 is the right mouse button and bit 1 the left. Pressing the right
			// button or letting go of the left ends the drag as cancelled and clears the press
			// point.
			if((e.KeyState & 2) != 0)		// Right button
			{
				// Cancel drag and drop processing
				mouseDownPoint = Point.Empty;
				e.Action = DragAction.Cancel;
			}
			else
			{
				if ((e.KeyState & 1) == 0)		// Left button released 
				{
					// Cancel drag and drop processing
					mouseDownPoint = Point.Empty;
					e.Action = DragAction.Cancel;
				}
			}
			
		}
			
		private void TView1_DragEnter(object sender, DragEventArgs e)
		{
			TView1.Focus();
		}
		
		private void TView1_DragOver(object sender, DragEventArgs e)
		{
			// Only the tab-separated tag string built in View1_MouseMove is accepted.
			if (e.Data.GetDataPresent(typeof(System.String))==true)
			{
				Point p = TView1.PointToClient(new Point(e.X, e.Y));
				TreeNode node = (TreeNode)TView1.GetNodeAt(p.X, p.Y);
				if(node==null)					//カーソルが空白部分なら、and All Gamesでもダメ
				{
					e.Effect = DragDropEffects.None;
					return;
				}
				// The root shows every profile, so it cannot take a drop.
				if(node.FullPath==LocalizedMsg.treeAllGames)
				{
					e.Effect = DragDropEffects.None;			//移動不可
				}
				else
				{
					e.Effect = DragDropEffects.Copy;			//移動可能
					node.Expand();								//ドラッグされたボタンが上になると、nodeを展開する
					//選択がキャンセルされるので、再選択する。
					TView1.AfterSelect -= new TreeViewEventHandler(TView1_AfterSelect);		//一旦、選択変更のイベントから除外する。
					TView1.SelectedNode.BackColor=SystemColors.Window;
					TView1.SelectedNode.ForeColor=SystemColors.WindowText;
					TView1.SelectedNode=node;
					TView1.SelectedNode.BackColor=SystemColors.Highlight;
					TView1.SelectedNode.ForeColor=SystemColors.HighlightText;
					if(Type.GetType("Mono.Runtime")!=null) { TView1.HideSelection=false; TView1.SelectedNode.ForeColor=CommonConfig.Foreground; }
					TView1.AfterSelect += new TreeViewEventHandler(TView1_AfterSelect);
					buttonOnOff();
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;		//移動不可
			}
		}
		
		private void TView1_DragDrop(object sender, DragEventArgs e)
		{
			string setPath="";
			string targetPath="";
			string moveDir="";
			string nodeName="";
			string dragSelectedtag="";
			if (e.Data.GetDataPresent(typeof(System.String)))
			{
				Point p = TView1.PointToClient(new Point(e.X, e.Y));
				TreeNode node = (TreeNode)TView1.GetNodeAt(p.X, p.Y);
				if(node != null && node.FullPath!=LocalizedMsg.treeAllGames)
				{
					// Each loop pass cuts one tab-ended tag off the front and uses it as the
					// profile's index into listTree.
					dragSelectedtag=e.Data.GetData(typeof(System.String)).ToString();
					while(dragSelectedtag.IndexOf("\t")!=-1 )
					{
						int arrNumber=int.Parse(dragSelectedtag.Substring(0, dragSelectedtag.IndexOf("\t")));
						dragSelectedtag=dragSelectedtag.Substring(dragSelectedtag.IndexOf("\t")+1);
						// setPath is the root folder of the drop target. Dropping on "A\B" gives
						// "\\\A".
						if(node.FullPath.IndexOf("\\")==-1)
						{
							setPath="\\\\\\"+node.FullPath;
						}
						else
						{
							setPath="\\\\\\"+node.FullPath.Substring(0, node.FullPath.IndexOf("\\"));
						}
						targetPath=listTree[arrNumber];
						moveDir="";
						// Each piece that getFirstNodePath cuts from the front is kept unless it
						// lies under setPath's root. The node's full path is then added. With
						// pieces "\\\A\X" and "\\\C" and a drop on "A\B", the result is
						// "\\\C\\\A\B", so only the entry under the same root moves.
						while(targetPath.IndexOf("\\\\\\")!=-1)
						{
							nodeName=getFirstNodePath(targetPath);
							targetPath=targetPath.Substring(nodeName.Length);
							if((nodeName+"\\").IndexOf(setPath+"\\")!=-1)
							{
								nodeName="";
							}
							moveDir=moveDir+nodeName;
						}
						listTree[arrNumber]=moveDir+"\\\\\\"+node.FullPath;
						WriteSubSettingINI(arrNumber);
						// Clearing the node first makes the following assignment a real change, so
						// AfterSelect runs and the list shows the moved profiles.
						TView1.SelectedNode=null;
						TView1.SelectedNode=node;
						TView1.Focus();
					}
					// A leading tab makes every tag tab-delimited on both sides, as in
					// "\t3\t12\t", so a search for "\t1\t" cannot match "12". If the drop target
					// was refused, the string stays empty and no row is reselected.
					dragSelectedtag="\t"+e.Data.GetData(typeof(System.String)).ToString();
				}
				for(int i=0; i<View1.Items.Count; i++)
				{
					if(dragSelectedtag.IndexOf("\t"+View1.Items[i].SubItems[0].Tag.ToString()+"\t")!=-1)
					{
						View1.Items[i].Selected=true;
					}
				}
			}
		}
		#endregion

		#region else---------------------------------------------------------
		//-------------------------------------------------Else section here
		//Background highlight
		private void TView1_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// Runs before the new node is highlighted in TView1_AfterSelect and returns the old
			// node to the configured colours.
			if(TView1.SelectedNode!=null)
			{
				TView1.SelectedNode.BackColor=CommonConfig.Background;
				TView1.SelectedNode.ForeColor=CommonConfig.Foreground;
			}
		}
		
		private void btChangeTree_Click(object sender, EventArgs e)
		{
			//縮小しているとき、TreeView Sizeが１０以下なら１０に変更
			if(splitContainer1.Panel1Collapsed==false)
			{
				splitContainer1.Panel1Collapsed=true;
			}
			else
			{
				splitContainer1.Panel1Collapsed=false;
				// A splitter distance below 10 is raised to 10 when the panel reopens, so the tree
				// panel is visible again.
				if(splitContainer1.SplitterDistance < 10)
				{
					splitContainer1.SplitterDistance = 10;
				}
			}
		}
		#endregion
		#region Sort section-------------------------------------------------
		//---------------------------------------------------Sort section here
		private void SortByTitleToolStripMenuItem_Click(object sender, EventArgs e)
		{
			View1_Sort(0);
		}
		
		private void SortByPCSX2PathToolStripMenuItem_Click(object sender, EventArgs e)
		{
			View1_Sort(1);
		}
		
		private void SortByMemo1ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			View1_Sort(2);
		}
		
		private void SortByMemo2ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			View1_Sort(3);
		}
		
		private void SortByMemo3ToolStripMenuItem_Click(object sender, EventArgs e)
		{
			View1_Sort(4);
		}
		
		private void SortByMemorycardGroupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The column numbers do not follow the menu order: the memory card group uses 9, while
			// genre, serial and last start use 5, 6 and 7.
			View1_Sort(9);
		}
		
		private void SortByGenreToolStripMenuItem_Click(object sender, EventArgs e)
		{
			View1_Sort(5);
		}
		
		private void SortBySerialToolStripMenuItem_Click(object sender, EventArgs e)
		{
			View1_Sort(6);
		}
		
		private void SortByLastStartToolStripMenuItem_Click(object sender, EventArgs e)
		{
			View1_Sort(7);
		}
		#endregion
		#region Change Font and Color----------------------------------------
		//---------------------------------------Change Font and Color here
		private void ChangeFont()
		{
			int i;
			//フォント設定
			for(i=0; i<this.Controls.Count; i++)
			{
				// Only the font family changes; size and style are kept. A control whose font
				// cannot be built keeps its old font.
				try
				{
					this.Controls[i].Font=new Font(CommonConfig.FontName, this.Controls[i].Font.Size, this.Controls[i].Font.Style);
				}
				catch
				{
					//なにもしない
				}
			}
			View1.Font=new Font(CommonConfig.FontName, View1.Font.Size, View1.Font.Style);
			//カラー設定 TreeView
			View1.ForeColor=CommonConfig.Foreground;
			View1.BackColor=CommonConfig.Background;
			TView1.ForeColor=CommonConfig.Foreground;
			TView1.BackColor=CommonConfig.Background;
			ImagePanel.BackColor=CommonConfig.Background;
			for(i=0; i<TView1.Nodes.Count; i++)
			{
				TView1ColorChange(TView1.Nodes[i]);
			}
			//カラー設定 View1
			for(i=0; i<View1.Items.Count; i++)
			{
				ListViewItem temp=View1.Items[i];
				// The item-wide colour set below would replace the first column's colour, so it is
				// saved first and put back afterwards. When it equals column 6's colour, the
				// configured foreground is used instead.
				Color fg=temp.SubItems[0].ForeColor;               //保存
				if(fg==temp.SubItems[6].ForeColor)	            //未検査の場合、元々のForegroundにする
				{
					fg=CommonConfig.Foreground;
				}
				temp.ForeColor=CommonConfig.Foreground;
				// The first column's font is also reset to a regular style.
				temp.SubItems[0].Font=new Font(CommonConfig.FontName, temp.SubItems[0].Font.Size, FontStyle.Regular);
				temp.SubItems[0].ForeColor=fg;                   //復活
			}
			//ComtextMenu
			View1.ContextMenuStrip.Font=new Font(CommonConfig.FontName, View1.ContextMenuStrip.Font.Size, View1.ContextMenuStrip.Font.Style);
			TView1.ContextMenuStrip.Font=new Font(CommonConfig.FontName, TView1.ContextMenuStrip.Font.Size, TView1.ContextMenuStrip.Font.Style);
			//背景画像設定
			try
			{
				if(File.Exists(CommonConfig.BackgroundImage))		//指定されてる背景画像があれば
				{
					// The file's bitmap is copied and then disposed, so the file is not kept open
					// by the form.
					Bitmap img = new Bitmap(CommonConfig.BackgroundImage);	//読み込む
					// A copy, so the form keeps its picture once the file's bitmap is disposed.
					BackgroundImage=new Bitmap(img);
					setView1Background();
					img.Dispose();
				}
				else										//　なければ、背景画像を無しにする
				{
					// A missing or unreadable image is cleared from the form, the list and the
					// configuration alike.
					BackgroundImage=null;
					CommonConfig.BackgroundImage=null;
					View1.BackgroundImage=null;
				}
			}
			catch								//読み込めないとき
			{
				BackgroundImage=null;
				CommonConfig.BackgroundImage=null;
				View1.BackgroundImage=null;
			}
		}
		
		private void TView1ColorChange(TreeNode treeNode)
		{
			// Resetting view1oldsize makes the next setView1Background call rescale even when the
			// list width has not changed.
			view1oldsize=0;                             //view1の背景画像を再設定するため、０にしておく
			// The selected node keeps its highlight colours.
			if(treeNode.IsSelected==false)
			{
				treeNode.ForeColor=CommonConfig.Foreground;
				treeNode.BackColor=CommonConfig.Background;
			}
			for(int i=0; i<treeNode.Nodes.Count; i++)
			{
				TView1ColorChange(treeNode.Nodes[i]);
			}
		}
		
		private void setView1Background()
		{
			// The image is rescaled only when the list width has changed since the last scaling.
			if(CommonConfig.BackgroundImage!=null && view1oldsize!=View1.Width)
			{
				try
				{
					// The aspect ratio is kept: an 800×600 image on a list 400 wide becomes
					// 400×300. A zero width makes the Bitmap constructor throw, and the exception
					// is caught.
					Bitmap img = new Bitmap(BackgroundImage, new Size(View1.Width, (BackgroundImage.Height*View1.Width)/BackgroundImage.Width));
					// The previous scaled copy belongs to the list and is disposed before being
					// replaced.
					if(View1.BackgroundImage!=null) View1.BackgroundImage.Dispose();
					View1.BackgroundImage=img;
				}
				catch
				{
				}
				// The width is recorded even after a failure, so the same failure is not retried
				// until the width changes.
				view1oldsize=View1.Width;
			}
		}
		
		private void View1_Resize(object sender, EventArgs e)
		{
			// Each resize rescales the image, but only when the width has changed.
			setView1Background();
		}
		#endregion
    }
}
