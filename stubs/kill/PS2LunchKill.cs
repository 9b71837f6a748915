// Stand-in for PS2LunchKill.exe, the helper the launcher starts beside the emulator with the
// emulator's path, the trigger ("Button", a hot key number or "None") and the joypad exit
// buttons ("4,5,6", or "None"). It waits until the launcher kills it, and ends by itself, which
// the launcher takes as the request to kill the emulator, when all the exit buttons are pressed
// together on the joypad stand-in (stubs/joypad: joypad.txt beside this program, or the file in
// PS2LUNCH_JOYPAD), in "Button" mode when its small window's button is clicked, and in hot-key
// mode when the hot key is pressed in any window (an X key grab on the root window).
using System;
using System.Drawing;
using System.Runtime.InteropServices;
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

    delegate int XErrorHandler(IntPtr display, IntPtr error);
    [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
    [DllImport("libX11.so.6")] static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
    [DllImport("libX11.so.6")] static extern int XGrabKey(IntPtr display, int keycode, uint modifiers, IntPtr window, int ownerEvents, int pointerMode, int keyboardMode);
    [DllImport("libX11.so.6")] static extern int XSync(IntPtr display, int discard);
    [DllImport("libX11.so.6")] static extern int XPending(IntPtr display);
    [DllImport("libX11.so.6")] static extern int XNextEvent(IntPtr display, byte[] xevent);
    [DllImport("libX11.so.6")] static extern IntPtr XSetErrorHandler(XErrorHandler handler);
    // A grab that another program holds is refused by the X server; the error is not fatal.
    static readonly XErrorHandler IgnoreError = delegate { return 0; };

    // The X keysyms of the Keys codes that Setup's table accepts, outside the ranges in Keysym:
    // Cancel, Back, Tab, Clear, Return, Pause, Escape, PageUp, Next, End, Home, Left, Up, Right,
    // Down, Select, Print, PrintScreen, Insert, Delete, Help, Scroll, then the Oem punctuation.
    static readonly int[] NamedKeys = {
        0x03, 0xFF69, 0x08, 0xFF08, 0x09, 0xFF09, 0x0C, 0xFF0B, 0x0D, 0xFF0D, 0x13, 0xFF13,
        0x1B, 0xFF1B, 0x21, 0xFF55, 0x22, 0xFF56, 0x23, 0xFF57, 0x24, 0xFF50, 0x25, 0xFF51,
        0x26, 0xFF52, 0x27, 0xFF53, 0x28, 0xFF54, 0x29, 0xFF60, 0x2A, 0xFF61, 0x2C, 0xFF61,
        0x2D, 0xFF63, 0x2E, 0xFFFF, 0x2F, 0xFF6A, 0x91, 0xFF14,
        0xBA, ';', 0xBB, '=', 0xBC, ',', 0xBD, '-', 0xBE, '.', 0xBF, '/', 0xC0, '`',
        0xDB, '[', 0xDC, '\\', 0xDD, ']', 0xDE, '\'', 0xE2, '<',
    };

    static int Keysym(int key)
    {
        if (key >= 'A' && key <= 'Z') return key + 0x20;
        if (key >= '0' && key <= '9' || key == ' ') return key;
        if (key >= 0x70 && key <= 0x87) return 0xFFBE + key - 0x70;  // F1 to F24
        if (key >= 0x60 && key <= 0x69) return 0xFFB0 + key - 0x60;  // NumPad0 to NumPad9
        if (key >= 0x6A && key <= 0x6F) return 0xFFAA + key - 0x6A;  // Multiply to Divide
        for (int i = 0; i < NamedKeys.Length; i += 2)
        {
            if (NamedKeys[i] == key) return NamedKeys[i + 1];
        }
        return 0;
    }

    // Grabs the hot key (Keys bits: Shift 0x10000, Control 0x20000, Alt 0x40000, the key code in
    // the low 16 bits) on the root window, with and without Caps Lock and Num Lock; the display,
    // or IntPtr.Zero where there is none or the key has no X key.
    static IntPtr GrabHotKey(int hotKey)
    {
        IntPtr display = XOpenDisplay(IntPtr.Zero);
        int keysym = Keysym(hotKey & 0xFFFF);
        if (display == IntPtr.Zero || keysym == 0) return IntPtr.Zero;
        int keycode = XKeysymToKeycode(display, (IntPtr)keysym);
        if (keycode == 0) return IntPtr.Zero;
        uint modifiers = ((hotKey & 0x10000) != 0 ? 1u : 0) | ((hotKey & 0x20000) != 0 ? 4u : 0) | ((hotKey & 0x40000) != 0 ? 8u : 0);
        XSetErrorHandler(IgnoreError);
        foreach (uint locks in new uint[] { 0, 2, 16, 18 })
        {
            XGrabKey(display, keycode, modifiers | locks, XDefaultRootWindow(display), 0, 1, 1);
        }
        XSync(display, 0);
        return display;
    }

    // True once a grabbed key was pressed (a KeyPress event, type 2).
    static bool HotKeyPressed(IntPtr display)
    {
        byte[] xevent = new byte[192];
        while (display != IntPtr.Zero && XPending(display) > 0)
        {
            XNextEvent(display, xevent);
            if (BitConverter.ToInt32(xevent, 0) == 2) return true;
        }
        return false;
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
        int hotKey;
        IntPtr display = args.Length > 1 && int.TryParse(args[1], out hotKey) ? GrabHotKey(hotKey) : IntPtr.Zero;
        while (!ExitButtonsPressed(exitButtons) && !HotKeyPressed(display))
        {
            Thread.Sleep(100);
        }
    }
}
