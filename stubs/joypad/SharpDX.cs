// Stand-in for SharpDX.XInput and SharpDX.DirectInput, which no registry serves for this
// program: only the members Form1.JoypadAndSearch.cs calls. There is no joypad driver here;
// the pressed buttons are set by a test or a person through a text file, JoypadStandIn.StateFile
// ("joypad.txt" in the current folder, or the file named by PS2LUNCH_JOYPAD). While that file
// exists one DirectInput game controller is attached, and its text lists the pressed button
// numbers (0-127) separated by commas, spaces or new lines. Without it no pad is reported.
// XInput never reports a controller.
using System;
using System.Collections.Generic;
using System.IO;

namespace SharpDX.DirectInput
{
    public static class JoypadStandIn
    {
        public static string StateFile = Environment.GetEnvironmentVariable("PS2LUNCH_JOYPAD") ?? "joypad.txt";

        internal static bool Attached { get { return File.Exists(StateFile); } }

        internal static bool[] ReadButtons()
        {
            bool[] buttons = new bool[128];
            foreach (string s in File.ReadAllText(StateFile).Split(new char[] { ',', ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int n;
                if (int.TryParse(s, out n) && n >= 0 && n < 128)
                {
                    buttons[n] = true;
                }
            }
            return buttons;
        }
    }

    public enum DeviceClass { All = 0, Device = 1, Pointer = 2, Keyboard = 3, GameControl = 4 }

    [Flags]
    public enum DeviceEnumerationFlags { AllDevices = 0, AttachedOnly = 1 }

    public class DeviceInstance
    {
        public Guid InstanceGuid { get; internal set; }
    }

    public class DirectInput : IDisposable
    {
        internal static readonly Guid StandInGuid = new Guid("5053324c-756e-6368-4a6f-79706164ff00");

        public IList<DeviceInstance> GetDevices(DeviceClass deviceClass, DeviceEnumerationFlags flags)
        {
            List<DeviceInstance> list = new List<DeviceInstance>();
            if ((deviceClass == DeviceClass.GameControl || deviceClass == DeviceClass.All) && JoypadStandIn.Attached)
            {
                list.Add(new DeviceInstance { InstanceGuid = StandInGuid });
            }
            return list;
        }

        public void Dispose() { }
    }

    public class JoystickProperties
    {
        public int BufferSize { get; set; }
    }

    public class JoystickState
    {
        public bool[] Buttons { get; internal set; } = new bool[128];
    }

    public class Joystick : IDisposable
    {
        private bool acquired;

        public Joystick(DirectInput directInput, Guid instanceGuid)
        {
            if (instanceGuid != DirectInput.StandInGuid || !JoypadStandIn.Attached)
            {
                throw new InvalidOperationException("No such device.");
            }
            Properties = new JoystickProperties();
        }

        public JoystickProperties Properties { get; private set; }

        public void Acquire() { acquired = true; }

        public void Poll()
        {
            if (!acquired || !JoypadStandIn.Attached)
            {
                throw new InvalidOperationException("The device is not acquired or was unplugged.");
            }
        }

        public JoystickState GetCurrentState()
        {
            Poll();
            return new JoystickState { Buttons = JoypadStandIn.ReadButtons() };
        }

        public void Dispose() { acquired = false; }
    }
}

namespace SharpDX.XInput
{
    public enum UserIndex { One = 0, Two = 1, Three = 2, Four = 3, Any = 255 }

    [Flags]
    public enum GamepadButtonFlags : short { None = 0 }

    public struct Gamepad
    {
        public GamepadButtonFlags Buttons;
        public short LeftThumbX, LeftThumbY, RightThumbX, RightThumbY;
    }

    public struct State
    {
        public Gamepad Gamepad;
    }

    public class Controller
    {
        public Controller(UserIndex userIndex) { }

        public bool IsConnected { get { return false; } }

        public State GetState()
        {
            throw new InvalidOperationException("The controller is not connected.");
        }
    }
}
