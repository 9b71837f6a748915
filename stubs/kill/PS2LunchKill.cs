// Stand-in for PS2LunchKill.exe, the helper the launcher starts beside the emulator with the
// emulator's path, the trigger ("Button", a hot key number or "None") and the joypad exit
// buttons. It waits until the launcher kills it. In "Button" mode it shows a small window whose
// button ends it, which the launcher takes as the request to kill the emulator. Hot keys and
// joypad buttons are not watched here.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

static class PS2LunchKill
{
    [STAThread]
    static void Main(string[] args)
    {
        if (args.Length > 1 && args[1] == "Button")
        {
            Form form = new Form();
            form.Text = "PS2LunchKill";
            form.ClientSize = new Size(200, 60);
            form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            form.TopMost = true;
            Button kill = new Button();
            kill.Text = "Kill PCSX2";
            kill.Dock = DockStyle.Fill;
            kill.Click += delegate { form.Close(); };
            form.Controls.Add(kill);
            Application.Run(form);
            return;
        }
        Thread.Sleep(Timeout.Infinite);
    }
}
