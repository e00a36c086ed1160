using UnityEngine;

public class RotateAroundScript : MonoBehaviour
{

    public Transform Target;
    public float Speed = 90;

    // Update is called once per frame
    void Update()
    {
        // Orbits Target about this object's own up axis, which must be assigned. At 90 degrees per
        // second, one orbit takes 4 s.
        transform.RotateAround(Target.transform.position, transform.up, Speed * Time.deltaTime);
    }
}
