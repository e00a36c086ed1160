/*
 * Spins the object every frame, with Axis in degrees per second per axis.
 */
using UnityEngine;

public class RotationAnimations : MonoBehaviour {

    public Vector3 Axis;

    void Update () {

        transform.Rotate(Axis * Time.deltaTime);
    }
}
