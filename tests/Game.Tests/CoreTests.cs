/*
 * Exercises the kept services one scenario at a time, each on a fresh world set up by GameTest:
 * Generic's cash and mission progress, SoundController and Paused, AdsManager's popups and paid
 * offers, and the MessageBox and GameBox buttons. Scenes are assembled with Host.Build and
 * advanced with Host.Frame. Results are read back from what is on screen, from the log, from
 * PlayerPrefs and from private fields fetched by F. Popup steps go through the PopUp helper, which
 * waits one frame before searching so the box's buttons are wired. Restart empties the world but
 * keeps PlayerPrefs and files, so the persistence checks rebuild the same objects afterwards and
 * expect the earlier values.
 */
using System;
using System.Linq;
using Belderix;
using Belderix.Controller;
using Belderix.Enum;
using Belderix.GamePlay;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Core data and services: Generic's cash and progress, the sound settings, AdsManager's
    /// popups, purchases and videos (through the billing and ad stand-ins), Dialog and GameBox.</summary>
    public class CoreTests : GameTest
    {
        /// <summary>AdsManager as the scene holds it: its DialogBox prefab's buttons carry their label
        /// Texts. consentAnswered skips the first-run age popup.</summary>
        static AdsManager BuildAds(bool consentAnswered = true)
        {
            // Writing Consent before AdsManager is built keeps the age and consent popups from
            // opening. Leaving it unset gives the first-run path that the consent scenarios check.
            if (consentAnswered) PlayerPrefs.SetInt("Consent", 1);
            var ads = Host.Build<AdsManager>();
            // One frame lets AdsManager finish starting before callers open popups on it.
            Host.Frame();
            return ads;
        }

        /// <summary>The open popup of that name, after a frame so its Start has hooked its buttons.</summary>
        static DialogBox PopUp(string name)
        {
            Host.Frame();
            // SingleOrDefault gives null when no popup of that name is open, which the
            // not-asked-again checks rely on. Two open popups with the same name would throw
            // instead.
            return UnityEngine.Object.FindObjectsOfType<DialogBox>().SingleOrDefault(d => d.name == name);
        }

        /// <summary>
        /// Counts the handlers on AdsManager's private OnItemPurchased delegate field. An event
        /// with no handlers holds null, and the null-conditional chain turns that into 0.
        /// </summary>
        static int PurchaseHandlers(AdsManager ads) =>
            F<Delegate>(ads, "OnItemPurchased")?.GetInvocationList().Length ?? 0;

        // ---- Cash

        [Fact]
        public void Cash_PayAndGrant_IsStoredAndSurvivesRestart()
        {
            var generic = Host.Build<Generic>();
            generic.Cash = 500;
            // Assigning to Cash adds the value rather than replacing it: 500 and then -120 leaves
            // 380.
            generic.Cash = -120;
            Assert.Equal(380, generic.Cash);

            // After the restart only saved data remains, so a freshly built Generic must load the
            // 380 from storage.
            Restart();
            Assert.Equal(380, Host.Build<Generic>().Cash);
        }

        [Fact]
        public void Generic_KeptAcrossScenes_RestoresMissionProgressAtStart()
        {
            var generic = Host.Build<Generic>();
            generic.gameData.MissionCompleted(1);
            // Loading another scene must leave the same Generic object as Instance.
            Host.LoadScene("MainMenu");
            Assert.True(Generic.Instance == generic);

            Restart();
            // Completing mission 1 unlocks mission 2, and that survives a restart.
            Assert.Equal(2, Host.Build<Generic>().gameData.UnlockedMission);
        }

        // ---- Settings

        [Fact]
        public void Settings_SoundControllerPlaysByTypeWithGameDataVolumes()
        {
            var gameData = Host.Build<Generic>().gameData;
            var sound = Host.Build<SoundController>();
            var music = new AudioClip { name = "menu" };
            var click = new AudioClip { name = "click" };
            sound.audios.Add(new SoundController.Audios { type = SoundController.SoundType.MainMenu, clip = music });
            sound.audios.Add(new SoundController.Audios { type = SoundController.SoundType.Click, clip = click });
            var musicSource = F<AudioSource>(sound, "musicSource");
            var soundSource = F<AudioSource>(sound, "soundSource");
            // The frame runs the controller's start, which copies GameData's music and sound
            // volumes onto the two sources.
            Host.Frame();
            Assert.Equal(gameData.MusicVolume, musicSource.volume);
            Assert.Equal(gameData.SoundVolume, soundSource.volume);

            sound.PlayMusic(SoundController.SoundType.MainMenu);
            sound.PlaySound(SoundController.SoundType.Click);
            // Host.Played lists what each source played, which shows that music and effects go to
            // separate sources according to their SoundType.
            Assert.Equal(new[] { music }, Host.Played(musicSource));
            Assert.Equal(new[] { click }, Host.Played(soundSource));

            // The volume sliders.
            var gunSource = new GameObject("gun").AddComponent<AudioSource>();
            // A source registered this way also follows later sound-volume changes.
            sound.AddAudioSource(gunSource);
            sound.SetMusicVolume(0.2f);
            // The sound slider writes its value back into GameData as well as onto every sound
            // source, and it sets the added source's pitch to 1.
            sound.SetSoundVolume(0.3f);
            Assert.Equal(0.2f, musicSource.volume);
            Assert.Equal(0.3f, gunSource.volume);
            Assert.Equal(1f, gunSource.pitch);
            Assert.Equal(0.3f, gameData.SoundVolume);

            sound.SetSensitivity(0.8f);
            // Sensitivity is kept in PlayerPrefs rather than in GameData. The 0f default makes the
            // check fail if nothing was written.
            Assert.Equal(0.8f, PlayerPrefs.GetFloat("Sensitivity", 0f));
        }

        [Fact]
        public void Settings_SoundButtonPausesAudioOnlyWhenSwitchedOff()
        {
            var gameData = Host.Build<Generic>().gameData;
            Host.Build<SoundController>();
            // The listener is paused before Paused is built; with sound on, building Paused must
            // clear that pause.
            AudioListener.pause = true;
            var paused = Host.Build<Paused>();
            Assert.False(AudioListener.pause);

            // The first click turns sound off in GameData and pauses all audio. The second click
            // turns it back on and unpauses.
            paused.OnSoundButtonClick();
            Assert.False(gameData.IsSoundOn);
            Assert.True(AudioListener.pause);

            paused.OnSoundButtonClick();
            Assert.False(AudioListener.pause);
        }

        // ---- Popups

        [Fact]
        public void PopUp_ShowPopUpShowsDialogBoxWithTheGivenTexts()
        {
            Host.Build<Generic>();
            var ads = BuildAds();
            ads.ShowPopUp("InApp", "Congratulation", "OK", string.Empty, "You successfuly purachased gangster", null);
            var box = PopUp("InApp");
            // The box is placed under AdsManager's canvas.
            Assert.Same(ads.CanvasObj.transform, box.transform.parent);
            // An empty negative label leaves only one button text on screen.
            Assert.Equal("headingText: Congratulation" + Environment.NewLine + "instructionText: You successfuly purachased gangster"
                + Environment.NewLine + "Text: OK", Host.Screen());

            // The positive button closes the box, and after a frame nothing is left on screen.
            box.positiveButton.onClick.Invoke();
            Host.Frame();
            Assert.Equal("", Host.Screen());

            ads.ShowPopUp("Ask", "Question", "Yes", "No", "Sure?", null);
            // When a negative label is given, the second button appears with that text.
            Assert.Contains("Text: No", Host.Screen());
        }

        [Fact]
        public void PopUp_RateUsOpensTheStoreAndIsNotAskedAgain()
        {
            Host.Build<Generic>();
            var ads = BuildAds();
            ads.ShowRateUsPopUp();
            PopUp("RateUsPopUp").positiveButton.onClick.Invoke();
            Host.Frame();

            // The positive answer opens the app's store page and records RateUsClicked as "true".
            // After that, ShowRateUsPopUp opens nothing.
            Assert.Contains(Host.Log, l => l.StartsWith("OpenURL: https://play.google.com/store/apps/details?id="));
            Assert.Equal("true", PlayerPrefs.GetString("RateUsClicked"));
            ads.ShowRateUsPopUp();
            Assert.Null(PopUp("RateUsPopUp"));
        }

        [Fact]
        public void PopUp_RemoveAds_UnpaidChangesNothing_PaidStopsTheAds()
        {
            Host.Build<Generic>();
            var ads = BuildAds();
            ads.ShowRemoveAdsPopUp();
            PopUp("RemoveAdsPopUp").positiveButton.onClick.Invoke();
            // An unpaid purchase writes no RemoveAds key, so interstitials keep showing on pause.
            Assert.Contains("InAppBilling: purchase remove_ads unpaid", Host.Log);
            Assert.False(PlayerPrefs.HasKey("RemoveAds"));
            ads.OnGamePause();
            Assert.Contains("AdNetwork: interstitial GamePause", Host.Log);

            // From here on purchases succeed: RemoveAds is saved, banners are no longer requested,
            // and the offer is not shown again.
            InAppBilling.SetAnswer(true);
            ads.ShowRemoveAdsPopUp();
            PopUp("RemoveAdsPopUp").positiveButton.onClick.Invoke();
            Assert.Equal("true", PlayerPrefs.GetString("RemoveAds"));
            ads.ShowAdmobBannerBottom();
            Assert.DoesNotContain(Host.Log, l => l.StartsWith("AdNetwork: banner"));
            ads.ShowRemoveAdsPopUp();
            Assert.Null(PopUp("RemoveAdsPopUp"));
        }

        [Fact]
        public void PopUp_UnlockAll_UnpaidChangesNothing_PaidUnlocksTheWeapons()
        {
            var generic = Host.Build<Generic>();
            var ads = BuildAds();
            ads.ShowPopUp("UnlockAllOffer", "Unlock All", "Buy", "Later", "Every weapon and 100000 cash", null);
            var box = PopUp("UnlockAllOffer");
            var ak47 = generic.ivDetail.getCurrentDetail(InventoryType.AK47);

            // Unpaid, the offer grants nothing and leaves no handler subscribed to
            // OnItemPurchased.
            box.PurchaseUnlockAll();
            Assert.Equal(0, generic.Cash);
            Assert.False(ak47.purchased);
            Assert.Equal(0, PurchaseHandlers(ads));

            InAppBilling.SetAnswer(true);
            // Paid, it grants 100000 cash and marks AK47 as bought, while the grenade stays
            // unbought. The UnlockAll popup then opens.
            box.PurchaseUnlockAll();
            Assert.Equal(100000, generic.Cash);
            Assert.True(ak47.purchased);
            Assert.False(generic.ivDetail.getCurrentDetail(InventoryType.Grenade).purchased);
            Assert.NotNull(PopUp("UnlockAll"));
        }

        [Fact]
        public void PopUp_FirstRunAsksAgeThenConsent_AndStoresTheAnswer()
        {
            Host.Build<Generic>();
            BuildAds(consentAnswered: false);
            // A negative answer to the age question leads on to the consent popup. Accepting there
            // stores Consent as 1 and allows personalized ads.
            PopUp("AgePopUp").negativeButton.onClick.Invoke();
            PopUp("Consent").positiveButton.onClick.Invoke();
            Assert.Equal(1, PlayerPrefs.GetInt("Consent", -1));
            Assert.Contains("AdNetwork: personalized ads allowed", Host.Log);

            // The stored answer keeps the age question from coming back after a restart, even
            // though BuildAds wrote nothing this time.
            Restart();
            Host.Build<Generic>();
            BuildAds(consentAnswered: false);
            Assert.Null(PopUp("AgePopUp"));
        }

        [Fact]
        public void PopUp_UnderAgeRefusesConsent()
        {
            Host.Build<Generic>();
            BuildAds(consentAnswered: false);
            // A positive answer to the age question stores a refusal (0) at once, and the consent
            // question is never asked.
            PopUp("AgePopUp").positiveButton.onClick.Invoke();
            Assert.Equal(0, PlayerPrefs.GetInt("Consent", -1));
            Assert.Null(PopUp("Consent"));
        }

        [Fact]
        public void MessageBox_YesAndNoReachDialogEvents()
        {
            var dialog = Host.Build<Dialog>();
            string heard = "";
            dialog.YesEvent += () => heard += "yes ";
            dialog.NoEvent += () => heard += "no";
            var box = Host.Build<MessageBox>();
            Host.Frame();

            // Yes raises YesEvent but leaves the box open; No raises NoEvent and closes the box.
            box.positiveButton.onClick.Invoke();
            Assert.True(box.gameObject.activeSelf);
            box.negativeButton.onClick.Invoke();
            Assert.Equal("yes no", heard);
            Assert.False(box.gameObject.activeSelf);
        }

        [Fact]
        public void GameBox_ShowsItsParametersAndItsButtonsRaiseItsEvents()
        {
            var gameBox = Host.Build<GameBox>();
            // The box starts hidden, so Show has to activate it.
            gameBox.gameObject.SetActive(false);
            string heard = "";
            Action positive = () => heard += "positive ", negative = () => heard += "negative ", exit = () => heard += "exit";
            // The click events are static, so the finally block removes these handlers to keep
            // them from firing in later scenarios.
            GameBox.PositiveClick += positive;
            GameBox.NegativeClick += negative;
            GameBox.ExitClick += exit;
            try
            {
                // A null Negative hides the negative button and leaves its text out of the screen
                // list.
                gameBox.Show(new GameBox.Parameters { Title = "Damage", TopBar = "upgrade item", Detail = "upgrade it", Positive = "purchase", Negative = null });
                Assert.True(gameBox.gameObject.activeSelf);
                Assert.Equal(string.Join(Environment.NewLine, "titleText: Damage", "topBarText: upgrade item", "detailText: upgrade it", "positiveText: purchase"), Host.Screen());
                Assert.False(F<Button>(gameBox, "negativeButton").gameObject.activeSelf);

                // Each button raises its own event, in click order, and the box ends up hidden.
                F<Button>(gameBox, "positiveButton").onClick.Invoke();
                F<Button>(gameBox, "negativeButton").onClick.Invoke();
                F<Button>(gameBox, "exitButton").onClick.Invoke();
                Assert.Equal("positive negative exit", heard);
                Assert.False(gameBox.gameObject.activeSelf);
            }
            finally
            {
                GameBox.PositiveClick -= positive;
                GameBox.NegativeClick -= negative;
                GameBox.ExitClick -= exit;
            }
        }

        // ---- Purchases and videos

        [Fact]
        public void RewardedVideo_AnswersNotReady_AndGrantsCashOnlyWhenFinished()
        {
            var generic = Host.Build<Generic>();
            var ads = BuildAds();
            RewardVideoResults? answer = null;
            ads.OnRewardedVideoCallBack += (result, type, value) => answer = result;
            var tester = Host.Build<AdsTestManager>();

            // With no video ready, the callback answers NotReady at once and nothing is granted.
            // Once the network reports Finished, the answer is Success and 100 cash is paid.
            tester.ShowAdmobRewardBasedVideo();
            Assert.Equal(RewardVideoResults.NotReady, answer);
            Assert.Equal(0, generic.Cash);

            AdNetwork.SetRewardedVideoAnswer(AdNetwork.VideoResult.Finished);
            tester.ShowAdmobRewardBasedVideo();
            Assert.Equal(RewardVideoResults.Success, answer);
            Assert.Equal(100, generic.Cash);
        }

        [Fact]
        public void RewardedVideo_NotReady_GoingToDieKeepsCountingDown()
        {
            Host.Build<Generic>();
            BuildAds();
            Host.Build<GameController>();
            var dying = Host.Build<GoingToDie>();
            Host.Frame();

            // A video that is not ready must not interrupt the revive countdown: the panel stays
            // open, IsWatchVideo stays false, and AdsManager keeps no rewarded-video handler.
            F<Button>(dying, "watchVideo").onClick.Invoke();
            Host.Run(1f);
            Assert.Contains("AdNetwork: rewarded video NotReady", Host.Log);
            Assert.False(F<bool>(dying, "IsWatchVideo"));
            Assert.True(dying.gameObject.activeSelf);
            Assert.Null(F<Delegate>(AdsManager.Instance, "OnRewardedVideoCallBack"));
        }
    }
}
