/*
 * At start, logs this transform's local and world positions, then three inverse conversions of
 * (0,10,0).
 */
using UnityEngine;

public class UILocalPosUpdate : MonoBehaviour {

	void Start ()
    {
        print(transform.localPosition);
        print(transform.position);

        // The point conversion applies position, rotation and scale; the direction conversion
        // ignores position and scale; the vector conversion ignores only position.
        print(transform.InverseTransformPoint(new Vector3(0,10,0)));
        print(transform.InverseTransformDirection(new Vector3(0, 10, 0)));
        print(transform.InverseTransformVector(new Vector3(0, 10, 0)));

    }

    void Update ()
    {
	
	}
}
