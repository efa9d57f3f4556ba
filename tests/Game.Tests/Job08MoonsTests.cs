using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 8: moons and comets.</summary>
    public class Job08MoonsTests : Issue5World
    {
        [Fact]
        public void ACometJoinsTheOrbitAndMeteorBreaksIt()
        {
            var player = World();
            var comet = Thing("MoonArtifact(Clone)", player.transform.position, "Moon");
            EngineLoop.RunFrames(3);
            Assert.Equal(1, Character3.numberOfMoons);
            Assert.Equal(1, PlayerPrefs.GetInt("Moon"));
            Assert.True(comet == null);
            Assert.NotNull(player.MoonPattern.transform.Find("Moon1(Clone)"));
            Assert.Equal(0f, Time.timeScale); // the comet help screen is up
            Object.FindObjectOfType<PauseGameScript>().ResumeGame();

            Press("Meteor");
            EngineLoop.RunFrames(2);
            Assert.Equal(0, Character3.numberOfMoons);
            Assert.Equal(1, Count("BeamCharged1(Clone)"));
            NoScriptExceptions();
        }

        [Fact]
        public void DashMeteorCollectsTheStoredUnstableComet()
        {
            var player = World();
            var unstable = Thing("MoonArtifactUnstable", player.transform.position, "Moon");
            EngineLoop.RunFrames(3);
            Assert.Equal(0, Character3.numberOfMoons); // stored, not added
            unstable.transform.position += new Vector3(0f, 0f, 6f);
            EngineLoop.RunFrames(2);

            DashMeteor();
            EngineLoop.RunFrames(2);
            Assert.True(unstable == null);
            Assert.Equal(1, Character3.numberOfMoons);
            Assert.NotNull(player.MoonPattern.transform.Find("MoonUnstable(Clone)"));
            NoScriptExceptions();
        }
    }
}
