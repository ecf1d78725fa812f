/*
 * Plays dialogs from an XML asset whose root children are dialogs keyed by an Id attribute and
 * whose own children are lines. ShowDialog opens the canvas and shows the first line, and
 * releasing Return or the DPad center advances to the next. After the last line it may play a
 * camera switch state. HideDialog then closes the canvas, re-enables every CharInput and runs the
 * stored callback once.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DialogSystem : MonoBehaviour
{
    public TextAsset XmlAsset;
    public Canvas DialogsCanvas;

    private XDocument xml;
    private XElement currDialog;
    private int lineIdx;
    private Action onCompleted;

    private void Start()
    {
        xml = XDocument.Parse(XmlAsset.text);
        // Hiding at start also re-enables all CharInput components.
        HideDialog();
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Return) || DPad.GetCenterUp())
        {
            MoveToNextLine();
        }
    }

    public void ShowDialog(string id, bool freezePlayer = false, Action onCompleted = null)
    {
        currDialog = xml.Root.Elements().FirstOrDefault(e => e.Attribute("Id").Value == id);

        // For an unknown id nothing opens, and the callback is neither stored nor run.
        if (currDialog == null)
            return;

        DialogsCanvas.enabled = true;
        // Set to -1 because MoveToNextLine pre-increments, so its first call shows child 0.
        lineIdx = -1;

        if (freezePlayer)
        {
            foreach (var charInput in FindObjectsOfType<CharInput>())
            {
                charInput.enabled = false;
            }
        }

        this.onCompleted = onCompleted;
        MoveToNextLine();
    }

    public void HideDialog()
    {
        currDialog = null;
        DialogsCanvas.enabled = false;

        foreach (var charInput in FindObjectsOfType<CharInput>())
        {
            charInput.enabled = true;
        }

        if (onCompleted != null)
        {
            onCompleted();
            onCompleted = null;
        }
    }

    public void MoveToNextLine()
    {
        if (currDialog == null)
            return;

        var line = currDialog.Elements().Skip(++lineIdx).FirstOrDefault();

        if (line == null)
        {
            if (currDialog.Attribute("GoToPast") != null)
            {
                // These lines play the Animator states directly, so the stored callback in
                // CameraSwitch is left unchanged.
                Camera.main.GetComponentInParent<Animator>().Play("SwitchToPast");
            }
            else if (currDialog.Attribute("GoToFuture") != null)
            {
                Camera.main.GetComponentInParent<Animator>().Play("SwitchToFuture");
            }

            HideDialog();
            return;
        }

        DialogsCanvas.GetComponentInChildren<Text>().text = line.Value;
    }
}
