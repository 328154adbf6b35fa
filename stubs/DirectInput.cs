// Stand-in for Managed DirectX's DirectInput (Microsoft.DirectX.DirectInput.dll): the keyboard and
// the mouse are read from the messages of this program's own windows.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.DirectX.DirectInput
{
    [Flags] public enum CooperativeLevelFlags { Background = 1, NonExclusive = 2 }

    /// <summary>
    /// The keys by what the user presses, as the windows report them.
    /// </summary>
    public enum Key
    {
        A = Keys.A, C = Keys.C, D = Keys.D, F = Keys.F, Q = Keys.Q, S = Keys.S, V = Keys.V, W = Keys.W, X = Keys.X, Z = Keys.Z,
        D1 = Keys.D1, D2 = Keys.D2, F5 = Keys.F5, F6 = Keys.F6, Space = Keys.Space, Escape = Keys.Escape,
        Period = Keys.OemPeriod, Comma = Keys.Oemcomma, SemiColon = Keys.OemSemicolon, Slash = Keys.OemQuestion, Grave = Keys.Oemtilde,
        Subtract = Keys.Subtract, Add = Keys.Add,
        NumPad2 = Keys.NumPad2, NumPad4 = Keys.NumPad4, NumPad6 = Keys.NumPad6, NumPad7 = Keys.NumPad7, NumPad8 = Keys.NumPad8, NumPad9 = Keys.NumPad9
    }

    public static class SystemGuid
    {
        public static readonly Guid Keyboard = Guid.NewGuid();
        public static readonly Guid Mouse = Guid.NewGuid();
    }

    public class KeyboardState
    {
        private HashSet<Keys> held;

        internal KeyboardState(HashSet<Keys> held) { this.held = new HashSet<Keys>(held); }

        public bool this[Key key] { get { return held.Contains((Keys)key); } }
    }

    public struct MouseState
    {
        public int X;
        public int Y;
        public int Z;
        internal byte[] buttons;

        public byte[] GetMouseButtons() { return buttons; }
    }

    public class Device
    {
        // Shared by every device: the keys held in the program's windows and the wheel turned in all.
        private static HashSet<Keys> held;
        private static int wheel;
        private Point lastPosition;
        private int lastWheel;

        public Device(Guid deviceGuid)
        {
            if (held == null)
            {
                held = new HashSet<Keys>();
                Application.AddMessageFilter(new Filter());
            }
        }

        public void SetCooperativeLevel(Control parent, CooperativeLevelFlags flags) { }

        // Holds nothing of its own to let go of: the keys and the wheel are shared by all devices.
        public void Dispose() { }

        public void Acquire()
        {
            lastPosition = Control.MousePosition;
            lastWheel = wheel;
        }

        public KeyboardState GetCurrentKeyboardState() { return new KeyboardState(held); }

        /// <summary>
        /// X and Y are the mouse's movement since the previous read, Z the wheel turned since then
        /// (120 a notch); the buttons are left, right and middle.
        /// </summary>
        public MouseState CurrentMouseState
        {
            get
            {
                MouseState state = new MouseState();
                Point position = Control.MousePosition;
                MouseButtons down = Control.MouseButtons;
                state.X = position.X - lastPosition.X;
                state.Y = position.Y - lastPosition.Y;
                state.Z = wheel - lastWheel;
                state.buttons = new byte[] {
                    (byte)((down & MouseButtons.Left) != 0 ? 0x80 : 0),
                    (byte)((down & MouseButtons.Right) != 0 ? 0x80 : 0),
                    (byte)((down & MouseButtons.Middle) != 0 ? 0x80 : 0) };
                lastPosition = position;
                lastWheel = wheel;
                return state;
            }
        }

        private class Filter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                switch (m.Msg)
                {
                    case 0x100: // WM_KEYDOWN
                    case 0x104: // WM_SYSKEYDOWN
                        held.Add((Keys)(int)m.WParam);
                        break;
                    case 0x101: // WM_KEYUP
                    case 0x105: // WM_SYSKEYUP
                        held.Remove((Keys)(int)m.WParam);
                        break;
                    case 0x20A: // WM_MOUSEWHEEL, the turn in the high word
                        wheel += (short)((long)m.WParam >> 16);
                        break;
                }
                return false;
            }
        }
    }
}
