/*
 * Scene-flow tests. The Loading test expects the progress to hold at 90 percent before the switch
 * to MainMenu. The LoadingBar test checks that Continue swaps the button for the progress panel
 * and then loads the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class SceneTests : GameTest
    {
        [Fact]
        public void Loading_HoldsAtNinetyPercent_ThenMovesOnToMainMenu()
        {
            int menuBuilds = 0;
            // Counting MainMenu loads shows that the scene is loaded exactly once.
            SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "MainMenu") menuBuilds++; };
            Host.LoadScene("Loading");
            var loading = Host.Build<Loading>();
            Host.Frame();
            Host.Frame();
            Assert.Equal("Loading", SceneManager.GetActiveScene().name);
            // After two frames the bar should be partly filled but still below the 0.9 hold point.
            Assert.True(loading.LoadingFiller.fillAmount > 0f && loading.LoadingFiller.fillAmount < 0.9f);

            Assert.True(Host.RunUntil(() => loading.LoadingPercentage.text == "90 %", 5f));
            Assert.Equal(0.9f, loading.LoadingFiller.fillAmount);
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu", 5f));
            Assert.Equal(1, menuBuilds);
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // component went away with the Loading scene.
            Assert.True(loading == null);
        }

        [Fact]
        public void LoadingBar_Continue_HidesTheButtonShowsProgressAndLoadsTheScene()
        {
            var bar = Host.Build<LoadingBar>();
            bar.SceneName = "Gameplay";
            // The panel is hidden first, so seeing it active afterwards proves that the press
            // showed it.
            bar.ProgressBarPanel.SetActive(false);
            bar.ContinueBtnPressed();
            Assert.False(bar.ContinueBtn.activeSelf);
            Assert.True(bar.ProgressBarPanel.activeSelf);
            Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Gameplay", 5f));
        }
    }
}
