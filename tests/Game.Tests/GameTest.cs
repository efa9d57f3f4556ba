using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts from a fresh engine (scene, time, input, prefs), the example's scenes
    /// registered, and the scripts' statics back at their first values.</summary>
    public abstract class GameTest
    {
        static Dictionary<FieldInfo, object> initialStatics;

        protected GameTest()
        {
            EngineLoop.Reset();
            RestoreStatics();
            Scenes.RegisterAll();
        }

        static void RestoreStatics()
        {
            var fields = typeof(Character3).Assembly.GetTypes().Where(t => t.Namespace == null && !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.Name.Contains("<"));
            if (initialStatics == null)
            {
                initialStatics = new Dictionary<FieldInfo, object>();
                foreach (var f in fields) initialStatics[f] = Copy(f.GetValue(null));
                return;
            }
            foreach (var pair in initialStatics)
            {
                object value = Copy(pair.Value);
                if (!pair.Key.IsInitOnly) pair.Key.SetValue(null, value);
                else if (pair.Key.GetValue(null) is IList list && value is IList initial) { list.Clear(); foreach (var item in initial) list.Add(item); }
            }
        }

        static object Copy(object value) => value switch
        {
            Array a => a.Clone(),
            IList list when list.GetType().IsGenericType => Activator.CreateInstance(list.GetType(), list),
            _ => value,
        };

        /// <summary>Loads a scene registered by the example and runs its first frames.</summary>
        protected static void Load(string scene, int frames = 2)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            EngineLoop.RunFrames(frames);
        }

        /// <summary>The world scene after a first launch (so the in-game menu keeps it), with the given saved spells.
        /// Start has not run yet: the test can hand the scene's objects over first.</summary>
        protected static Character3 SavedWorld(params string[] spells)
        {
            PlayerPrefs.SetInt("thisVersion", 244);
            foreach (var s in spells) PlayerPrefs.SetInt(s, 3);
            Load("Ergosphere", 0);
            return UnityEngine.Object.FindObjectOfType<Character3>();
        }

        /// <summary>An enemy as a scene holds it: controller, animator, armature, body and its two impact points.</summary>
        protected static GameObject Enemy(Vector3 at)
        {
            var enemy = new GameObject("Enemy");
            enemy.tag = "Enemy";
            enemy.AddComponent<CharacterController>();
            enemy.AddComponent<Animator>();
            enemy.AddComponent<AudioSource>();
            Placeholders.Blank("Armature", enemy.transform);
            Placeholders.Blank("Body", enemy.transform);
            var script = enemy.AddComponent<EnemyScript>();
            script.ImpactPointLeft = Placeholders.Blank("ImpactPointLeft", enemy.transform);
            script.ImpactPointRight = Placeholders.Blank("ImpactPointRight", enemy.transform);
            script.ImpactPointLeft.AddComponent<BoxCollider>().isTrigger = true;
            script.ImpactPointRight.AddComponent<BoxCollider>().isTrigger = true;
            Placeholders.Fill(script);
            enemy.transform.position = at;
            return enemy;
        }

        /// <summary>The player's Context2 prefab: the story's dialogue box, a ContextScript telling the story in its own Text.</summary>
        protected static void GiveStoryBox(Character3 player)
        {
            var context = Placeholders.Prefab("Context2");
            var script = context.AddComponent<ContextScript>();
            script.storyTelling = true;
            script.ContextTextObject = context;
            Placeholders.Fill(script);
            player.Context2 = context;
        }

        /// <summary>The player's AccretionDisk1 prefab: a PlayerAttack trigger sphere with AccretionDiskAttack.</summary>
        protected static void GiveAccretionDisk(Character3 player)
        {
            var disk = Placeholders.Prefab("AccretionDisk");
            disk.tag = "PlayerAttack";
            var trigger = disk.AddComponent<SphereCollider>();
            trigger.isTrigger = true; trigger.radius = 6f;
            Placeholders.Fill(disk.AddComponent<AccretionDiskAttack>());
            player.AccretionDisk1 = disk;
        }

        /// <summary>Dash+Meteor at a chest: the player bucks it, and the buck animation events run a
        /// frame apart.</summary>
        protected static void Buck(Character3 player)
        {
            Input.SetButton("Dash", true);
            EngineLoop.RunFrames(1);
            Input.SetButton("Meteor", true);
            EngineLoop.RunFrames(1);
            Input.SetButton("Dash", false);
            Input.SetButton("Meteor", false);
            EngineLoop.RunFrames(1);                                 // the next physics step takes the press
            Assert.True(player.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Armature|Buck"));
            player.Buck1();
            EngineLoop.RunFrames(1);
            player.Buck2();
            EngineLoop.RunFrames(1);
            player.Buck3();
            EngineLoop.RunFrames(1);
        }

        /// <summary>The button pressed for one frame and let go on the next.</summary>
        protected static void Tap(string button)
        {
            Input.SetButton(button, true); EngineLoop.Frame();
            Input.SetButton(button, false); EngineLoop.Frame();
        }

        /// <summary>How many objects in the scene bear this name.</summary>
        protected static int Count(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
        protected static Transform[] Named(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).ToArray();
        protected static string TextOf(GameObject go) => go.GetComponent<UnityEngine.UI.Text>().text;

        protected static GameObject Child(string name, Transform parent, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>A box of that size, or a sphere of that diameter, solid or a trigger.</summary>
        protected static T Collider<T>(GameObject go, float size, bool trigger) where T : Collider
        {
            var c = go.AddComponent<T>();
            if (c is BoxCollider box) box.size = Vector3.one * size; else if (c is SphereCollider sphere) sphere.radius = size / 2f;
            c.isTrigger = trigger;
            return c;
        }

        protected static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) =>
            Assert.True((expected - actual).magnitude < within, $"expected {expected}, got {actual}");

        protected static void NoScriptExceptions() => Assert.Empty(EngineLoop.Exceptions);
    }
}
