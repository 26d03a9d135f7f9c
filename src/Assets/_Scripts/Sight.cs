using UnityEngine;

public class Sight : MonoBehaviour
{
    public Transform MoveTarget;
    public void Show(Transform from, Car target) { }
    public bool isShouldAttacking() { return false; }
    public bool isShouldChangeTarget() { return false; }
    public void Reset() { }
}
