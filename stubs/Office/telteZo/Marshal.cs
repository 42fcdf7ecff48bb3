// Stand-in for System.Runtime.InteropServices.Marshal inside the namespace telteZo (found there before the framework's class):
// stand-in Office objects are not COM objects, so releasing one returns 0 instead of throwing, and GetActiveObject finds a running stand-in Excel; everything else hands on unchanged.
using System;
using SysMarshal = System.Runtime.InteropServices.Marshal;

namespace telteZo
{
    public static class Marshal
    {
        public static int ReleaseComObject(object o) => o != null && !SysMarshal.IsComObject(o) ? 0 : SysMarshal.ReleaseComObject(o);

        public static int FinalReleaseComObject(object o) => o != null && !SysMarshal.IsComObject(o) ? 0 : SysMarshal.FinalReleaseComObject(o);

        public static IntPtr AllocCoTaskMem(int cb) => SysMarshal.AllocCoTaskMem(cb);

        public static IntPtr GetIUnknownForObject(object o) => SysMarshal.GetIUnknownForObject(o);

        public static int Release(IntPtr pUnk) => SysMarshal.Release(pUnk);

        public static object PtrToStructure(IntPtr ptr, Type structureType) => SysMarshal.PtrToStructure(ptr, structureType);

        public static void StructureToPtr(object structure, IntPtr ptr, bool fDeleteOld) => SysMarshal.StructureToPtr(structure, ptr, fDeleteOld);

        public static int SizeOf(object structure) => SysMarshal.SizeOf(structure);

        public static int SizeOf(Type t) => SysMarshal.SizeOf(t);

        public static int SizeOf<T>(T structure) => SysMarshal.SizeOf(structure);

        /// <summary>A running stand-in Excel for "Excel.Application"; anything else hands on.</summary>
        public static object GetActiveObject(string progID) => progID == "Excel.Application" && Microsoft.Office.Interop.Excel.Application.Running != null
            ? Microsoft.Office.Interop.Excel.Application.Running : SysMarshal.GetActiveObject(progID);
    }
}
