using UnityEngine;

public class Item : MonoBehaviour
{
    public int Type { get; set; }
    public bool HitTest(Bounds bounds) { return false; }
    public void Dispose() { }
}
