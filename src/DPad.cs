using UnityEngine;

public class DPad : MonoBehaviour
{
    private static bool wasCr, isUp, isDn, isLt, isRt, isCr;

    private void Start()
    {
        gameObject.SetActive(Application.isMobilePlatform);
    }

    private void Update()
    {

    }

    public void LateUpdate()
    {
        wasCr = isCr;
    }

    public void PressUp()
    {
        isUp = true;
    }

    public void ReleaseUp()
    {
        isUp = false;
    }

    public void PressDown()
    {
        isDn = true;
    }

    public void ReleaseDown()
    {
        isDn = false;
    }

    public void PressLeft()
    {
        isLt = true;
    }

    public void ReleaseLeft()
    {
        isLt = false;
    }

    public void PressRight()
    {
        isRt = true;
    }

    public void ReleaseRight()
    {
        isRt = false;
    }

    public void PressCenter()
    {
        isCr = true;
    }

    public void ReleaseCenter()
    {
        isCr = false;
    }

    public static float GetAxisH()
    {
        float result = 0;
        if (isRt) result++;
        if (isLt) result--;
        return result;
    }

    public static float GetAxisV()
    {
        float result = 0;
        if (isUp) result++;
        if (isDn) result--;
        return result;
    }

    public static bool GetCenterUp()
    {
        return wasCr && !isCr;
    }
}
