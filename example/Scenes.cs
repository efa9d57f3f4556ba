// The scenes the game loads, built in code since no scene files are written: each builds the
// objects that its started scripts look up (by field, by tag, by GetComponent), with blank
// placeholders for art, prefabs and UI.
using UnityEngine;

namespace Example
{
    public static class Scenes
    {
        public static readonly string[] WorldScenes = { "ErgosphereAfterIntro", "Ergosphere", "Challenge", "TimeAttack1", "TimeAttack2", "TimeAttack3" };

        public static void RegisterAll()
        {
            EngineLoop.RegisterScene("MainMenu", () => BuildMainMenu());
            foreach (var name in WorldScenes) EngineLoop.RegisterScene(name, () => BuildWorld());
            EngineLoop.RegisterScene("ModularEnemies", () => BuildModularEnemies());
        }

        /// <summary>The menu: a camera rig holding PauseGameScript with MainMenuScreen set.</summary>
        public static PauseGameScript BuildMainMenu()
        {
            var rig = new GameObject("MainMenu");
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.SetParent(rig.transform, false);
            rig.AddComponent<AudioSource>();
            var menu = rig.AddComponent<PauseGameScript>();
            menu.MainMenuScreen = true;
            Placeholders.Fill(menu);
            menu.backgroundMusicObject.AddComponent<MusicEnabler>();
            return menu;
        }

        /// <summary>A wide floor whose top is at the given height, under the saved start position.</summary>
        public static GameObject BuildGround(float top = 0f)
        {
            var ground = new GameObject("Ground");
            ground.AddComponent<BoxCollider>().size = new Vector3(20000f, 1f, 20000f);
            ground.transform.position = new Vector3(PlayerPrefs.GetFloat("StartPositionX"), top - 0.5f, PlayerPrefs.GetFloat("StartPositionZ"));
            return ground;
        }

        /// <summary>The modular enemies: the world, and an EnemyFactory ahead of the player with its prefabs: an
        /// EnemyBody with its CharacterController, head Animator and part slots, a Star core, the legs
        /// (Vehicle2 with a Vehicle), the arms (Gatling with an Equip) and a PlayerController.</summary>
        public static GameObject BuildModularEnemies()
        {
            var player = BuildWorld();
            var body = new GameObject("EnemyBody");
            var controller = body.AddComponent<CharacterController>();
            controller.height = 2f; controller.radius = 0.5f;
            body.AddComponent<AudioSource>();
            var bodyScript = body.AddComponent<EnemyBody>();
            bodyScript.enemyHead = Placeholders.Blank("Head", body.transform);
            bodyScript.CoreSlot = Placeholders.Blank("CoreSlot", body.transform);
            bodyScript.LegsSlot = Placeholders.Blank("LegsSlot", body.transform);
            bodyScript.ArmsSlot = Placeholders.Blank("ArmsSlot", body.transform);
            bodyScript.ControllerSlot = Placeholders.Blank("ControllerSlot", body.transform);
            foreach (var name in new[] { "JoustLance0", "JoustLance1", "Gatling", "Cannon3" }) bodyScript.Equipments.Add(Placeholders.Prefab(name));
            Placeholders.Fill(bodyScript, "Core", "Legs", "Arms", "Controller", "anim");
            EngineLoop.MakeAsset(body);

            var legs = Placeholders.Blank("Vehicle2");
            legs.AddComponent<Vehicle>();
            var arms = Placeholders.Blank("Gatling");
            Placeholders.Fill(arms.AddComponent<Equip>());
            var control = new GameObject("PlayerController");
            control.AddComponent<PlayerController>();

            var factory = new GameObject("EnemyFactory").AddComponent<EnemyFactory>();
            factory.transform.position = player.transform.position + new Vector3(0f, 0f, 20f);
            factory.EnemyBodyObject = body;
            factory.Star = Placeholders.Prefab("Star");
            factory.Vehicles.Add(EngineLoop.MakeAsset(legs));
            factory.Equips.Add(EngineLoop.MakeAsset(arms));
            factory.Controller = EngineLoop.MakeAsset(control);
            return factory.gameObject;
        }

        /// <summary>The world: ground, the player tagged Player with its controller, animator and
        /// audio, the SpellPoint, and a camera rig with CameraFollow3, CameraRotation3, the camera
        /// tagged MainCamera and the in-game PauseGameScript on its root.</summary>
        public static Character3 BuildWorld()
        {
            Vector3 start = new Vector3(PlayerPrefs.GetFloat("StartPositionX"), PlayerPrefs.GetFloat("StartPositionY"), PlayerPrefs.GetFloat("StartPositionZ"));
            BuildGround(start.y - 1.1f);

            var player = new GameObject("Player");
            player.tag = "Player";
            player.transform.position = start;
            var controller = player.AddComponent<CharacterController>();
            controller.height = 2f; controller.radius = 0.5f;
            player.AddComponent<Animator>();
            player.AddComponent<AudioSource>();
            var spellPoint = new GameObject("SpellPoint");
            spellPoint.tag = "SpellPoint";
            spellPoint.transform.SetParent(player.transform, false);
            spellPoint.transform.localPosition = new Vector3(0f, 1f, 1f);
            var centerpoint = new GameObject("centerpoint");
            centerpoint.transform.SetParent(player.transform, false);
            var armature = new GameObject("CharacterArmature");
            armature.transform.SetParent(player.transform, false);
            var spine = new GameObject("Spine");
            spine.transform.SetParent(armature.transform, false);
            var neck = new GameObject("Neck");
            neck.transform.SetParent(spine.transform, false);

            var rig = new GameObject("CameraRig");
            rig.AddComponent<AudioSource>();
            var pivot = new GameObject("CameraPivot");
            pivot.transform.SetParent(rig.transform, false);
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.SetParent(pivot.transform, false);
            camera.transform.localPosition = new Vector3(0f, 5f, -15f);

            var follow = rig.AddComponent<CameraFollow3>();
            follow.targetToFollow = player.transform;
            follow.actualCamera = camera;
            Placeholders.Fill(follow);
            var rotation = pivot.AddComponent<CameraRotation3>();
            rotation.cameraTarget = player.transform;
            Placeholders.Fill(rotation);
            var pause = rig.AddComponent<PauseGameScript>();
            Placeholders.Fill(pause);

            var character = player.AddComponent<Character3>();
            character.MainCamera = camera.transform;
            character.cameraTransform = rig.transform;
            character.centerpoint = centerpoint;
            character.spellPoint = spellPoint;
            character.Neck = neck;
            Placeholders.Fill(character);
            return character;
        }
    }
}
