/*
 * When the spawned fireball starts, it deals damage once to every Enemy inside a square of
 * half-width range around it. Any enemy left at or below zero health is marked dead.
 */
using Assets.GameLogic.Enemy;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.UILogic.RaidSpells
{
    public class Fireball : MonoBehaviour
    {
        public int range = 2;
        public int damage = 100;
        public void Start()
        {
            Enemy[] enemys = FindObjectsOfType<Enemy>();
            foreach (Enemy e in enemys)
            {
                // The bounds are strict and only x and y count. With the fireball at (0,0) and
                // range 2, an enemy at (1.9,-1) is hit but one at (2,0) is not.
                if (e.gameObject.transform.position.x < this.gameObject.transform.position.x + range)
                    if (e.gameObject.transform.position.x > this.gameObject.transform.position.x - range)
                        if (e.gameObject.transform.position.y < this.gameObject.transform.position.y + range)
                            if (e.gameObject.transform.position.y > this.gameObject.transform.position.y - range)
                            {
                                e.health -= damage;
                                if (e.health <= 0)
                                {
                                    e.IsDead = true;
                                }

                        }
            }
        }
    }
}
