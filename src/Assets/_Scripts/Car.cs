using UnityEngine;

public class Car : MonoBehaviour
{
    public static Car FindSuitableMotoForAttack(Vector3 position) { return null; }
    public static bool HitTestWithActiveCars(BoxCollider collider) { return false; }
    public static void UpdateActiveCars(float z) { }
    public static void RemoveNotColliderCar() { }
    public static void ClearActiveCars() { }
}
