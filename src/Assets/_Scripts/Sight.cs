/*
 * A lock-on marker that follows a target car. Show locks on and starts the clock,
 * isShouldAttacking turns true once LOCK_TIME has passed and the target is still in reach, and
 * isShouldChangeTarget turns true once it is gone or out of reach.
 */
using UnityEngine;

public class Sight : MonoBehaviour
{
    const float LOCK_TIME = 0.5f;

    public Transform MoveTarget;
    Transform from;
    Car target;
    float shownTime;

    public void Show(Transform from, Car target)
    {
        this.from = from;
        this.target = target;
        MoveTarget = target.transform;
        shownTime = Time.time;
        gameObject.SetActiveRecursively(true);
    }

    void Update()
    {
        if (MoveTarget != null)
        {
            transform.position = MoveTarget.position;
        }
    }

    public bool isShouldAttacking()
    {
        return !isShouldChangeTarget() && Time.time - shownTime >= LOCK_TIME;
    }

    public bool isShouldChangeTarget()
    {
        // from is set by Show, and after Reset the null target counts as needing a change.
        return target == null || !target.InReach(from.position);
    }

    public void Reset()
    {
        target = null;
        gameObject.SetActiveRecursively(false);
    }
}
