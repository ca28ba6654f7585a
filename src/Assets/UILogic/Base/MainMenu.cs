/*
 * Lights the main and people alarms when any exploring character has finished the trip back. Start
 * runs check at once and then every 10 seconds. The return trip is taken as half the outbound
 * time, capped at 900,000,000,000 ticks (25 hours). Both alarms are on while at least one
 * returning character's trip has elapsed.
 */
using Assets.GameLogic.Base;
using Assets.GameLogic.Webservices;
using System;
using UnityEngine.UI;

namespace Assets.UILogic.Base
{ 
    using UnityEngine;
    
    class MainMenu : MonoBehaviour
    {
        public GameObject MainAlarm;
        public GameObject PeopleAlarm;
        public Manager Manager;

        public void open()
        {
            SelectionUtility.clearMenus();
            this.gameObject.SetActive(true);
        }

        public void Start()
        {
            this.InvokeRepeating("check",0, 10f);
        }


        public void check()
        {
            // A null exploring list counts as empty, which leaves both alarms off.
            var characters = SaveManager.GameSave.CharectersExploring != null ? SaveManager.GameSave.CharectersExploring : new System.Collections.Generic.List<charecterData>();
            var Returning = false;
            foreach (var data in characters)
            {
            
                if (data.isReturning)
                {
                    // Four hours out gives two hours back; if 2.5 hours have passed since the
                    // return began, the remainder is negative and the character counts as back.
                    var TS = data.ExploringReturnStartTime.Subtract(data.ExploringStartTime);
                    if (TS.Ticks / 2 > 900000000000)
                    {
                        TS = new TimeSpan(900000000000);
                    }
                    else
                    {
                        TS = new TimeSpan(TS.Ticks / 2);
                    }
                    var timeWaiting = DateTime.Now.Subtract(data.ExploringReturnStartTime);
                    TS = TS.Subtract(timeWaiting);
                    if (TS.Ticks <= 0)
                    {
                        Returning = true;
                    }
                }
            
            }
            // Both alarms follow the same flag.
            if (Returning)
            {
                this.MainAlarm.SetActive(true);
            }
            else
            {
                this.MainAlarm.SetActive(false);
            }

            if (Returning)
            {
                this.PeopleAlarm.SetActive(true);
            }
            else
            {
                this.PeopleAlarm.SetActive(false);
            }
        }
    }
}
