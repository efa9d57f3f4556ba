using System.Linq;
using Example;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>Scene pieces for jobs 13-16, built as a scene would hold them, with blank placeholders for art.</summary>
    static class EnemyWorld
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
        /// the two impact-point colliders, the centre point and its shield (a trigger with EnemyShieldScript).</summary>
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
            enemy.Shield = Trigger("EnemyShield", Vector3.zero, 3f);
            enemy.Shield.transform.SetParent(go.transform, false);
            var shield = enemy.Shield.AddComponent<EnemyShieldScript>();
            Placeholders.Fill(shield);
            shield.renderer1 = enemy.Shield.GetComponent<Renderer>();
            Placeholders.Fill(enemy, "controller");
            return EngineLoop.MakeAsset(go);
        }

        /// <summary>A boss (BossScript, animator, audio, attack point) 80 ahead of the player, holding its stars:
        /// each a trigger sphere with a renderer (its starBody) and a StarScript. Its DissolveEffect
        /// prefab holds the after-boss FinalObjectSpawner.</summary>
        public static BossScript Boss(string name, Vector3 playerPosition, int stars)
        {
            var go = new GameObject(name);
            go.transform.position = playerPosition + new Vector3(0f, 0f, 80f);
            go.AddComponent<Animator>();
            go.AddComponent<AudioSource>();
            var boss = go.AddComponent<BossScript>();
            boss.bossAttackPoint = Placeholders.Blank("AttackPoint", go.transform);
            boss.bossAttackPoint.transform.localPosition = new Vector3(0f, 5f, 10f);
            for (int i = 0; i < stars; i++)
            {
                var star = new GameObject("Star");
                star.transform.SetParent(go.transform, false);
                star.transform.localPosition = new Vector3(i * 10f - 20f, 10f, 0f);
                star.AddComponent<AudioSource>();
                star.AddComponent<MeshRenderer>();
                var sphere = star.AddComponent<SphereCollider>();
                sphere.isTrigger = true;
                sphere.radius = 2f;
                var script = star.AddComponent<StarScript>();
                script.starBody = star;
                script.BlueTargetParticle = Placeholders.Prefab("BlueTargetParticle");
                Placeholders.Fill(script);
                boss.InitialBossStars.Add(star);
            }
            var dissolve = Placeholders.Blank("BossDissolve");
            var spawner = dissolve.AddComponent<FinalObjectSpawner>();
            spawner.afterBossDefeated = true;
            Placeholders.Fill(spawner);
            boss.DissolveEffect = EngineLoop.MakeAsset(dissolve);
            Placeholders.Fill(boss);
            return boss;
        }

        /// <summary>A player attack prefab: a trigger sphere tagged PlayerAttack.</summary>
        public static GameObject Attack(string name, float radius)
        {
            var attack = Placeholders.Prefab(name);
            attack.tag = "PlayerAttack";
            var sphere = attack.AddComponent<SphereCollider>();
            sphere.isTrigger = true;
            sphere.radius = radius;
            return attack;
        }
    }
}
