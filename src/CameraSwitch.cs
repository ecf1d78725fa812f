/*
 * Keeps the child camera between the two players and switches between past and future through
 * Animator states. Update places the camera at the Lerp point between both players, 10 units back
 * on z, and also runs in the editor. GoToPast and GoToFuture store a callback and play a state.
 * The public Before hooks disable both players' CharInput and show the target node. The After
 * hooks re-enable one player's input, hide the other node and run the stored callback once.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class CameraSwitch : MonoBehaviour
{
    public GameObject PastPlayer;
    public GameObject FuturePlayer;
    public GameObject PastNode;
    public GameObject FutureNode;

    [Range(0f, 1f)]
    public float Lerp;

    private Transform camTrans;
    private Animator anim;

    private int pastHash;
    private int futureHash;

    /// <summary>
    /// Only one callback is held, so calling GoToPast or GoToFuture again before an After hook
    /// replaces it.
    /// </summary>
    private Action onCompleted;

    private void Start()
    {
        camTrans = transform.GetChild(0);
        anim = GetComponent<Animator>();

        pastHash = Animator.StringToHash("SwitchToPast");
        futureHash = Animator.StringToHash("SwitchToFuture");
    }

    private void Update()
    {
        if (PastPlayer == null || FuturePlayer == null) return;

        // Example: Lerp 0.5 with players at (0,0,0) and (8,4,0) puts the camera at (4,2,-10).
        Vector3 dest = Vector3.Lerp(PastPlayer.transform.position, FuturePlayer.transform.position, Lerp);
        dest += new Vector3(0, 0, -10);
        if (camTrans.localPosition != dest)
            camTrans.localPosition = dest;
    }

    public void GoToPast(Action onCompleted = null)
    {
        this.onCompleted = onCompleted;
        anim.Play(pastHash);
    }

    public void GoToFuture(Action onCompleted = null)
    {
        this.onCompleted = onCompleted;
        anim.Play(futureHash);
    }

    public void BeforeSwitchToPast()
    {
        PastNode.SetActive(true);
        PastPlayer.GetComponent<CharInput>().enabled = false;
        FuturePlayer.GetComponent<CharInput>().enabled = false;
    }

    public void BeforeSwitchToFuture()
    {
        FutureNode.SetActive(true);
        FuturePlayer.GetComponent<CharInput>().enabled = false;
        PastPlayer.GetComponent<CharInput>().enabled = false;
    }

    public void AfterSwitchToPast()
    {
        PastPlayer.GetComponent<CharInput>().enabled = true;
        FutureNode.SetActive(false);
        if (onCompleted != null)
        {
            onCompleted();
            onCompleted = null;
        }
    }

    public void AfterSwitchToFuture()
    {
        FuturePlayer.GetComponent<CharInput>().enabled = true;
        PastNode.SetActive(false);
        if (onCompleted != null)
        {
            onCompleted();
            onCompleted = null;
        }
    }
}
