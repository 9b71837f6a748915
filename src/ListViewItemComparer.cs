/*
 * Orders ListView rows by the text of one subitem column through IComparer; the column index and
 * direction can be changed between sorts.
 */
#pragma warning disable 1591

using System.Windows.Forms;

namespace PS2Lunch
{
    //配列並び替えに使用
    public class ListViewItemComparer : System.Collections.IComparer
    {
        
        int _column;
        SortOrder _sortOrder;
		
		private const int constColumnTitle = 0;
		private const int constColumnPCSX2Path = 1;
		private const int constColumnMemo1 = 2;
		private const int constColumnMemo2 = 3;
		private const int constColumnMemo3 = 4;
		private const int constColumnMemcardGroup = 9;
		private const int constColumnGenre = 5;
		private const int constColumnSerial = 6;
		private const int constColumnLastStart = 7;
		private const int constColumnSettingDir = 8;

        /// <summary>
        /// A new comparer sorts ascending.
        /// </summary>
        public ListViewItemComparer(int col)
        {
            _column = col;
            _sortOrder = SortOrder.Ascending;
        }

        public int columnIndex
        {
            get { return _column; }
            set { _column = value; }
        }

        public SortOrder sortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        //比較方法を定義
        public int Compare(object x, object y)
        {
            
            // Both arguments must be ListViewItem objects, or the cast throws.
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;

            //比較対象の文字列を取得する
            string strX;
            // A row with no subitem at the column index, or one with null text, compares as an
            // empty string, so it sorts first when ascending; for example, column 3 on a row with
            // 2 subitems gives "".
            if (itemX.SubItems.Count <= _column)
                strX = "";
            else if (itemX.SubItems[_column].Text == null)
                strX = "";
            else
                strX = itemX.SubItems[_column].Text;
			
            string strY;
            if (itemY.SubItems.Count <= _column)
                strY = "";
            else if (itemY.SubItems[_column].Text == null)
                strY = "";
            else
                strY = itemY.SubItems[_column].Text;

            //文字列全体を比較
            if (_sortOrder == SortOrder.Ascending)
                return string.Compare(strX, strY);
            else
                return string.Compare(strY, strX);
        }
    }
}

#pragma warning restore 1591
