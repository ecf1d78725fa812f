/*
 * An on-screen pad whose Press and Release methods set static flags, which CharInput and
 * DialogSystem read like input axes. The object stays active only on mobile platforms, so
 * elsewhere every flag stays false.
 */
using UnityEngine;

public class DPad : MonoBehaviour
{
    private static bool wasCenter, isUp, isDown, isLeft, isRight, isCenter;

    private void Start()
    {
        gameObject.SetActive(Application.isMobilePlatform);
    }

    private void Update()
    {

    }

    public void LateUpdate()
    {
        // Copying the flag here makes GetCenterUp true from a release until this LateUpdate runs
        // again.
        wasCenter = isCenter;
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
        isDown = true;
    }

    public void ReleaseDown()
    {
        isDown = false;
    }

    public void PressLeft()
    {
        isLeft = true;
    }

    public void ReleaseLeft()
    {
        isLeft = false;
    }

    public void PressRight()
    {
        isRight = true;
    }

    public void ReleaseRight()
    {
        isRight = false;
    }

    public void PressCenter()
    {
        isCenter = true;
    }

    public void ReleaseCenter()
    {
        isCenter = false;
    }

    public static float GetAxisH()
    {
        // Opposite directions cancel, so right and left held together give 0.
        float result = 0;
        if (isRight) result++;
        if (isLeft) result--;
        return result;
    }

    public static float GetAxisV()
    {
        float result = 0;
        if (isUp) result++;
        if (isDown) result--;
        return result;
    }

    public static bool GetCenterUp()
    {
        return wasCenter && !isCenter;
    }
}
