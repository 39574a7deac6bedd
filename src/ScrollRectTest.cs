using UnityEngine;
using UnityEngine.UI;

public class ScrollRectTest : MonoBehaviour
{
    public ScrollRect s;

    // Use this for initialization
    void Start () {
        // The normalized position runs from 0 at the bottom to 1 at the top, so 0.5 is the middle.
        s.verticalNormalizedPosition = 0.5f;
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.A))
        {
            s.verticalNormalizedPosition = 0;
        }
    }
}
