/*
 * Each frame, this copies one transform's local rotation and another's world position onto this
 * object, once either setter has assigned both targets.
 */
using UnityEngine;

public class RotateFollow : MonoBehaviour
{
    public RotateFollow()
    {
    }

    private void Update()
    {
        // Until a rotation target is set, Update leaves this object untouched.
        if (this.rotationTarget == null)
        {
            return;
        }
        base.transform.localRotation = this.rotationTarget.localRotation;
        base.transform.position = this.positionTarget.position;
    }

    public void SetTarget(Transform target, Transform posTarget)
    {
        this.rotationTarget = target;
        this.positionTarget = posTarget;
    }

    public void AssignTargets(Transform target, Transform posTarget)
    {
        this.rotationTarget = target;
        this.positionTarget = posTarget;
    }

    private Transform rotationTarget;

    private Transform positionTarget;
}
