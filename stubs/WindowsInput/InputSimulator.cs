// Stand-in for WindowsInput (the InputSimulator keyboard-injection library, not served): the keys
// the callers press and release go to Windows' keybd_event; there is no device here to drive.
using System.Runtime.InteropServices;
using WindowsInput.Native;

namespace WindowsInput
{
    public class InputSimulator
    {
        public InputSimulator()
        {
            Keyboard = new KeyboardSimulator();
        }

        public KeyboardSimulator Keyboard { get; private set; }
    }

    public class KeyboardSimulator
    {
        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, System.UIntPtr dwExtraInfo);

        public KeyboardSimulator KeyDown(VirtualKeyCode keyCode)
        {
            keybd_event((byte)keyCode, 0, 0, System.UIntPtr.Zero);
            return this;
        }

        public KeyboardSimulator KeyUp(VirtualKeyCode keyCode)
        {
            keybd_event((byte)keyCode, 0, KEYEVENTF_KEYUP, System.UIntPtr.Zero);
            return this;
        }
    }
}

namespace WindowsInput.Native
{
    /// <summary>Windows virtual-key codes of the keys the callers name.</summary>
    public enum VirtualKeyCode : ushort
    {
        BACK = 0x08,
        SHIFT = 0x10,
        CONTROL = 0x11,
        MENU = 0x12,
        PAUSE = 0x13,
        LSHIFT = 0xA0,
        RSHIFT = 0xA1,
        LCONTROL = 0xA2,
        RCONTROL = 0xA3,
    }
}
