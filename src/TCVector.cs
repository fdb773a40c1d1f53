/*
 * Static vector helpers for 2D angles, direction-scaled speeds and mapping a world object onto a
 * UI canvas.
 */
using UnityEngine;

public class TCVector {

    /// <summary>
    /// 计算2个向量旋转的角度
    /// </summary>
    public static float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
    {
        // angle in [0,180]
        float angle = Vector3.Angle(a, b);

        // The sign of n dotted with a×b tells which way a turns to reach b about n. Mathf.Sign
        // returns 1 for zero, so parallel vectors count as positive.
        float sign = Mathf.Sign(Vector3.Dot(n, Vector3.Cross(a, b)));

        // angle in [-180,180]
        float signed_angle = angle * sign;

        // angle in (0,360]
        return signed_angle <= 0 ? 360 + signed_angle : signed_angle;
    }

    public static float GetAngleByVec(Vector3 p1, Vector3 p2)
    {
        // Only x and y are used, so z is ignored, and the result is the unsigned angle in degrees
        // from 0 to 180.
        float tDot = p1.x * p2.x + p1.y * p2.y;
        float tLengths = Mathf.Sqrt(p1.x * p1.x + p1.y * p1.y) * Mathf.Sqrt(p2.x * p2.x + p2.y * p2.y);

        float tRadian = Mathf.Acos(tDot / tLengths);        //得到的为弧度

        return tRadian * 180 / Mathf.PI;
    }

    public static float GetAngleTwoPoint(Vector3 pFrom, Vector3 pTo)
    {
        Vector3 tVec = new Vector3(pTo.x - pFrom.x, pTo.y - pFrom.y, 0.0f);

        float tAngle = Vector3.Angle(new Vector3(0.0f, 1.0f, 0), tVec);

        // The angle is measured from straight up, and targets to the right give negative degrees,
        // so a point up and to the right at 45° returns -45.
        if (pTo.x > pFrom.x)
            tAngle *= -1.0f;

        return tAngle;
    }

    public static Vector3 WorldToUIPoint(Canvas canvas, Transform worldGo)
    {
        //世界坐标转屏幕坐标
        Vector3 tScrePos = Camera.main.WorldToScreenPoint(worldGo.position);

        //屏幕坐标转换UGUI的世界坐标
        Vector3 tUguiWorldPos = canvas.worldCamera.ScreenToWorldPoint(tScrePos);

        //设置Z值和UI面板的Z值相等
        Vector3 tFinalVec = new Vector3(tUguiWorldPos.x, tUguiWorldPos.y, canvas.GetComponent<RectTransform>().anchoredPosition3D.z);

        return tFinalVec;
    }

    public static Vector3 GetSpeed(Vector3 pBeginVec, Vector3 pEndVec, float pSpeedVar)
    {
        // The result points from begin to end with length pSpeedVar in the xy plane. For example,
        // (0,0) to (3,4) at speed 10 gives a scale of 2 and the result (6,8).
        Vector3 tvec3 = pEndVec - pBeginVec;
        //求出两物体间的距离
        float tDis = Mathf.Sqrt(tvec3.x * tvec3.x + tvec3.y * tvec3.y);

        //将速度均匀分配给X轴和Y轴
        float tRate = pSpeedVar / tDis;
        //将速度的值赋给X轴和Y轴
        return new Vector3(tRate * tvec3.x, tRate * tvec3.y, 0);
    }
}
