// Stands in for PreviewScreenUtil, an imported helper script (maker unknown) that measures a game
// object on screen. Plain stand-in: the object's BoxCollider2D bounds, else a 1x1 rect at its position.
using UnityEngine;

public static class PreviewScreenUtil
{
    public static Rect getObjectBounds(GameObject go)
    {
        BoxCollider2D box = go.GetComponent<BoxCollider2D>();
        if (box != null)
        {
            Bounds b = box.bounds;
            return new Rect(b.min.x, b.min.y, b.size.x, b.size.y);
        }
        Vector3 p = go.transform.position;
        return new Rect(p.x - 0.5f, p.y - 0.5f, 1f, 1f);
    }
}
