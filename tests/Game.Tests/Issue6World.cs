using System.Linq;
using Example;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Scene pieces for jobs 13-16, built as a scene would hold them, with blank placeholders for art.</summary>
    static class Issue6World
    {
        /// <summary>The world as the example builds it, for a save that has been through the main menu.</summary>
        public static Character3 Player()
        {
            PlayerPrefs.SetInt("thisVersion", 244);
            var player = Scenes.BuildWorld();
            EngineLoop.RunFrames(2);
            return player;
        }

        /// <summary>A blank object with a trigger box, as the scene's trigger volumes are.</summary>
        public static GameObject Trigger(string name, Vector3 position, float size, string tag = "Untagged")
        {
            var go = Placeholders.Blank(name);
            go.tag = tag;
            go.transform.position = position;
            var box = go.AddComponent<BoxCollider>();
            box.size = Vector3.one * size;
            box.isTrigger = true;
            return go;
        }

        /// <summary>The Enemy prefab: controller, animator, audio, the armature and outlined body (child 1),
        /// the two impact-point colliders and the centre point.</summary>
        public static GameObject EnemyPrefab()
        {
            var go = new GameObject("Enemy");
            go.AddComponent<CharacterController>();
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            Placeholders.Blank("Armature", go.transform);
            var enemy = go.AddComponent<EnemyScript>();
            enemy.renderer1 = Placeholders.Blank("Body", go.transform).GetComponent<Renderer>();
            enemy.ImpactPointLeft = Trigger("ImpactPointLeft", Vector3.zero, 1f);
            enemy.ImpactPointRight = Trigger("ImpactPointRight", Vector3.zero, 1f);
            enemy.ImpactPointLeft.transform.SetParent(go.transform, false);
            enemy.ImpactPointRight.transform.SetParent(go.transform, false);
            enemy.centerPoint = Placeholders.Blank("centerPoint", go.transform);
            Placeholders.Fill(enemy, "controller");
            return EngineLoop.MakeAsset(go);
        }

        public static int Count(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
    }
}
