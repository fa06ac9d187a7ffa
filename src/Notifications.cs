/*
 * Schedules Android local notifications that invite the player back. RequestNotifications does
 * this only once research tech 3 is unlocked, and it first cancels all pending notifications so
 * repeated calls do not stack duplicates. Each message estimates earnings as the current money
 * gain times the elapsed seconds, divided by four.
 */
using Assets.SimpleAndroidNotifications;
using System;
using UnityEngine;

public class Notifications : MonoBehaviour {

    GUI gui;
    ResearchGUI researchGUI;

    void Awake()
    {
        gui = GetComponent<GUI>();
        researchGUI = GetComponent<ResearchGUI>();
    }

    void RemoveAndroidNotifications()
    {
        NotificationManager.CancelAll();
    }

    void RequestAndroidNotifications()
    {
        // The delay and the multiplier use the same 10800 seconds (3 h). For example, a gain of 8
        // gives 8 × 10800 / 4 = 21600, which IntegerSystem formats for the text.
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(3 * 60 * 60), "Come back to Reactor", "Your reactors have made " + gui.IntegerSystem(gui.currentMoneyGain * 10800 / 4, true) + " while you've been away! Come collect your cash now!", new Color(0, 0.6f, 1), NotificationIcon.Event);
        NotificationManager.SendWithAppIcon(TimeSpan.FromSeconds(24 * 60 * 60), "We miss you", "Your reactors have made " + gui.IntegerSystem(gui.currentMoneyGain * 86400 / 4, true) + " while you've been away! Come collect your cash now!", new Color(0, 0.6f, 1), NotificationIcon.Event);
        // Fires at 47.5 hours, but the text reuses the 24-hour amount (86400 seconds). Its title
        // is a localised string looked up through the shared language manager.
        NotificationManager.SendWithAppIcon(TimeSpan.FromHours(47.5), StatsManager.languageManager.GetTextValue("STRING_CHRONO_IMTHEBEST"), "Your reactors have made " + gui.IntegerSystem(gui.currentMoneyGain * 86400 / 4, true) + " while you've been away! Come collect your cash now!", new Color(0, 0.6f, 1), NotificationIcon.Event);
    }

    public void RequestNotifications()
    {
        if (researchGUI.unlockedTech[3] == 1)
        {
            RemoveAndroidNotifications();
            RequestAndroidNotifications();
        }
    }
}
