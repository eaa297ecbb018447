/*
 * In each LateUpdate, sets this object's local position to its parent's world position, negated.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundLockPos : MonoBehaviour
{
    void LateUpdate() {
        transform.localPosition = -transform.parent.position;
    }
}
