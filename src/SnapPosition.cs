/*
 * In the editor only, rounds the x and y of the world position to whole units each frame and
 * leaves z as it is.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SnapPosition : MonoBehaviour
{
    private void Start()
    {

    }

    private void Update()
    {
        if (Application.isPlaying)
            return;

        Vector3 pos = transform.position;
        pos.x = Mathf.Round(pos.x);
        pos.y = Mathf.Round(pos.y);

        if (transform.position != pos)
            transform.position = pos;
    }
}
