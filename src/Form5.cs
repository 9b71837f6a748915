using System.Drawing;
using System.Windows.Forms;

namespace PS2Lunch
{
    /// <summary>
    /// The small progress window. labelINI shows what is being read, led by
    /// LocalizedMsg.msgReadIni; labelINI2 shows its text as it is.
    /// </summary>
    public class Form5 : Form
    {
        private Label label1;

        public Form5()
        {
            label1 = new Label();
            label1.AutoSize = false;
            label1.Dock = DockStyle.Fill;
            label1.TextAlign = ContentAlignment.MiddleLeft;
            label1.Padding = new Padding(8, 0, 8, 0);
            Controls.Add(label1);
            ClientSize = new Size(420, 60);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ControlBox = false;
            Text = "PS2Lunch";
        }

        public string labelINI
        {
            set { label1.Text = LocalizedMsg.msgReadIni + value; }
        }

        public string labelINI2
        {
            set { label1.Text = value; }
        }
    }
}
