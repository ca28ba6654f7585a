/*
 * Shows a timed speech bubble above a character. Start looks up the main camera, the Character
 * among the parents and the scene's Manager, then calls doSpeech on a repeating timer. doSpeech
 * sometimes shows the bubble with a line chosen at random from remarks built from the Manager's
 * and Character's current state. close hides the bubble again five seconds later.
 */
using System;
using System.Collections.Generic;
using Assets.GameLogic.Base;
using Assets.GameLogic.Character;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.GameLogic.Character
{
    public class SpeechBubble : MonoBehaviour
    {
        public Camera Camera;
        public Image image;
        public Text Text;
        public Manager manager;

        public Character Character;

        public void Start()
        {
            Camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            Character = gameObject.GetComponentInParent<Character>();
            manager = FindObjectOfType<Manager>();
            // The repeat interval is drawn once per bubble, between 5 and 15 seconds, so bubbles
            // on different characters do not all fire together.
            InvokeRepeating("doSpeech",0.0f, Random.Range(5.0f,15.0f));
        }

        public void doSpeech()
        {
            // Speech appears only when the camera is zoomed in to an orthographic size below 4,
            // and then on a 1-in-5 roll, because the integer Random.Range(0,5) gives 0 to 4.
            if (Camera.orthographicSize < 4 && Random.Range(0,5) == 1) {
                image.enabled = true;
                Text.gameObject.SetActive(true);

                var Texts = new List<string>();

                if(manager.happyness>0.5f)
                {
                    Texts.Add("I love this Guild!");
                }

                if (manager.Rats > 5)
                {
                    Texts.Add("Aww there are so many rats!");
                }

                if (manager.Rubbish > 5)
                {
                    Texts.Add("Aww there is so much rubbish!");
                }

                if (manager.Sickness > 5)
                {
                    Texts.Add("I don't feel so well");
                }

                if (Character.health < Character.maxHealth)
                {
                    Texts.Add("I need a healer...");
                }

                if (manager.Apples < 10)
                {
                    Texts.Add("We need more apples");
                }

                if (manager.Chicken < 10)
                {
                    Texts.Add("I would love some chicken");
                }

                if (manager.Veg < 10)
                {
                    Texts.Add("There is so little veg");
                }

                // These four lines are always added, so the list is never empty and
                // Random.Range(0, Count) always picks a valid index. For example, if only the rat
                // condition holds, each of the five lines has a 1-in-5 chance.
                Texts.Add("I would love an adventure");
                Texts.Add("I want some better armour");
                Texts.Add("I want a new weapon");
                Texts.Add("What a nice day!");

                Text.text = Texts[Random.Range(0, Texts.Count)];

                // The bubble hides after 5 seconds whether or not another doSpeech has run since.
                Invoke("close",5f);

            }
        }

        public void close()
        {
            image.enabled = false;
            Text.gameObject.SetActive(false);
        }
    }
}
