// Stand-in for PS2LunchKill.exe, the helper the launcher starts beside the emulator with the
// emulator's path, the trigger ("Button", a hot key number or "None") and the joypad exit
// buttons ("4,5,6", or "None"). It waits until the launcher kills it, and ends by itself, which
// the launcher takes as the request to kill the emulator, when all the exit buttons are pressed
// together on the joypad stand-in (stubs/joypad: joypad.txt beside this program, or the file in
// PS2LUNCH_JOYPAD), or in "Button" mode when its small window's button is clicked. Hot keys are
// not watched here.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SharpDX.DirectInput;

static class PS2LunchKill
{
    static bool ExitButtonsPressed(string list)
    {
        bool any = false;
        bool[] pressed;
        try
        {
            pressed = JoypadStandIn.Attached ? JoypadStandIn.ReadButtons() : new bool[128];
        }
        catch (System.IO.IOException)
        {
            return false;
        }
        foreach (string s in list.Split(','))
        {
            int n;
            if (int.TryParse(s, out n) && n >= 0 && n < 128)
            {
                if (!pressed[n]) return false;
                any = true;
            }
        }
        return any;
    }

    [STAThread]
    static void Main(string[] args)
    {
        string exitButtons = args.Length > 2 ? args[2] : "";
        // The launcher starts it from the emulator's folder, by a path ending in
        // "\PS2LunchKill.exe": a relative state file is the launcher's, beside this program.
        string folder = System.IO.Path.GetDirectoryName(typeof(PS2LunchKill).Assembly.Location.Replace('\\', '/'));
        JoypadStandIn.StateFile = System.IO.Path.Combine(folder, JoypadStandIn.StateFile);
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
            System.Windows.Forms.Timer pad = new System.Windows.Forms.Timer();
            pad.Interval = 100;
            pad.Tick += delegate { if (ExitButtonsPressed(exitButtons)) form.Close(); };
            pad.Start();
            Application.Run(form);
            return;
        }
        while (!ExitButtonsPressed(exitButtons))
        {
            Thread.Sleep(100);
        }
    }
}
