/* Stand-in for the native AutoCAD entry points that SafeNativeMethods calls (acdb24.dll, accore.dll);
   not the real API. An ObjectId is one pointer (the stand-in's handle to the managed object). */
#include <stdint.h>
#include <string.h>

/* The ads name keeps the ObjectId's pointer. Returns ErrorStatus: 0 = OK, 1 for a null id. */
int acdbGetAdsName(int64_t name[2], void *id)
{
    name[0] = (int64_t)(intptr_t)id;
    name[1] = 0;
    return id ? 0 : 1;
}

/* Hands the pointer back; the managed ResultBuffer.Create lists that object's DXF codes. */
void *acdbEntGet(const int64_t name[2])
{
    return (void *)(intptr_t)name[0];
}

/* The stand-in's UCS for typed input is the WCS: the point is copied. Returns RTNORM. */
int acedTrans(const double *point, const void *from, const void *to, int disp, double *result)
{
    memcpy(result, point, 3 * sizeof(double));
    return 5100;
}
