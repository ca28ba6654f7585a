// The start of the Unity player: where data lives, which scenes and prefabs exist, then scene 0.
// Also resolves the PATHs that the host's commands and the tests name.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Setup
    {
        // Sets the data folder (made if missing), registers scenes 0-2 and the prefabs, loads scene 0.
        // Re-runnable after Engine.Reset().
        public static void Start(string dataPath)
        {
            string full = Path.GetFullPath(dataPath);
            Directory.CreateDirectory(full);
            Application.persistentDataPath = full;
            SceneManager.Register(0, MenuScene.Build);
            SceneManager.Register(1, () => GameScene.Build(1));
            SceneManager.Register(2, () => GameScene.Build(2));
            Prefabs.RegisterAll();
            SceneManager.LoadScene(0);
        }

        // An active scene object by name (breadth-first from the roots, first match),
        // or by a "/"-separated path from a root. Null if none.
        public static GameObject Find(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            GameObject[] roots = Roots();
            var queue = new Queue<Transform>();
            foreach (GameObject root in roots)
            {
                if (root != null && root.activeInHierarchy)
                {
                    queue.Enqueue(root.transform);
                }
            }
            while (queue.Count > 0)
            {
                Transform t = queue.Dequeue();
                if (t.gameObject.name == path)
                {
                    return t.gameObject;
                }
                foreach (Transform child in t)
                {
                    if (child.gameObject.activeInHierarchy)
                    {
                        queue.Enqueue(child);
                    }
                }
            }
            if (!path.Contains("/"))
            {
                return null;
            }
            string[] parts = path.Split('/');
            foreach (GameObject root in roots)
            {
                if (root != null && root.activeInHierarchy && root.name == parts[0])
                {
                    GameObject found = Walk(root.transform, parts, 1);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // The active scene's roots.
        public static GameObject[] Roots()
        {
            return SceneManager.GetActiveScene().GetRootGameObjects();
        }

        private static GameObject Walk(Transform t, string[] parts, int i)
        {
            if (i == parts.Length)
            {
                return t.gameObject;
            }
            // "Name#N": the Nth active child of that name (rows that a list makes from one prefab).
            string name = parts[i];
            int hash = name.LastIndexOf('#');
            int nth;
            if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out nth))
            {
                nth = 0;
            }
            else
            {
                name = name.Substring(0, hash);
            }
            foreach (Transform child in t)
            {
                if (child.gameObject.activeInHierarchy && child.gameObject.name == name && --nth <= 0)
                {
                    GameObject found = Walk(child, parts, i + 1);
                    if (found != null || nth == 0)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }
}
