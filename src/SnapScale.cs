/*
 * In the editor only, rounds the x and y of the local scale to whole numbers each frame and leaves
 * z as it is.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapScale : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
        if (Application.isPlaying)
            return;

        Vector3 scale = transform.localScale;
        scale.x = Mathf.Round(scale.x);
        scale.y = Mathf.Round(scale.y);

        if (transform.localScale != scale)
            transform.localScale = scale;
    }
}
