/*
 * Counts a UILabel down to an end time as hours:minutes:seconds while enabled, then shows zeros,
 * stops and sends FinishCountDown to the caller.
 */
using UnityEngine;
using System;

public class CountDownLabel:MonoBehaviour
{
    private DateTime endTick;
    private TimeSpan timeSpan;
    private GameObject caller;
    
    private UILabel label;
    
    void Awake()
    {
        label = GetComponent<UILabel>();

        if (label == null)
        {
            Debug.LogError("Cann't find Label!");
        }
        enabled = false;
    }

    public void StartShow(GameObject _caller,DateTime _endTick)
    {
        caller = _caller;
        endTick = _endTick;
        enabled = true;
    }
    
    // Update is called once per frame
    public void Update()
    {
        if (endTick > DateTime.Now)
        {
            timeSpan = endTick - DateTime.Now;
            // TotalHours lets the hours go past 24, e.g. 26 h 5 min 3 s shows 26:05:03.
            label.text=string.Format("{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
			label.text="00:00:00";
            enabled = false;
            // DontRequireReceiver means a caller without FinishCountDown raises no error.
            caller.SendMessage("FinishCountDown",SendMessageOptions.DontRequireReceiver);
        }
    }
}
