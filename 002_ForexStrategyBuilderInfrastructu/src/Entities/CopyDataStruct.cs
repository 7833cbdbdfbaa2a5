using System;
using System.Runtime.InteropServices;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> The data of a WM_COPYDATA window message: a code and a text </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CopyDataStruct
    {
        public IntPtr DwData;
        public int CbData;
        [MarshalAs(UnmanagedType.LPStr)] public string LpData;
    }
}
