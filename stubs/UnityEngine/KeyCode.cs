// Stand-in for UnityEngine's KeyCode (the Unity engine cannot run here): the keys the game reads, values as Unity's.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Escape = 27,
        D = 100, F = 102, O = 111, P = 112, Q = 113,
        F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F11 = 292, F12 = 293
    }
}
