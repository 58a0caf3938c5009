// Part of the engine stand-in: UnityEngine.KeyCode, the keys the game's scripts read (and Mouse0, which a touch presses), with Unity's numeric values.
namespace UnityEngine
{
    public enum KeyCode
    {
        Backspace = 8, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, C = 99, D = 100, E = 101, G = 103, K = 107, Q = 113, R = 114, S = 115, U = 117, W = 119, Z = 122, Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadEnter = 271, UpArrow = 273, DownArrow = 274, F1 = 282, F2 = 283, F3 = 284, F4 = 285, LeftShift = 304, LeftControl = 306,
        Mouse0 = 323
    }
}
