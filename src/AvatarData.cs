/*
 * Unity component that stores one integer id, mId, on its object.
 */
using UnityEngine;

public class AvatarData : MonoBehaviour {

    public int mId;

}
