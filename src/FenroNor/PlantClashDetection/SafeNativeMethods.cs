/*
 * Declares native AutoCAD entry points and wraps two of them for managed use. EntGet turns an
 * ObjectId into an ads name and reads the entity's definition list as a ResultBuffer.
 * FromWorldToUserCS converts a point from world to user coordinates through acedTrans.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.Runtime;

using System;
using System.Runtime.InteropServices;

using FenroNor.PlantToolLogger;

namespace FenroNor.PlantClashDetection
{
  internal static class SafeNativeMethods
  {
    /// <summary>
    /// The values 0 and 1 are the coordinate system codes that acedTrans reads from the result
    /// buffers.
    /// </summary>
    public enum CoordSystem : int {WCS, UCS};
    [DllImport("acdb24.dll", CallingConvention = CallingConvention.Cdecl, EntryPoint = "?acdbGetAdsName@@YA?AW4ErrorStatus@Acad@@AEAY01_JVAcDbObjectId@@@Z")]
    public static extern ErrorStatus acdbGetAdsName(long[] name, ObjectId id);
    [DllImport("accore.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern IntPtr acdbEntGet(long[] name);

    [DllImport("accore.dll", CallingConvention = CallingConvention.Cdecl)]
    static extern int acedTrans(double[] point, IntPtr fromRb, IntPtr toRb, int disp, double[] result);

    private static log4net.ILog Log => LogHelper.Log();

    /// <summary>
    /// Returns null if the ads name cannot be obtained or acdbEntGet returns no list. The true flag
    /// hands the native list to the returned buffer, which the caller disposes.
    /// </summary>
    public static ResultBuffer EntGet(ObjectId id)
    {
      long[] name = new long[2];
      if (acdbGetAdsName(name, id) == ErrorStatus.OK)
      {
        var rsb = acdbEntGet(name);
        if (rsb != IntPtr.Zero)
        {
          return ResultBuffer.Create(rsb, true);
        }
      }
      return null;
    }

    public static Point3d FromWorldToUserCS (Point3d point)
    {
      using (var fromRb = new ResultBuffer(new TypedValue((int)LispDataType.Int16, (short)CoordSystem.WCS)))
      using (var toRb = new ResultBuffer(new TypedValue((int)LispDataType.Int16, (short)CoordSystem.UCS)))
      {
        // Passing disp as 0 makes acedTrans treat the input as a point rather than a displacement.
        // Both buffers are disposed once the call returns.
        double[] result = new double[3];
        acedTrans(point.ToArray(), fromRb.UnmanagedObject, toRb.UnmanagedObject, 0, result);
        return new Point3d(result);
      }
    }
  }
}
