/*
 * Maps the system clock's hour to DAY, EVENING or NIGHT, recomputing only when the hour changes.
 */
using UnityEngine;

public class TimeOfDay : MonoBehaviour
{
    System.DateTime time;

    public enum TIMESTATE { DAY, EVENING, NIGHT };

    int prevHour;

    public int hour;
    public TIMESTATE timeState;

    // Start is called before the first frame update
    void Start()
    {
        timeState = TIMESTATE.NIGHT;

        time = System.DateTime.Now;
        hour = time.Hour;
        print("System Time: " + time.Hour + ":" + time.Minute);
    }

    // Update is called once per frame
    void Update()
    {
        time = System.DateTime.Now;
        hour = time.Hour;

        // prevHour starts at 0, so a first reading of hour 0 recomputes nothing; the NIGHT set in
        // Start already matches.
        if (hour != prevHour)
        {
            prevHour = hour;

            // Hours 20-23 and 0-3 are night, 4-5 and 18-19 evening, 6-17 day; the ranges don't
            // overlap, so exactly one branch applies.
            if (hour >= 20 || hour < 4)
            {
                timeState = TIMESTATE.NIGHT;
            }

            if (hour >= 4 && hour < 6 || hour >= 18 && hour < 20)
            {
                timeState = TIMESTATE.EVENING;
            }

            if (hour >= 6 && hour < 18)
            {
                timeState = TIMESTATE.DAY;
            }
        }
    }
}
