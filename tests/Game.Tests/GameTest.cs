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

        protected static void NoScriptExceptions() => Assert.Empty(EngineLoop.Exceptions);
    }
}
