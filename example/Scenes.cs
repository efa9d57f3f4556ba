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
            EngineLoop.RegisterScene("Challenge", () => BuildChallenge());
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
            // The confirmation screens are hidden until a button asks for them.
            menu.ensureResetScreen.SetActive(false);
            menu.ensureQuitScreen.SetActive(false);
            menu.ensureMainMenuScreen.SetActive(false);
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
        /// (Vehicle2 with a Vehicle), the arms (Gatling with a Cannon and an Equip) and a PlayerController.</summary>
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
            // The Gatling arms hold their Cannon, wired to fire a projectile when the Equip is used.
            var arms = Placeholders.Blank("Gatling");
            var gatling = arms.AddComponent<Cannon>();
            gatling.FirePoint = Placeholders.Blank("FirePoint", arms.transform);
            gatling.GroundMark = Placeholders.Prefab("GroundMark");
            gatling.Dust = Placeholders.Prefab("Dust");
            var equip = Placeholders.Fill(arms.AddComponent<Equip>());
            equip.OnEquipmentUse.AddPersistentListener(gatling, "EnemyFire", Placeholders.Prefab("GatlingProjectile"));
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
        /// audio, the SpellPoint, and a camera rig with CameraFollow3, CameraRotation3 (yaw on the rig,
        /// pitch on its pivot), the camera tagged MainCamera and the in-game PauseGameScript on its root.</summary>
        public static Character3 BuildWorld()
        {
            Vector3 start = new Vector3(PlayerPrefs.GetFloat("StartPositionX"), PlayerPrefs.GetFloat("StartPositionY"), PlayerPrefs.GetFloat("StartPositionZ"));
            BuildGround(start.y - 1.1f);

            // The player object is named as the scripts compare it (root.name.Contains("Remodel4")).
            var player = new GameObject("Remodel4");
            player.tag = "Player";
            player.transform.position = start;
            var controller = player.AddComponent<CharacterController>();
            controller.height = 2f; controller.radius = 0.5f;
            // The player's animator controller starts in its entry state, Still.
            player.AddComponent<Animator>().Play("Armature|Still");
            player.AddComponent<AudioSource>();
            var spellPoint = new GameObject("SpellPoint");
            spellPoint.tag = "SpellPoint";
            spellPoint.transform.SetParent(player.transform, false);
            spellPoint.transform.localPosition = new Vector3(0f, 1f, 1f);
            // The aim point (the camera's line of sight leaves the player there) and the spot the
            // singularity is held at, on the player.
            var aimPoint = new GameObject("aimPoint");
            aimPoint.transform.SetParent(player.transform, false);
            aimPoint.transform.localPosition = new Vector3(0f, 5f, 0f);
            var singularitySpot = new GameObject("singularitySpot");
            singularitySpot.transform.SetParent(player.transform, false);
            singularitySpot.transform.localPosition = new Vector3(0f, 5f, 20f);
            // The centerpoint is the tail, drawn by its renderer.
            var centerpoint = new GameObject("centerpoint");
            centerpoint.AddComponent<MeshRenderer>();
            centerpoint.transform.SetParent(player.transform, false);
            var armature = new GameObject("CharacterArmature");
            armature.transform.SetParent(player.transform, false);
            var spine = new GameObject("Spine");
            spine.transform.SetParent(armature.transform, false);
            var neck = new GameObject("Neck");
            neck.transform.SetParent(spine.transform, false);

            var rig = new GameObject("CameraRig");
            rig.transform.position = start;
            rig.AddComponent<AudioSource>();
            var pivot = new GameObject("CameraPivot");
            pivot.transform.SetParent(rig.transform, false);
            var camera = new GameObject("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            camera.transform.SetParent(pivot.transform, false);
            camera.transform.localPosition = new Vector3(0f, 5f, -15f);

            // The spots the camera settles on sit on the pivot; the swipe area is the mobile UI, off on desktop.
            var cameraSpot = new GameObject("CameraSpot");
            cameraSpot.transform.SetParent(pivot.transform, false);
            cameraSpot.transform.localPosition = camera.transform.localPosition;
            var shoulderSpot = new GameObject("ShoulderCameraSpot");
            shoulderSpot.transform.SetParent(pivot.transform, false);
            shoulderSpot.transform.localPosition = new Vector3(5f, 3f, -8f);
            var swipeArea = Placeholders.Blank("CameraSwipeArea", rig.transform);
            swipeArea.AddComponent<RectTransform>();
            swipeArea.AddComponent<Joystick>().cameraSwipeArea = true;
            swipeArea.SetActive(false);

            var follow = rig.AddComponent<CameraFollow3>();
            follow.targetToFollow = player.transform;
            follow.actualCamera = camera;
            follow.cameraSpot = cameraSpot;
            follow.ShoulderCameraSpot = shoulderSpot;
            Placeholders.Fill(follow);
            var yaw = rig.AddComponent<CameraRotation3>();
            var rotation = pivot.AddComponent<CameraRotation3>();
            foreach (var r in new[] { yaw, rotation })
            {
                r.cameraTarget = player.transform;
                r.CameraSwipeAreaObject = swipeArea;
                r.CameraSwipeArea = swipeArea.GetComponent<Joystick>();
                r.ShoulderCameraSpot = shoulderSpot;
            }
            yaw.Horizontal = true;
            rotation.Vertical = true;
            var pause = rig.AddComponent<PauseGameScript>();
            Placeholders.Fill(pause);

            var character = player.AddComponent<Character3>();
            character.MainCamera = camera.transform;
            character.cameraTransform = rig.transform;
            character.centerpoint = centerpoint;
            character.spellPoint = spellPoint;
            character.Neck = neck;
            character.aimPoint = aimPoint;
            character.singularitySpot = singularitySpot;
            // The arrow prefab holds its two markers: towards an enemy, towards a star.
            var arrow = Placeholders.Blank("ArrowGuideToEnemy");
            Placeholders.Blank("ToEnemy", arrow.transform);
            Placeholders.Blank("ToStar", arrow.transform);
            character.ArrowGuideToEnemy = EngineLoop.MakeAsset(arrow);
            Placeholders.Fill(character);
            // The directional light holds five lights; Character3 sets the fifth one's intensity.
            for (int i = 0; i < 5; i++)
            {
                var light = new GameObject("Light" + i);
                light.AddComponent<Light>();
                light.transform.SetParent(character.directionalLight.transform, false);
            }
            // The trade screen holds the energy shop's EnergyTrade2 (Character3 reads it there at a
            // checkpoint) and is the pause menu's trade screen too.
            character.tradeScreen.AddComponent<EnergyTrade2>();
            pause.tradeScreen = character.tradeScreen;
            return character;
        }

        /// <summary>The challenge: the world, and an EnemyRespawner with 50 spots around the start
        /// that fills the map with key-carrying enemies (blank prefabs) until 50 keys are held.</summary>
        public static Character3 BuildChallenge()
        {
            var character = BuildWorld();
            var respawner = new GameObject("EnemyRespawner").AddComponent<EnemyRespawner>();
            respawner.EnemyWithKey = Placeholders.Prefab("EnemyWithKey");
            for (int i = 0; i < 50; i++)
            {
                var spot = new GameObject("RespawnSpot" + i);
                spot.transform.position = character.transform.position + Quaternion.Euler(0f, i * 7.2f, 0f) * new Vector3(0f, 0f, 100f);
                respawner.RespawnSpots.Add(spot);
            }
            return character;
        }
    }
}
