using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PS2Lunch.Tests
{
    public class JoypadTests
    {
        [Fact]
        public void MouseModeMovesThePointerAndKeyboardModeSendsArrowKeys()
        {
            using (ScratchFolder dir = new ScratchFolder())
            {
                // Button 13 is mapped to move right and 14 to move down; writing a number to
                // joypad.txt presses that button.
                File.WriteAllText(dir.Combine("setting.ini"), "[Setting]\nJoypadUse=1\nJoypadSensitivity=30\nJoypadMoveRight=13\nJoypadMoveDown=14\nJoypadSpeedUp=-1\nJoypadSpeedDown=-1\n");
                Environment.SetEnvironmentVariable("PS2LUNCH_USER32_LOG", dir.Combine("user32.log"));
                SharpDX.DirectInput.JoypadStandIn.StateFile = dir.Combine("joypad.txt");
                using (Form1 form = new Form1(new string[0]))
                {
                    Priv.Call(form, "timer2_Tick", null, EventArgs.Empty);
                    // No joypad.txt exists yet, so the first tick leaves controllerType at -1.
                    Assert.Equal(-1, CommonConfig.controllerType);

                    File.WriteAllText(dir.Combine("joypad.txt"), "13");
                    Cursor.Position = new Point(100, 100);
                    // The counter is reset so that this tick looks for the joypad again, as the
                    // controllerType change after it shows.
                    Priv.Set(form, "joypadCheckCnt", 0);
                    Priv.Call(form, "timer2_Tick", null, EventArgs.Empty);
                    Assert.Equal(0, CommonConfig.controllerType);
                    // Button 13 moves right by the sensitivity: 100+30 = 130. With sensitivity 1
                    // the next tick gives 131.
                    Assert.Equal(new Point(130, 100), Cursor.Position);
                    CommonConfig.JoypadSensitivity = 1;
                    Priv.Call(form, "timer2_Tick", null, EventArgs.Empty);
                    Assert.Equal(new Point(131, 100), Cursor.Position);

                    CommonConfig.JoypadUse = 2;
                    File.WriteAllText(dir.Combine("joypad.txt"), "14");
                    Priv.Call(form, "timer2_Tick", null, EventArgs.Empty);
                    // vk 40 is the Windows down-arrow key. Flags 1 (extended key) and then 3
                    // (extended key with key-up) log a press followed by a release.
                    Assert.Equal(new[] { "SendInput key vk=40 flags=1", "SendInput key vk=40 flags=3" }, File.ReadAllLines(dir.Combine("user32.log")));

                    File.Delete(dir.Combine("joypad.txt"));
                    Priv.Call(form, "timer2_Tick", null, EventArgs.Empty);
                    Assert.Null(Priv.Get<object>(form, "joystick"));
                    // CommonConfig is static, so the mode is set back for later tests.
                    CommonConfig.JoypadUse = 0;
                }
            }
        }
    }
}
