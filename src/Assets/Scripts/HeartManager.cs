/*
 * On start, grants the starting hearts once, tracked by a PlayerPrefs flag. It opens the daily
 * life menu when the stored date differs from today, then stores today's date.
 */
using UnityEngine;
using System;

public class HeartManager : MonoBehaviour
{
    public int numberOfHeartsToRecieveFirstStart = 5;
    public GameObject dailyLifeMenu;
	// Use this for initialization
	void Start ()
    {
        if (PlayerPrefs.GetString ("FirstHeartRecieved", "not set") == "not set")
        {
            CoinBank.RecieveHearts(numberOfHeartsToRecieveFirstStart);
            PlayerPrefs.SetString("FirstHeartRecieved", "set");
        }
       
        // The date is stored even when no menu is assigned, so the menu opens at most once per
        // day.
        if (PlayerPrefs.GetString("lastDate", "2019-04-11") != DateTime.Today.ToString("yyyy-MM-dd"))
        {
            if (dailyLifeMenu != null)
            {
                dailyLifeMenu.SetActive(true);
            }
            PlayerPrefs.SetString("lastDate", DateTime.Today.ToString("yyyy-MM-dd"));
        }
	}
}
