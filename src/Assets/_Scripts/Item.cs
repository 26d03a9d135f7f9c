using UnityEngine;
using IceEngine.Utils;

public class Item : MonoBehaviour
{
    int type = -1;

    // a laid item keeps its kind: a new type lays an item of that type in its place
    public int Type
    {
        get { return type; }
        set
        {
            if (type < 0)
            {
                type = value;
            }
            else
            {
                GameScene.Instance.Lay(value, transform.position);
            }
        }
    }

    public bool HitTest(Bounds bounds)
    {
        return collider.enabled && collider.bounds.Intersects(bounds);
    }

    public void Dispose()
    {
        Destroy(GetComponent<Rigidbody>());
        SafeObjPool<GameObject>.Despawn(gameObject);
    }
}
