// Blank placeholders for what a scene file would hand the scripts: art, prefabs and UI references.
// No art is made here: each placeholder is an empty object holding the plain engine components
// that the scripts ask of it (Text, Image, RawImage, AudioSource, Renderer, Animator, ...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Placeholders
    {
        /// <summary>A blank scene object with the UI, audio, render and animation holders scripts read from it.</summary>
        public static GameObject Blank(string name, Transform parent = null)
        {
            var go = new GameObject(name);
            go.AddComponent<Text>();
            go.AddComponent<Image>();
            go.AddComponent<RawImage>();
            go.AddComponent<AudioSource>();
            go.AddComponent<MeshRenderer>().material = new Material { name = name };
            go.AddComponent<Animator>();
            go.AddComponent<ParticleSystem>();
            go.AddComponent<Light>();
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>A blank prefab: kept out of the scene until a script instantiates it.</summary>
        public static GameObject Prefab(string name) => EngineLoop.MakeAsset(Blank(name));

        /// <summary>Gives every unassigned reference of the script a blank placeholder, as a scene would have
        /// assigned it, and empty arrays, lists and strings where Unity's serializer leaves no null.
        /// Fields listed in skip stay as they are.</summary>
        public static T Fill<T>(T script, params string[] skip) where T : MonoBehaviour
        {
            var holder = new GameObject(script.GetType().Name + " references");
            for (Type t = script.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || Array.IndexOf(skip, f.Name) >= 0) continue;
                    object value = f.GetValue(script);
                    if (value is UnityEngine.Object o && o != null) continue;
                    if (value != null && !(value is UnityEngine.Object)) continue;
                    object made = Make(f.FieldType, f.Name, holder.transform);
                    if (made != null) f.SetValue(script, made);
                }
            }
            return script;
        }

        static object Make(Type type, string name, Transform holder)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type == typeof(GameObject)) return Blank(name, holder);
            if (type == typeof(Transform)) return Blank(name, holder).transform;
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Material)) return new Material { name = name };
            if (typeof(UnityEngine.Events.UnityEvent).IsAssignableFrom(type)) return Activator.CreateInstance(type);
            if (typeof(Component).IsAssignableFrom(type) && type.Assembly == typeof(Component).Assembly && !type.IsAbstract)
            {
                var go = Blank(name, holder);
                return go.GetComponent(type) ?? go.AddComponent(type);
            }
            if (type == typeof(Joystick))
            {
                var go = Blank(name, holder);
                go.AddComponent<RectTransform>();
                return go.AddComponent<Joystick>();
            }
            return null;
        }
    }
}
