/*
 * Component that only holds references set in the inspector: a parent object and two lists of
 * point objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.GameLogic.Character
{
    internal class PathPoints : MonoBehaviour
    {
        public GameObject parentGameObject;

        public List<GameObject> Points;

        public List<GameObject> WorkPointsGameObjects;
    }
}
