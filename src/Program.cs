using System;
using System.Windows.Forms;

namespace PS2Lunch
{
    static class Program
    {
        /// <summary>
        /// No argument opens the launcher; one argument (a serial, a setting folder or a title)
        /// runs that game hidden and exits.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new Form1(args));
        }
    }
}
