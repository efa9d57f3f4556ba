using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Game.Tests
{
    /// <summary>The world scene as the game reaches it, and the inputs and scene objects the jobs'
    /// tests need.</summary>
    public abstract class WorldTest : GameTest
    {
        /// <summary>A first launch on the main menu (prefs back to defaults), the prefs given, then the
        /// world scene. As the scene has it, the camera sits on its spot behind the player (CameraFollow3
        /// snaps the camera to cameraSpot) and the player object is named Remodel4.</summary>
        protected static Character3 World(params (string key, int value)[] prefs)
        {
            Load("MainMenu");
            PlayerPrefs.SetInt("Checkpoint", 1);
            foreach (var (key, value) in prefs) PlayerPrefs.SetInt(key, value);
            SceneManager.LoadScene("Ergosphere");
            var follow = UnityEngine.Object.FindObjectOfType<CameraFollow3>();
            follow.cameraSpot.transform.SetParent(follow.actualCamera.transform.parent, false);
            follow.cameraSpot.transform.localPosition = follow.actualCamera.transform.localPosition;
            var player = UnityEngine.Object.FindObjectOfType<Character3>();
            player.name = "Remodel4";
            EngineLoop.RunFrames(5);
            return player;
        }

        /// <summary>An object with a trigger sphere, as pickups, hazards and items have.</summary>
        protected static GameObject Thing(string name, Vector3 at, string tag = "Untagged", float radius = 0.5f)
        {
            var go = new GameObject(name) { tag = tag };
            go.transform.position = at;
            var sphere = go.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = radius;
            return go;
        }

        /// <summary>Presses the buttons for one frame (held ones stay held).</summary>
        protected static void Press(params string[] buttons)
        {
            foreach (var b in buttons) Input.SetButton(b, true);
            EngineLoop.Frame();
            foreach (var b in buttons) Input.SetButton(b, false);
        }

        /// <summary>Dash held, Meteor pressed on the next frame.</summary>
        protected static void DashMeteor()
        {
            Input.SetButton("Dash", true);
            EngineLoop.Frame();
            Press("Meteor");
            Input.SetButton("Dash", false);
        }

        /// <summary>An axis pushed for one frame, as a key of the axis would (button and value).</summary>
        protected static void Push(string axis, float value)
        {
            Input.SetButton(axis, true);
            Input.SetAxis(axis, value);
            EngineLoop.Frame();
            Input.SetButton(axis, false);
            Input.SetAxis(axis, 0f);
        }

        /// <summary>Adds an internal script of the game (Equip, Cannon, ...) by name.</summary>
        protected static MonoBehaviour Add(GameObject go, string type) =>
            (MonoBehaviour)go.AddComponent(typeof(Character3).Assembly.GetType(type));

        /// <summary>Wires one of Equip's events to a method of another script, as the Inspector does
        /// (Unity's serializer gives every event field an instance).</summary>
        protected static void Wire(MonoBehaviour equip, string evt, MonoBehaviour target, string method, params object[] args)
        {
            foreach (var f in equip.GetType().GetFields().Where(f => typeof(UnityEvent).IsAssignableFrom(f.FieldType)))
                if (f.GetValue(equip) == null) f.SetValue(equip, Activator.CreateInstance(f.FieldType));
            var m = target.GetType().GetMethod(method);
            ((UnityEvent)equip.GetType().GetField(evt).GetValue(equip)).AddListener(() => m.Invoke(target, args.Length == 0 ? null : args));
        }
    }
}
