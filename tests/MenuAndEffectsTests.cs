using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WorldMapStrategyKit;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Covers the menus, the reference list, tutorials, music, camera options and the self-removing
    /// UI effects.
    /// </summary>
    public class MenuAndEffectsTests
    {
        [Fact]
        public void TheMenuLocksModesUntilTheirAchievementsAndShowsCountersMedalsVersionAndATutorialReset()
        {
            // 5 capital answers reach the Capitals unlock and 3 flag answers fall short of the
            // Flags unlock; the welcome flag is set so that the reset below has something to
            // clear.
            var progress = new Progress();
            (progress.AchievementProgress["ACH_CAPITALS1"], progress.AchievementProgress["ACH_FLAGS1"]) = (5, 3);
            progress.MedalProgress.Add(new MedalData("MED_FLAG2", "Europe", 2));
            progress.MedalProgress.Add(new MedalData("MED_FLAG1", "Africa", 1));
            progress.WelcomeTutFlag = true;
            using var play = new Play(data: Play.DataWith(progress));
            Assert.Contains("VersionNumber: Version: 1.0.0", play.Opening);

            string menu = play.Run("click Play", "show");
            // The trailing newline shows that Capitals carries no "(not interactable)" mark.
            Assert.Contains("[Capitals] Capitals (off)\n", menu);
            Assert.Contains("[Flags] Flags (off) (not interactable)", menu);
            Assert.Contains("[World] World (not interactable)", menu);
            Assert.Contains("MouseoverText: Conquer capitals instead of countries", play.Run("hover Capitals", "show"));
            Assert.Contains("MouseoverText: Complete the achievement \"Flag Spotter\" to unlock. / (Answer 5 flag questions correctly)", play.Run("leave Capitals", "hover Flags", "show"));
            Assert.Contains("MouseoverText: Complete any other gamemode to unlock.", play.Run("leave Flags", "hover World", "show"));
            Assert.DoesNotContain("MouseoverText", play.Run("leave World", "show"));

            // Leaving the mode menu and coming back resets the choices to Countries, with NoDino
            // off.
            menu = play.Run("click Capitals", "click NoDino", "click BackToMenu", "click Play", "show");
            Assert.Contains("[Countries] Countries (on)", menu);
            Assert.Contains("[Capitals] Capitals (off)", menu);
            Assert.Contains("[NoDino] NoDino (off)", menu);

            string list = play.Run("click BackToMenu", "click Achievements", "show");
            Assert.Contains("Title: Capital Idea\n  Description: Answer 5 capital questions correctly\n  Progress: 5/5", list);
            Assert.Contains("Title: Flag Spotter\n  Description: Answer 5 flag questions correctly\n  Progress: 3/5", list);

            string cabinet = play.Run("click CloseAchievements", "click Cabinet", "show");
            // The cabinet lists medals in ID order; unearned ones are shown dark.
            Assert.Contains("MED_FLAG1: <MED_FLAG1>\n  Count: 1\n  MED_FLAG2: <MED_FLAG2>\n  Count: 2\n  MED_FLAG3: <MED_FLAG3> (dark)", cabinet);
            Assert.Contains("MED_COUNTRY1: <MED_COUNTRY1> (dark)", cabinet);
            Assert.Contains("MouseoverText: Europe: 2", play.Run("hover MED_FLAG2", "show"));

            // Resetting tutorials clears the welcome flag, so the next game shows the welcome
            // again.
            play.Run("leave MED_FLAG2", "click CloseCabinet", "click ResetTutorials");
            Assert.False(Manager.PlayerProgress.WelcomeTutFlag);
            play.Start("Africa");
            Assert.Contains("TutTitle: Welcome", play.Screen);
        }

        /// <summary>
        /// Skips the first child, the header, and joins the labels of the visible entries only.
        /// </summary>
        static string Items(string panel) =>
            string.Join(",", Play.Find(panel).transform.Cast<Transform>().Skip(1).Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text));

        [Fact]
        public void TheReferenceListSortsDiscoveredCountriesByNameOrCapitalAndItsHeaderFoldsIt()
        {
            // Both tutorial flags are set so that no tutorial pauses the game during the checks.
            var progress = new Progress { WelcomeTutFlag = true, UpgradeTutFlag = true };
            progress.DiscoveredCountries.AddRange(new[] { "Spain", "France", "Austria" });
            // Countries and capitals keep separate discovered lists: Germany is known only as a
            // capital.
            progress.DiscoveredCapitalCountries.AddRange(new[] { "Spain", "Austria", "Germany" });
            foreach (var capitals in new[] { false, true })
            {
                using var play = new Play(seed: 2, data: Play.DataWith(progress));
                play.Start("Europe", capitals ? new[] { "Capitals" } : new string[0]);
                play.ToPhase("FIRSTCOUNTRY");
                // In capitals mode the entries are capital names, sorted by that name rather than
                // by country.
                var labels = capitals ? new[] { "Berlin", "Madrid", "Vienna" } : new[] { "Austria", "France", "Spain" };
                Assert.Equal(string.Join(",", labels), Items("EuropePanel"));
                string first = Play.Selected, label = Play.Answer;
                Play.Player.TriviaChanceModifier = -10f;
                play.Type(Play.Answer);
                play.ToPhase("NEXTCOUNTRY");
                // The newly answered label is inserted in sorted order.
                labels = labels.Append(label).OrderBy(l => l).ToArray();
                Assert.Equal(string.Join(",", labels), Items("EuropePanel"));
                Assert.Equal(Color.white, Play.Find("EuropePanel").transform.Find(first).GetComponent<Text>().color);

                // A click on the header hides every entry, and a second click shows them all
                // again.
                play.Run("click ReferencesButton", "click Europe Header");
                Assert.Equal("", Items("EuropePanel"));
                play.Run("click Europe Header");
                Assert.Equal(labels.Length, Items("EuropePanel").Split(',').Length);
            }

            // Loaded progress may hold no discovered list: the view starts empty.
            progress.DiscoveredCountries = progress.DiscoveredCapitalCountries = null;
            foreach (var capitals in new[] { false, true })
            {
                using var play = new Play(seed: 2, data: Play.DataWith(progress));
                play.Start("Europe", capitals ? new[] { "Capitals" } : new string[0]);
                play.ToPhase("FIRSTCOUNTRY");
                Assert.Equal("", Items("EuropePanel"));
            }
        }

        [Fact]
        public void ATutorialPausesTheGameUntilClosedAndShowsOnlyOnce()
        {
            using var play = new Play();
            play.Start("Africa", "NoDino");
            // The welcome tutorial stops time (timeScale 0) and holds the game in PREAMBLE until
            // it is closed.
            play.Run("wait 2");
            Assert.Contains("TutTitle: Welcome", play.Screen);
            Assert.Equal((0f, "PREAMBLE"), (Time.timeScale, play.Phase));
            play.Run("click CloseTutorial");
            Assert.Equal((1f, "DIALOGUE"), (Time.timeScale, play.Phase));
            Assert.DoesNotContain("TutTitle", play.Screen);

            play.ToPhase("FIRSTCOUNTRY");
            // The first wrong answer brings up the Armies tutorial; the second costs an army
            // without showing it again.
            string wrong = new string('q', Play.Answer.Length);
            play.Type(wrong);
            Assert.Contains("TutTitle: Armies", play.Screen);
            Assert.Equal(0f, Time.timeScale);
            play.Run("click CloseTutorial");
            play.ToPhase("ANSWERCOUNTRY");
            play.Type(wrong);
            Assert.Equal((3, 1f), (Play.Player.Armies, Time.timeScale));
            Assert.DoesNotContain("TutTitle", play.Screen);
        }

        [Fact]
        public void GameMusicShufflesWithoutRepeatsAndANewTrackWaitsForAFadeOut()
        {
            using var play = new Play();
            var audio = AudioManager.instance;
            audio.PlayRandomGameMusic();
            var tracks = new[] { audio.CurrentMusicTrack }.ToList();
            var music = audio.GetComponents<AudioSource>().Single(a => a.clip?.name == tracks[0]);
            Assert.True(music.isPlaying);

            // A track is being faded out over 2 s while a new one is asked for, so the new one
            // must wait for the fade to finish.
            audio.StartCoroutine(audio.FadeOut(tracks[0], 2f));
            audio.PlayRandomGameMusic();
            Assert.False(audio.GameMusicPlaying());
            play.Run("wait 1");
            Assert.Equal(tracks[0], music.clip.name);
            // Halfway through the 2 s fade, the volume is near half.
            Assert.InRange(music.volume, 0.45f, 0.55f);
            play.Run("wait 1.1");
            // The new track plays on the same source at full volume once the fade is done.
            Assert.Equal((audio.CurrentMusicTrack, 1f, true), (music.clip.name, music.volume, music.isPlaying));
            Assert.True(audio.GameMusicPlaying());
            tracks.Add(audio.CurrentMusicTrack);
            audio.PlayRandomGameMusic();
            tracks.Add(audio.CurrentMusicTrack);
            // Three picks in a row cover all three tracks with no repeat.
            Assert.Equal(new[] { "M_Campaign", "M_Conquest", "M_WarMarch" }, tracks.OrderBy(t => t));
        }

        [Fact]
        public void TheFasterFlyingOptionHalvesFlightsAndUpsideDownTurnsTheCamera()
        {
            string data;
            // ACH_DOWNUNDER1 unlocks UpsideDown; the Faster Flying choice must survive being saved
            // and reopened.
            using (var first = new Play(data: Play.DataWith(Play.Unlocked("ACH_DOWNUNDER1"))))
            {
                Assert.Contains("[FasterFlying] Faster Flying (on)", first.Run("click FasterFlying", "show"));
                System.IO.Directory.Move(first.Data, data = first.Data + "-kept");
            }
            using var play = new Play(data: data);
            Assert.Contains("[FasterFlying] Faster Flying (on)", play.Opening);
            play.Run("click Play", "click UpsideDown", "click Africa");
            play.ToPhase("FIRSTCOUNTRY");
            Assert.True(Manager.Instance.FasterFlying);
            // UpsideDown turns the camera 180° about z.
            Assert.Equal(180f, Camera.main.transform.eulerAngles.z, 3);

            // Waits for the opening flight to end, so that the next flight measured is the
            // recentre.
            play.Until(() => !WMSK.instance.isFlying);
            // The recentre flight lasts between 0.9 and 1.05 s.
            play.Run("wait 0.1", "click RecentreButton", "wait 0.9");
            Assert.True(WMSK.instance.isFlying);
            play.Run("wait 0.15");
            Assert.False(WMSK.instance.isFlying);
        }

        /// <summary>
        /// An inactive object lets a test set fields before the component's enable-time code runs;
        /// SetParent with false keeps local values.
        /// </summary>
        static T Make<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go.AddComponent<T>();
        }

        [Fact]
        public void TheTextEffectsFadeEvaporateWarpScrambleTypeAndBlink()
        {
            using var play = new Play();
            var fading = Make<TextMeshProUGUI>("Fading").gameObject.AddComponent<FadingText>();
            fading.Initialise("Armies +1", Color.red);
            var evaporating = Make<TextMeshProUGUI>("Evaporating");
            evaporating.gameObject.AddComponent<EvaporatingText>();
            var warped = Make<TextMeshProUGUI>("Warped");
            warped.gameObject.AddComponent<TMPro.Examples.VertexShakeA>();
            var warping = warped.gameObject.AddComponent<WarpingText>();
            warping.IncorrectLetters = "<color=\"red\">x</color>";
            var scrambled = Make<TextMeshProUGUI>("Scrambled");
            scrambled.gameObject.AddComponent<CharacterRandomizer>().hintedLetters = "ab c";
            var typed = Make<TextMeshProUGUI>("Typed");
            var typewriter = typed.gameObject.AddComponent<TypewriterScroll>();
            typewriter.TextToScroll = "Hello";
            var cursor = Make<TextMeshProUGUI>("Cursor");
            cursor.text = "|";
            cursor.gameObject.AddComponent<BlinkingCursor>();

            play.Run("wait 0.05");
            // The typed text is a prefix of "Hello" while it scrolls.
            Assert.StartsWith(typed.text, "Hello");
            Assert.InRange(typed.text.Length, 1, 4);
            // The scrambled text keeps the space from the hint and draws random lower-case letters
            // in monospace.
            Assert.Matches("^<mspace=3.0em>[a-z]{2} [a-z]</mspace>$", scrambled.text);
            // WarpingText swaps the shake effect for the warp effect and shows the incorrect
            // letters.
            Assert.Null(warped.GetComponent<TMPro.Examples.VertexShakeA>());
            Assert.True(warped.GetComponent<TMPro.Examples.WarpTextExample>().enabled);
            Assert.Equal((warping.IncorrectLetters, 0f), (warped.text, warped.crossFadeColor.a));

            play.Run("wait 0.5");
            var faded = fading.GetComponent<TextMeshProUGUI>();
            Assert.Equal(("Armies +1", 1f, 0f), (faded.text, faded.color.r, faded.color.g));
            Assert.InRange(faded.color.a, 0.9f, 1f);
            Assert.True(fading.transform.position.x > 7f);
            // Around 0.55 s the evaporating text is half faded and scaled to about 1.1.
            Assert.InRange(evaporating.alpha, 0.45f, 0.55f);
            Assert.InRange(evaporating.transform.localScale.x, 1.09f, 1.11f);
            Assert.True(cursor.enabled);
            Assert.Equal("Hello", typed.text);
            play.Run("wait 0.2");
            // The cursor is on at 0.55 s, off at 0.75 s and on again at 1.3 s.
            Assert.False(cursor.enabled);
            // The scrambler and the evaporating text destroy their own objects when they finish.
            Assert.True(scrambled == null);
            play.Run("wait 0.55");
            Assert.True(evaporating == null);
            Assert.True(cursor.enabled);

            typewriter.TextToScroll = "Bye there";
            play.Run("wait 0.01");
            // New text restarts the typewriter from its first letter.
            Assert.Equal("B", typed.text);
            typed.gameObject.SetActive(false);
            // Deactivating the object shows the whole text at once.
            Assert.Equal("Bye there", typed.text);
            Assert.InRange(warped.GetComponent<TMPro.Examples.WarpTextExample>().CurveScale, 19f, 20f);
            play.Run("wait 1");
            Assert.InRange(faded.color.a, 0.01f, 0.9f);
            play.Run("wait 1.2");
            // The fading text is gone by about 3.3 s and the warp effect by about 4 s.
            Assert.True(fading == null);
            play.Run("wait 0.7");
            Assert.True(warping == null);
        }

        [Fact]
        public void TheExplosionsAndTheScreenFadeRunOutAndRemoveThemselves()
        {
            using var play = new Play();
            var heart = new GameObject("Heart");
            var piece = Make<SpriteRenderer>("Piece", heart.transform);
            piece.transform.localPosition = new Vector3(1, 0, 0);
            // The icon animator moves the piece away from its start, fades it and then removes its
            // parent, Heart.
            piece.gameObject.AddComponent<ExplosionIconAnimator>();
            var blast = Make<Animator>("Blast");
            // The blast is still alive at 0.4 s and gone by 0.6 s, in step with its 0.5 s state.
            blast.StateLength = 0.5f;
            blast.gameObject.AddComponent<ExplosionTermination>();
            var fade = Play.Find("FadeIn").GetComponent<Fade>();
            var black = Play.Find("Black").GetComponent<Image>();
            fade.FadeOut(1f);

            play.Run("wait 0.4");
            Assert.False(blast == null);
            Assert.Equal(1f, piece.color.a);
            Assert.NotEqual(new Vector3(1, 0, 0), piece.transform.localPosition);
            Assert.Equal(Color.black, black.color);
            // A 1 s fade-out reaches about 0.4 alpha at 0.4 s.
            Assert.InRange(black.canvasRenderer.GetAlpha(), 0.35f, 0.45f);
            play.Run("wait 0.2");
            Assert.True(blast == null);
            play.Run("wait 1");
            Assert.InRange(piece.color.a, 0.4f, 0.5f);
            Assert.Equal(1f, black.canvasRenderer.GetAlpha());

            Time.timeScale = 0f;
            // With true the fade runs on unscaled time, so it reaches half even while timeScale is
            // 0.
            fade.FadeIn(1f, true);
            play.Run("wait 0.5");
            Time.timeScale = 1f;
            Assert.Equal(Color.black, black.color);
            Assert.InRange(black.canvasRenderer.GetAlpha(), 0.45f, 0.55f);
            play.Run("wait 1.1");
            Assert.True(heart == null);
        }

        [Fact]
        public void TheButtonHoverTimerAndTooltipHelpersFollowTheirStates()
        {
            using var play = new Play();
            play.Start("Africa");
            // The welcome tutorial is closed so that time runs for the waits below.
            play.Run("click CloseTutorial");
            var row = new GameObject("Row");
            Button Flag(string name)
            {
                var button = Make<Button>(name, row.transform);
                button.gameObject.AddComponent<Image>();
                Make<Image>("Flag", button.transform);
                button.gameObject.AddComponent<AdjustButtonHierarchy>();
                return button;
            }
            var (a, b) = (Flag("FlagA"), Flag("FlagB"));
            var flag = a.transform.GetChild(0);
            (flag.GetComponent<Image>().color, flag.localScale) = (Color.red, Vector3.one * 2);
            // Disabling the button resets its flag to white and scale 1.
            a.gameObject.SetActive(false);
            Assert.Equal((Color.white, Vector3.one), (flag.GetComponent<Image>().color, flag.localScale));
            a.gameObject.SetActive(true);
            b.interactable = false;
            play.Run("hover FlagB", "hover FlagA");
            // Hovering a button moves it to the end of its row, so it draws above its neighbours.
            Assert.Equal(new[] { "FlagB", "FlagA" }, row.transform.Cast<Transform>().Select(t => t.name));

            var progress = Make<ButtonProgressManager>("Progress");
            (progress.Button, progress.ButtonImage, progress.Glow) = (progress.gameObject.AddComponent<Button>(), progress.gameObject.AddComponent<Image>(), new GameObject("Glow"));
            progress.SelectedButtonType = ButtonProgressManager.ButtonTypes.BlitzButton;
            (Play.Player.ConquestsRequiredForCraig, Play.Player.CraigCountdown, progress.Button.interactable) = (5, 2, false);
            // With 2 of 5 conquests still to go, the fill is (5 − 2) / 5 = 0.6; once the button is
            // interactable, it shows full and glows.
            play.Run("wait 0.01");
            Assert.Equal(0.6f, progress.ButtonImage.fillAmount, 5);
            Assert.False(progress.Glow.activeSelf);
            progress.Button.interactable = true;
            play.Run("wait 0.01");
            Assert.Equal((1f, true), (progress.ButtonImage.fillAmount, progress.Glow.activeSelf));
            (progress.SelectedButtonType, progress.Button.interactable, progress.ButtonImage.fillAmount) = (ButtonProgressManager.ButtonTypes.UpgradeButton, false, 0.3f);
            play.Run("wait 0.01");
            // The upgrade type leaves the fill as it was set and shows no glow while not
            // interactable.
            Assert.Equal((0.3f, false), (progress.ButtonImage.fillAmount, progress.Glow.activeSelf));

            var timer = Make<BlitzRadialTimerManager>("Timer", null, false);
            (timer.TimerRadius, timer.TimerText) = (Make<Image>("Radius"), Make<TextMeshProUGUI>("Seconds"));
            (Play.Player.TotalCraigTime, Play.Loop.CraigTimer) = (20f, 5f);
            // 5 s left of 20 gives a fill of 0.25.
            timer.gameObject.SetActive(true);
            timer.StartCoroutine(timer.FlashColor(Color.green));
            play.Run("wait 0.01");
            Assert.Equal((0.25f, Color.green, Color.green), (timer.TimerRadius.fillAmount, timer.TimerRadius.color, timer.TimerText.color));
            play.Run("wait 0.25");
            Assert.Equal(Color.white, timer.TimerText.color);
            play.Run("wait 0.2");
            // The flash alternates the text between the colour and white, then leaves the radius
            // white.
            Assert.Equal(Color.green, timer.TimerText.color);
            play.Run("wait 0.2");
            Assert.Equal(Color.white, timer.TimerRadius.color);

            var panel = Make<CheckIfMouseoverUI>("Panel");
            var list = panel.gameObject.AddComponent<ReferenceHover>();
            var map = WMSK.instance;
            panel.OnPointerEnter(null);
            list.OnPointerEnter(null);
            // Pointer over the panel stops the map from zooming and dragging; the
            // entered-this-frame mark lasts one frame.
            Assert.Equal((true, true, false, false), (panel.mouseIsOver, panel.mouseEnteredLastFrame, map.allowUserZoom, map.allowUserDrag));
            play.Run("wait 0.01");
            Assert.Equal((true, false), (panel.mouseIsOver, panel.mouseEnteredLastFrame));
            panel.OnPointerExit(null);
            list.OnPointerExit(null);
            Assert.Equal((false, true, true), (panel.mouseIsOver, panel.mouseExitedLastFrame, map.allowUserZoom));
            list.OnPointerEnter(null);
            panel.gameObject.SetActive(false);
            // Disabling the panel while the pointer is over it gives the map back its zoom and
            // drag.
            Assert.True(map.allowUserZoom && map.allowUserDrag);

            var node = Make<UpgradeNode>("Node", null, false);
            node.gameObject.AddComponent<Canvas>();
            node.gameObject.AddComponent<Image>();
            node.gameObject.AddComponent<Button>();
            var tooltip = node.gameObject.AddComponent<TooltipHandler>();
            (node.Upgrade, node.RingGlow) = (GameLoop.Upgrades.INTEL2, new GameObject("Ring"));
            node.RingGlow.transform.SetParent(node.transform, false);
            // Enabling fills the tooltip from the upgrade and lights the ring while the upgrade is
            // not acquired.
            node.gameObject.SetActive(true);
            Assert.Equal(("+2 Intel", true), (tooltip.ThisMouseoverText, node.RingGlow.activeSelf));
            Input.mousePosition = new Vector3(1900, 500, 0);
            play.Run("wait 0.01", "hover Node");
            var box = Manager.Instance.MouseoverBox;
            // Near the right side, at x 1900, the box is pivoted on its right and placed 14 to the
            // left: 1886.
            Assert.Equal(("+2 Intel", new Vector2(1, 1), new Vector3(1886, 500, 0)), (Manager.Instance.MouseoverText.GetComponent<TextMeshProUGUI>().text, box.GetComponent<RectTransform>().pivot, box.transform.position));
            // Two clicks acquire the node, hide the tooltip and add a second child.
            play.Run("click Node", "click Node");
            Assert.False(box.activeSelf);
            Assert.Equal((true, 2), (node.Acquired, node.transform.childCount));
            node.gameObject.SetActive(false);
            node.gameObject.SetActive(true);
            // Once acquired, re-enabling leaves the ring glow off.
            Assert.False(node.RingGlow.activeSelf);

            var simple = Make<TooltipHandlerSimple>("Simple", null, false);
            simple.gameObject.AddComponent<Canvas>();
            (simple.ThisMouseoverText, simple.MouseoverBox, simple.MouseoverTextDisplay) = ("one\ntwo\nthree", box, Manager.Instance.MouseoverText.GetComponent<TextMeshProUGUI>());
            // At x 100 the box is pivoted on its left and placed 14 to the right: 114; three lines
            // give a height of 54 and the width is the text width plus 10.
            Input.mousePosition = new Vector3(100, 100, 0);
            simple.gameObject.SetActive(true);
            play.Run("wait 0.01");
            Assert.Equal(("one\ntwo\nthree", new Vector2(simple.MouseoverTextDisplay.preferredWidth + 10, 54)), (simple.MouseoverTextDisplay.text, box.GetComponent<RectTransform>().sizeDelta));
            Assert.Equal((new Vector2(0, 1), new Vector3(114, 100, 0)), (box.GetComponent<RectTransform>().pivot, box.transform.position));
        }
    }
}
