using UnityEngine;

public class TimerTest : MonoBehaviour {

    int id0;
    int id1=-1;

    GameDateCountTimer timer;
    CustomTimer customTimer;

    // Update is called once per frame
    void Update () {
	    if (Input.GetKeyDown(KeyCode.A))
        {
            Qarth.Log.i("tick");

            customTimer = new CustomTimer(6, 1);
        }
        if (Input.GetKeyDown(KeyCode.Alpha0))
        {
            // Before A is pressed there is no timer to update.
            if (customTimer != null)
            {
                customTimer.UpdateSeconds(2);
            }
        }
    }
}
