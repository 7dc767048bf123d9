/*
 * Tests that drive scene components through the shared Host: footstep clips picked by stride speed
 * and the texture underfoot, an auto-scrolling scrollbar, and a typewriter text effect. Each test
 * builds a component with Host.Build, sets its public fields, advances time with Host.Run or
 * Host.Frame, and then checks what played, where the scrollbar sits, or what the text shows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SceneBehaviourTests : GameTest
    {
        /// <summary>
        /// Each call makes a new object, so the ground's grass texture and the group's grass
        /// texture are separate instances that share a name.
        /// </summary>
        static Texture2D Texture(string name) => new Texture2D(1, 1) { name = name };
        static AudioClip Clip(string name) => new AudioClip { name = name };

        [Fact]
        public void FootstepPlaysTheClipOfTheTextureGroupUnderTheFootForTheStrideBand()
        {
            Host.Raycasts = true;
            var ground = new GameObject("ground");
            ground.transform.position = new Vector3(0, -0.5f, 0);
            // The ground is 1000 units wide, and all five walks together move the foot only
            // 1+4+7+12+4 = 28 units, so it never steps off the ground.
            ground.transform.localScale = new Vector3(1000, 1, 1000);
            ground.AddComponent<Collider>();
            ground.AddComponent<MeshRenderer>().material.mainTexture = Texture("grass");
            var foot = Host.Build<AdvFootstepSystem>();
            foot.transform.position = new Vector3(0, 0.5f, 0);
            var source = foot.gameObject.AddComponent<AudioSource>();
            foot.defaultMoveClips = new[] { Clip("default") };
            // The bands top out at 2, 5 and 9 units per second, and each band's clip name carries
            // its index, so "grass1" means the 5 band was chosen.
            foot.mapStrideToTextureGroups = new[] { 2f, 5f, 9f }.Select((max, i) => new StrideToSound
            {
                maxStrideSpeed = max,
                strideLength = 0.5f,
                textureGroups = new[] { new TextureGroup { textures = new[] { Texture("grass") }, moveClips = new[] { Clip("grass" + i) } } }
            }).ToArray();
            // The foot has not moved yet, so no clip should play even after more than a second.
            Host.Run(1.1f);
            Assert.Empty(Host.Played(source));

            // A second of walking at each speed (units per second), on grass, then on stone.
            List<string> Walk(float speed)
            {
                int before = Host.Played(source).Count;
                // Thirty frames count as one second here, so each frame moves the foot speed/30
                // units along x.
                for (int f = 0; f < 30; f++)
                {
                    foot.transform.position += new Vector3(speed / 30f, 0, 0);
                    Host.Frame();
                }
                // Only the distinct clip names played during this walk are returned, so the test
                // checks which clip was chosen, not how many steps played.
                return Host.Played(source).Skip(before).Select(c => c.name).Distinct().ToList();
            }
            Assert.Equal(new[] { "grass0" }, Walk(1f));
            Assert.Equal(new[] { "grass1" }, Walk(4f));
            Assert.Equal(new[] { "grass2" }, Walk(7f));
            // At 12, which is above the last band's maximum of 9, the last band is still expected
            // to be used.
            Assert.Equal(new[] { "grass2" }, Walk(12f));
            ground.GetComponent<MeshRenderer>().material.mainTexture = Texture("stone");
            // No group lists a stone texture, so the default clips are expected.
            Assert.Equal(new[] { "default" }, Walk(4f));
        }

        [Fact]
        public void AutoScrollStepsForwardFourTimesThenBackAndButtonsStepTheScrollbar()
        {
            var scroll = Host.Build<AutoScrolling>();
            scroll.count = 5;
            scroll.IsAutoScroll = true;
            scroll.slideDelay = 3f;
            scroll.gameObject.SetActive(false);
            // Turning the object off and on again runs its enable handling after the fields above
            // are set.
            scroll.gameObject.SetActive(true);

            // One look per step, late enough for the scrollbar to have eased onto its target.
            var values = new List<float>();
            // With the 2.5 s offset, every later sample lands 2.5 s into a 3 s slide period and
            // away from a step boundary.
            Host.Run(2.5f);
            for (int step = 0; step < 9; step++)
            {
                Host.Run(3f);
                values.Add((float)System.Math.Round(scroll.ScrollBar.value, 2));
            }
            // With count 5 the bar moves in quarters; it is expected to hold at 1 for one step
            // before going back down to 0.
            Assert.Equal(new[] { 0.25f, 0.5f, 0.75f, 1f, 1f, 0.75f, 0.5f, 0.25f, 0f }, values);

            var buttons = Host.Build<AutoScrolling>();
            buttons.count = 3;
            buttons.gameObject.SetActive(false);
            buttons.gameObject.SetActive(true);
            buttons.NextButton();
            buttons.NextButton();
            buttons.NextButton();
            buttons.PreviousButton();
            Host.Run(2f);
            // With count 3 each step is 0.5; the third NextButton stays at 1, so one
            // PreviousButton ends at 0.5 and not 1.0.
            Assert.Equal(0.5f, buttons.ScrollBar.value, 2);
        }

        [Fact]
        public void TypewriterShowsTheTextDuringTheDelayThenTypesItOneCharacterAtATime()
        {
            var writer = Host.Build<TypeWritingEffect>();
            var text = writer.GetComponent<Text>();
            text.text = "Hey";
            writer.startDelay = 0.5f;
            writer.speed = 0.1f;

            var seen = new List<string>();
            // The 0.05 s offset keeps each sample between character ticks, so the samples fall at
            // 0.15, 0.25 and so on.
            Host.Run(0.05f);
            for (int i = 0; i < 9; i++)
            {
                Host.Run(0.1f);
                seen.Add(text.text);
            }
            // Before the 0.5 s delay the full text shows; after it, one character appears every
            // 0.1 s.
            Assert.Equal(new[] { "Hey", "Hey", "Hey", "Hey", "H", "He", "Hey", "Hey", "Hey" }, seen);
        }
    }
}
