/*
 * Test screen whose six buttons send events through FlurryAnalytics.Instance(): plain events,
 * events with parameters, and timed events that are started and later ended. Every event name ends
 * with the current platform, so reports from different platforms stay apart. Each End button uses
 * the same name as its Log Timed counterpart, and that shared name is what pairs an end with its
 * start. Pressing Escape quits the app.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryAnalyticsTest : MonoBehaviour
{
    float _buttonWidth;
    float _buttonHeight = 60;

    // Unity forbids reading Screen in a field initializer, so the width is set here
    void Start()
    {
        // Fits three equal columns across the shorter screen side, leaving 10-pixel margins and
        // gaps. On 1080x1920, (1080 - 40) / 3 gives 346, because integer division drops the
        // remainder.
        _buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40) / 3;
    }

	/// <summary>
	/// Draws a lot of GUI buttons
	/// </summary>
    void OnGUI()
    {
        // Buttons sit in two rows at y 100 and 200, in columns at x 10, 20 + width and 30 + 2 ×
        // width. GUI.Button returns true only when it is clicked, so each action runs once per
        // press.
        if (GUI.Button(new Rect(10, 100, _buttonWidth, _buttonHeight), "Log Event"))
        {
            FlurryAnalytics.Instance().LogEvent("TEST_EVENT_NO_PARAMS_" + Application.platform.ToString());
        }
		if (GUI.Button(new Rect(20 + _buttonWidth, 100, _buttonWidth, _buttonHeight), "Log Event\n(With params)"))
        {
            // A fresh dictionary is built on every press, so Add never meets a duplicate key.
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("key0", "val0");
            parameters.Add("key1", "val1");
            parameters.Add("key2", "val2");

            FlurryAnalytics.Instance().LogEvent("TEST_EVENT_WITH_PARAMS_" + Application.platform.ToString(), parameters, false);
        }
        if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 100, _buttonWidth, _buttonHeight), "Log Timed Event"))
        {
            FlurryAnalytics.Instance().LogTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString());
        }
		if (GUI.Button(new Rect(10, 200, _buttonWidth, _buttonHeight), "Log Timed Event\n(With params)"))
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("key0", "val0");
            parameters.Add("key1", "val1");
            parameters.Add("key2", "val2");

            FlurryAnalytics.Instance().LogTimedEvent("TEST_EVENT_TIMED_WITH_PARAMS_" + Application.platform.ToString(), parameters);
        }
        if (GUI.Button(new Rect(20 + _buttonWidth, 200, _buttonWidth, _buttonHeight), "End Timed Event"))
        {
            // Ends the event started by the Log Timed Event button, which it matches by name.
            FlurryAnalytics.Instance().EndTimedEvent("TEST_EVENT_TIMED_" + Application.platform.ToString());
        }
		if (GUI.Button(new Rect(30 + 2 * _buttonWidth, 200, _buttonWidth, _buttonHeight), "End Timed Event\n(With params)"))
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("end_key0", "end_val0");
            parameters.Add("end_key1", "end_val1");
            parameters.Add("end_key2", "end_val2");

            // Ends the event started by the Log Timed Event (With params) button. The end
            // parameters sent here differ from the ones sent at the start.
            FlurryAnalytics.Instance().EndTimedEvent("TEST_EVENT_TIMED_WITH_PARAMS_" + Application.platform.ToString(), parameters);
        }
    }

    /// <summary>
    /// Processes update event. Quits if Escape or Android Back button is pressed
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
