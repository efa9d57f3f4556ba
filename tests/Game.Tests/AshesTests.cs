/*
 * Drives the Ashes companion's first appearance through the engine loop: a world built from saved
 * version 244, a hidden fire under a Fire-tagged holder, a first Ashes spot inside Ruins, a
 * phoenix spot and an Ashes asset on the player, and a ShowAshes trigger 10 ahead. Walking the
 * player onto the trigger must place Ashes at the phoenix spot, save story part 2, start the story
 * and light the fire; once the story flag is cleared, eight seconds must bring Ashes onto the
 * first spot.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 15: the Ashes companion and the ending.</summary>
    public class AshesTests : GameTest
    {
        [Fact]
        public void AshesShownAtTheRuinsTellsStoryPartTwoThenFliesFromItsSpawnSpotToTheFirstSpot()
        {
            PlayerPrefs.SetInt("thisVersion", 244);
            var player = Example.Scenes.BuildWorld();
            Vector3 start = player.transform.position;
            var torches = new GameObject("Torches");
            torches.tag = "Fire";
            var fire = new GameObject("Fire");
            fire.transform.SetParent(torches.transform, false);
            // Starts inactive, so the later activeSelf check shows that the scene turned it on.
            fire.SetActive(false);
            var ruins = new GameObject("Ruins");
            var firstSpot = new GameObject("FirstAshesSpot");
            firstSpot.transform.SetParent(ruins.transform, false);
            firstSpot.transform.position = start + new Vector3(40f, 10f, 80f);
            firstSpot.AddComponent<AshesSpotScript>().firstSpot = true;
            player.PhoenixSpot = Example.Placeholders.Blank("PhoenixSpot");
            player.PhoenixSpot.transform.position = start + new Vector3(0f, 20f, 30f);
            var ashes = new GameObject("Ashes");
            ashes.AddComponent<Animator>();
            ashes.AddComponent<AudioSource>();
            Example.Placeholders.Fill(ashes.AddComponent<Ashes>());
            player.AshesCharacter = EngineLoop.MakeAsset(ashes);
            var showAshes = EnemyWorld.Trigger("ShowAshes", start + new Vector3(0f, 0f, 10f), 4f);
            // Two frames run the new scene before the player moves.
            EngineLoop.RunFrames(2);

            player.transform.position = showAshes.transform.position;
            EngineLoop.RunFrames(2);
            var phoenix = Object.FindObjectOfType<Ashes>();
            Assert.Equal(player.PhoenixSpot.transform.position, phoenix.transform.position);
            Assert.Equal(2, PlayerPrefs.GetInt("StoryPart"));
            Assert.True(Character3.TellingStory);
            Assert.True(fire.activeSelf);

            Character3.TellingStory = false;  // the story's dialogue ends
            // Eight seconds in 0.05 s steps, 160 of them, for the flight from the phoenix spot.
            EngineLoop.RunSeconds(8f, 0.05f);
            Assert.Same(firstSpot, Ashes.AshesSpot);
            Assert.Equal(firstSpot.transform.position, phoenix.transform.position);
            NoScriptExceptions();
        }
    }
}
