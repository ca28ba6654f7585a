// The host's small builders for scene and prefab objects, doing what the Unity editor does by hand:
// make an object under a parent, give it a Text, a Button with its onClick, and so on.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static class Ui
    {
        // A plain object under parent (null: a scene root), tagged when tag is given, active unless said.
        public static GameObject Obj(string name, GameObject parent = null, string tag = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform);
            if (tag != null) go.tag = tag;
            if (!active) go.SetActive(false);
            return go;
        }

        // An object holding component T, returned ready for its fields to be wired.
        public static T Add<T>(string name, GameObject parent = null, string tag = null, bool active = true) where T : Component
        {
            return Obj(name, parent, tag, active).AddComponent<T>();
        }

        // A Text, what `look` prints.
        public static Text Text(string name, GameObject parent, string text = "")
        {
            var t = Add<Text>(name, parent);
            t.text = text;
            return t;
        }

        // A Button with a Text child "Text" and its onClick wired.
        public static Button Button(string name, GameObject parent, UnityAction onClick = null, string label = null)
        {
            var b = Add<Button>(name, parent);
            b.gameObject.AddComponent<Image>();
            Text("Text", b.gameObject, label ?? name);
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        public static Image Image(string name, GameObject parent)
        {
            return Add<Image>(name, parent);
        }

        public static Slider Slider(string name, GameObject parent, float value = 0f)
        {
            var s = Add<Slider>(name, parent);
            s.value = value;
            return s;
        }
    }
}
