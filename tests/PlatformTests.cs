// Android and iOS (J1, J9-J14): touches, the Prime31 plugins, AppBrain and SocialGaming, through the console.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RainbowTrail.Tests
{
    public class PlatformTests
    {
        static Game Android(params string[] args) => new Game(new[] { "--platform", "Android" }.Concat(args).ToArray());

        [Theory]
        [InlineData("Android")]
        [InlineData("IPhonePlayer")]
        public void OnPhonesTheStartReachesTheMainMenuAndTouchesWork(string platform)
        {
            using var game = new Game("--platform", platform).ToMainMenu();
            // On Android the quit button is found by name; on iPhone the lookup finds nothing, so
            // FirstOrDefault gives null and the expected value is null too.
            Assert.Equal(platform == "Android" ? "buttonQuit" : null, Game.Named("buttonQuit").FirstOrDefault()?.name);
            game.Do("click buttonStart", "wait 2");
            // The start click is handled by touch on both platforms: after two seconds the loop
            // has moved from the main menu to the worlds state.
            Assert.Equal(LoopHandler.WORLDS_STATE, LoopHandler.loopMainState);
        }

        [Fact]
        public void QuitShowsTheExitAdOnlineElseAsksAndOnlyQuitQuits()
        {
            // Reachability is left at its default in this block, and the quit button prints the
            // exit interstitial while the player keeps running.
            using (var online = Android().ToMainMenu())
            {
                online.Do("click buttonQuit");
                Assert.True(online.Printed("appbrain exit interstitial"));
                Assert.False(Player.HasQuit);
            }
            using var game = Android();
            // Set after the game is built but before ToMainMenu, so the menu comes up with no
            // network reachable.
            Application.internetReachability = NetworkReachability.NotReachable;
            // Both commands are malformed, a wait with no seconds and a misspelt key, and the
            // console returns an error message for each rather than acting.
            string typos = game.ToMainMenu().Do("wait", "key Escpe");
            Assert.Contains("wait needs seconds", typos);
            Assert.Contains("no key named Escpe", typos);
            // Escape raises the quit dialog, and answering Cancel must leave the player running,
            // as the next two assertions check.
            game.Do("key Escape", "alert Cancel", "wait 2.5");
            Assert.True(game.Printed("dialog \"Quit Game\""));
            Assert.False(Player.HasQuit);
            // Only the dialog's Quit answer ends the player, and offline no exit interstitial was
            // printed at any point of the run.
            game.Do("click buttonQuit", "alert Quit");
            Assert.True(Player.HasQuit);
            Assert.False(game.Printed("appbrain exit interstitial"));
        }

        [Fact]
        public void RemovingAdsAsksBillingWhichAnswersUnpaidOrIsUnavailable()
        {
            using (var game = Android().ToMainMenu())
            {
                // Billing answers this purchase with a failure, so the purchase button stays and
                // the no-ads pref stays at 0.
                game.Do("click buttonPurchase");
                Assert.True(game.Printed("billing purchase content_1_no.ads: failed"));
                Assert.True(game.Printed("dialog \"Purchase Failed\""));
                Assert.Single(Game.Named("buttonPurchase"));
                Assert.Equal(0, PlayerPrefs.GetInt("content_1_no.ads"));
                // Firing the success callback directly removes the purchase button, destroys the
                // banner and shows the done dialog.
                IABAndroidManager.FirePurchaseSucceeded("content_1_no.ads");
                Assert.Empty(Game.Named("buttonPurchase"));
                Assert.True(game.Printed("admob banner destroy"));
                Assert.True(game.Printed("dialog \"Purchase Done\""));
            }
            using var unsupported = Android();
            // Cleared before the menu is reached, so the purchase click shows the unavailable
            // dialog and no purchase request is printed.
            IABAndroid.billingSupported = false;
            unsupported.ToMainMenu().Do("click buttonPurchase");
            Assert.True(unsupported.Printed("dialog \"Service Unavailable\""));
            Assert.False(unsupported.Printed("billing purchase"));
        }

        [Fact]
        public void ClearAsksFirstThenErasesResetsTheReviewAndOffersARestore()
        {
            using var game = Android().ToMainMenu();
            // A nonzero unlock gives the test something to see erased or kept.
            PlayerPrefs.SetInt("stage2-unlock", 1);
            game.Do("click buttonOptions", "wait 2", "click buttonClear");
            Assert.True(game.Printed("dialog \"Clear Data\""));
            Assert.Equal(1, PlayerPrefs.GetInt("stage2-unlock"));
            // Answering No keeps the data and leads on to the restore offer, with the unlock still
            // at 1.
            game.Do("alert No");
            Assert.True(game.Printed("dialog \"Restore Purchase\""));
            Assert.Equal(1, PlayerPrefs.GetInt("stage2-unlock"));
            // Cancelling the offer, clearing again and confirming erases the unlock to 0 and
            // resets the review prompt; Restore then reports nothing to restore.
            game.Do("alert Cancel", "wait 2.5", "click buttonClear", "alert Clear");
            Assert.Equal(0, PlayerPrefs.GetInt("stage2-unlock"));
            Assert.True(game.Printed("review prompt reset"));
            game.Do("alert Restore");
            Assert.True(game.Printed("billing restore: nothing to restore"));
        }

        [Fact]
        public void MoreGamesFallsBackToTheStoreSearchAndTinyCometOpensItsStorePage()
        {
            using (var game = Android().ToMainMenu())
            {
                // On Android the more-games button opens a store search by publisher and the comet
                // button opens that game's details page.
                game.Do("click buttonMoreGames", "wait 2.5", "click buttonSocialComet");
                Assert.True(game.Printed("open url market://search?q=pub:\"Sample Games Studio\""));
                Assert.True(game.Printed("open url market://details?id=com.CyroLin.TinyComet"));
            }
            // The same comet button on iPhone opens an app-store URL instead.
            using var phone = new Game("--platform", "IPhonePlayer").ToMainMenu();
            phone.Do("click buttonSocialComet");
            Assert.True(phone.Printed("open url itms-apps://itunes.com/apps/TinyComet"));
        }

        [Fact]
        public void SocialGamingSignsInCountsEnergiesReportsProgressAndForgetsOnClear()
        {
            // Sign-in is printed on the way into the stage and leaves the state CONNECTED.
            using var game = Android().ToStage().Quiet();
            Assert.True(game.Printed("social sign-in local player"));
            Assert.Equal(SocialGaming.CONNECTED, SocialGaming.state);
            // Up to five tries, each dropping an energy of the cannon's current colour at (0.8,
            // -17) and clicking there, until totalEnergy leaves 0; a pause is resumed before each
            // drop.
            for (int i = 0; i < 5 && SocialGaming.totalEnergy == 0; i++)
            {
                if (LoopHandler.gameInPause) game.Do("click buttonResume2", "wait 2");
                var energy = game.Drop("std" + game.CannonColor() + "Energy", 0.8f, -17f);
                game.Do("click 0.8 -17", "wait 1.5");
            }
            Assert.Equal(1, SocialGaming.totalEnergy);
            game.Do("click buttonPause", "wait 2");
            // Pausing reports the energy achievement's progress as 1%, while every entry of
            // achievementsUnlocked is still false.
            Assert.True(game.Printed("social report energy_100 1%"));
            Assert.True(LoopHandler.achievementsUnlocked.All(unlocked => !unlocked));
            game.Do("click buttonMenu", "wait 5", "click buttonSocialGaming");
            Assert.True(game.Printed("social achievements: energy_100 1%"));
            // Both the prefs and the in-memory lists are set, so stage 1 reads as unlocked with
            // two stars; opening the world screen copies the 2 into levelStars[0].
            PlayerPrefs.SetInt("stage1-unlock", 2);
            PlayerPrefs.SetInt("stage1-stars", 2);
            LoopHandler.stagesUnlockedList[0] = 2;
            LoopHandler.stagesStarsCollectedList[0] = 2;
            game.Do("click buttonStart", "wait 2", "click buttonWorldSnap", "wait 2");
            Assert.Equal(2, SocialGaming.levelStars[0]);
            // Clearing data from options sets the energy count back to 0 and the star slot to -1.
            game.Do("click buttonBack2", "wait 2", "click buttonBack1", "wait 2", "click buttonOptions", "wait 2", "click buttonClear", "alert Clear");
            Assert.Equal(0, SocialGaming.totalEnergy);
            Assert.Equal(-1, SocialGaming.levelStars[0]);
        }

        [Theory]
        [InlineData("640x960", "phone_320x50")]
        [InlineData("1200x1920", "tablet_728x90")]
        public void BannersShowOnTheMenusHideInAStageAndComeBackOnThePanels(string screen, string banner)
        {
            // The screen size picks the banner: 640x960 gets the phone size and 1200x1920 the
            // tablet size, both at bottom centre.
            using var game = Android("--screen", screen).ToStage();
            Assert.True(game.Printed($"admob banner create {banner} bottom_center"));
            // At most 20 steps of half a second, ten seconds of play, wait for the hide; a pause
            // is resumed in place of a wait.
            for (int i = 0; i < 20 && !game.Printed("admob banner hide"); i++)
                game.Do(LoopHandler.gameInPause ? "click buttonResume2" : "wait 0.5");
            Assert.True(game.Printed("admob banner hide"));
            // Resuming first means the pause button is pressed from play, and pausing brings the
            // banner back.
            if (LoopHandler.gameInPause) game.Do("click buttonResume2");
            game.Do("click buttonPause", "wait 1");
            Assert.True(game.Printed("admob banner show"));
        }

        [Fact]
        public void OfflineNoBannerAndInterstitialsAreAskedOnTheMenuAndEveryOtherPanelWithTheRatePrompt()
        {
            using (var offline = Android())
            {
                // Set before ToMainMenu, so the menu is reached with no network and no banner is
                // created.
                Application.internetReachability = NetworkReachability.NotReachable;
                offline.ToMainMenu();
                Assert.False(offline.Printed("admob banner create"));
            }
            using var game = Android().ToMainMenu();
            // Online, the menu requests an interstitial, and entering the worlds screen shows the
            // rating prompt.
            Assert.True(game.Printed("admob interstitial request"));
            game.Do("click buttonStart", "wait 2");
            Assert.True(game.Printed("review prompt \"Rate Rainbow Trail!\""));
            Player.Events.Clear();
            game.Do("click buttonWorldSnap", "wait 2", "click buttonStage01", "wait 4", "click buttonResume2");
            // Up to 140 half-second steps, 70 seconds, let the stage run to game over with no
            // shots, resuming any in-game pause; the game-over panel then requests the other
            // interstitial.
            for (int i = 0; i < 140 && LoopHandler.loopMainState != LoopHandler.GAMEOVER_STATE; i++)
            {
                game.Do("wait 0.5");
                if (LoopHandler.gameInPause && LoopHandler.loopMainState == LoopHandler.INGAME_STATE) game.Do("click buttonResume2");
            }
            game.Do("wait 2");
            Assert.True(game.Printed("chartboost interstitial request"));
        }
    }
}
