// Host: builds scene objects in code, the way the editor's scene files would hold them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        /// <summary>A plain GameObject under parent (null: a scene root) at a local position.</summary>
        public static GameObject Go(string name, Transform parent = null, Vector3 position = default(Vector3), bool active = true)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            if (!active) go.SetActive(false);
            return go;
        }

        /// <summary>A new GameObject holding a component of type T.</summary>
        public static T Add<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
        {
            return Go(name, parent, position).AddComponent<T>();
        }

        public static Camera MainCamera(Vector3 position, Vector3 lookAt)
        {
            Camera camera = Add<Camera>("MainCamera", null, position);
            camera.gameObject.tag = "MainCamera";
            camera.transform.LookAt(lookAt);
            return camera;
        }

        public static EventSystem EventSystem()
        {
            return Add<EventSystem>("EventSystem");
        }

        public static Canvas Canvas(string name = "Canvas")
        {
            Canvas canvas = Ui(name, null).gameObject.AddComponent<Canvas>();
            canvas.gameObject.layer = LayerMask.NameToLayer("UI");
            return canvas;
        }

        /// <summary>A UI object: a GameObject with a RectTransform.</summary>
        public static RectTransform Ui(string name, Transform parent, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            if (!active) go.SetActive(false);
            return go.GetComponent<RectTransform>();
        }

        /// <summary>Blank art: the placeholder sprite of every Image.</summary>
        public static Sprite BlankSprite(string name)
        {
            return Sprite.Create(name);
        }

        /// <summary>A panel: a UI object with a blank Image.</summary>
        public static RectTransform Panel(string name, Transform parent, bool active = true)
        {
            RectTransform rt = Ui(name, parent, active);
            rt.gameObject.AddComponent<Image>().sprite = BlankSprite(name + "Sprite");
            return rt;
        }

        public static Image Image(string name, Transform parent)
        {
            return Panel(name, parent).GetComponent<Image>();
        }

        public static Text Text(string name, Transform parent, string text)
        {
            Text t = Ui(name, parent).gameObject.AddComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>A Button with a child Text "NAME Label" and onClick wired to the given calls, in order.</summary>
        public static Button Button(string name, Transform parent, string label, params UnityAction[] onClick)
        {
            RectTransform rt = Panel(name, parent);
            Button button = rt.gameObject.AddComponent<Button>();
            Text(name + "Label", rt, label);
            foreach (UnityAction action in onClick) button.onClick.AddListener(action);
            return button;
        }

        public static Toggle Toggle(string name, Transform parent, string label, bool isOn, UnityAction<bool> onValueChanged = null)
        {
            RectTransform rt = Ui(name, parent);
            Toggle toggle = rt.gameObject.AddComponent<Toggle>();
            toggle.isOn = isOn;
            Text(name + "Label", rt, label);
            if (onValueChanged != null) toggle.onValueChanged.AddListener(onValueChanged);
            return toggle;
        }

        public static Dropdown Dropdown(string name, Transform parent, IEnumerable<string> options, UnityAction<int> onValueChanged = null)
        {
            RectTransform rt = Ui(name, parent);
            Dropdown dropdown = rt.gameObject.AddComponent<Dropdown>();
            foreach (string option in options) dropdown.options.Add(new Dropdown.OptionData(option));
            if (onValueChanged != null) dropdown.onValueChanged.AddListener(onValueChanged);
            return dropdown;
        }

        public static ScrollRect ScrollRect(string name, Transform parent)
        {
            RectTransform rt = Panel(name, parent);
            ScrollRect scroll = rt.gameObject.AddComponent<ScrollRect>();
            scroll.content = Ui(name + "Content", rt);
            return scroll;
        }

        /// <summary>An AudioSource on go with a silent placeholder clip of the given length.</summary>
        public static AudioSource Audio(GameObject go, float seconds, bool loop = false)
        {
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = Clip(go.name + "Clip", seconds);
            source.loop = loop;
            source.playOnAwake = false;
            return source;
        }

        /// <summary>Blank art: a silent clip of a few seconds.</summary>
        public static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
        }
    }
}
