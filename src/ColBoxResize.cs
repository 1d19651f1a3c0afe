/*
 * On its first Update, sizes this object's BoxCollider to the parent UIWidget's width and height
 * with depth 1, then does nothing more.
 */
using UnityEngine;

public class ColBoxResize : MonoBehaviour
{
    bool _inited;

    void Update()
        {
        if (_inited) return;

        UIWidget widget = transform.parent.GetComponent<UIWidget>();
        GetComponent<BoxCollider>().size = new Vector3(widget.width, widget.height, 1);
        _inited = true;
        }
}
