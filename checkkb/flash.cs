/*
 * Declares entry points in two native libraries, all called with the C calling convention. The
 * program's entry point uses only getKeyboardType, and that call loads MathLibrary.dll when it
 * first runs.
 */
using System.Runtime.InteropServices;

namespace checkkb
{
    class flash
    {
        [DllImport("ODMLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool ODM_getDevice();
        [DllImport("ODMLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern string ODM_getFWVersion();
        [DllImport("MathLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool OEM_GetDevice();
        [DllImport("MathLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void getFirmwareVersion(byte[] fwver);
        [DllImport("MathLibrary.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int getKeyboardType();
    }
}
