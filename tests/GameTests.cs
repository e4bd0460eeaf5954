/*
 * Exercises the game manager, tutorial, missions and UI widgets through a built scene, stepping
 * time with Host frames and reading results from PlayerPrefs, UI text and GameObject activity.
 * Money is saved under the money key and mirrored into every money counter, and mission progress
 * is saved under one mission_ key per task type. The progress-bar, fade and stat-bar tests advance
 * a fixed number of frames and check fill, width, colour and alpha within tolerances, because
 * those widgets change over time.
 */
using System;
using System.Collections.Generic;
using GameCore;
using GameLogic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : SceneTest
{
    [Fact]
    public void MoneyIsKeptShownAndSpentOnlyWhenEnough()
    {
        // Saved money is set before the scene is built, and after one frame every counter must
        // show 70.
        PlayerPrefs.SetInt("money", 70);
        Scene s = Scene.Build();
        Host.Frame();
        Assert.All(s.ui.moneyCounters, t => Assert.Equal("70", t.text));
        s.gameManager.AddMoney(30);
        Assert.All(s.ui.moneyCounters, t => Assert.Equal("100", t.text));
        // Buy fails without any change when the price is above the balance, and succeeds when the
        // price equals it exactly, saving 0.
        Assert.False(s.gameManager.Buy(101));
        Assert.Equal(100, s.gameManager.money);
        Assert.True(s.gameManager.Buy(100));
        Assert.Equal(0, PlayerPrefs.GetInt("money"));
        Assert.All(s.ui.moneyCounters, t => Assert.Equal("0", t.text));
    }

    [Fact]
    public void PlayerDeathLosesTheGame()
    {
        Scene s = Scene.Build();
        Host.Frame();
        // Killing the enemy leaves the state at Game; only the player's death switches it to Lose.
        s.enemy.GetAbility<Health>().ApplyDamage(9999, true, "test");
        Assert.Equal(GameManager.GameState.Game, s.gameManager.state);
        s.player.GetAbility<Health>().ApplyDamage(9999, true, "test");
        Assert.Equal(GameManager.GameState.Lose, s.gameManager.state);
    }

    [Fact]
    public void StartUpLoadsBookAndInitsShop()
    {
        List<string> loads = new List<string>();
        Action<string, bool> listener = (id, ok) => loads.Add(id);
        GoogleSheet.AddOnLoadListener(listener);
        // Without a balance sheet id, building the scene reports no load.
        Scene.Build();
        Assert.Empty(loads);
        Host.Reset();
        // With the id set after Host.Reset, Build reports exactly one load, for that id, before
        // any frame runs.
        GameManager.balanceSheetId = "balance";
        Scene s = Scene.Build();
        GoogleSheet.RemoveOnLoadListener(listener);
        Assert.Equal(new[] { "balance" }, loads);
        // The stats-shop rows stay null until the first frame, which then creates two of them and
        // gives the skin template card its mannequin.
        Assert.Null(s.statsShop.upgradableAbilities);
        Host.Frame();
        Assert.Equal(2, s.statsShop.upgradableAbilities.Length);
        Assert.NotNull(s.skinsShop.templateSkin.mannequin);
    }

    [Fact]
    public void TutorialRestoresPlayOrExitsItsStateIntoTheGame()
    {
        Scene s = Scene.Build();
        Host.Frame();
        // Opening the tutorial pauses time, and the 0.5 scale set here must come back when the
        // tutorial closes.
        Time.timeScale = 0.5f;
        s.tutorial.gameObject.SetActive(true);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(new[] { true, false, false }, Array.ConvertAll(s.tutorial.panels, p => p.activeSelf));
        s.tutorial.NextPanel();
        Assert.Equal(new[] { false, true, false }, Array.ConvertAll(s.tutorial.panels, p => p.activeSelf));
        // Although the state is switched to Lose in between, stepping past the last of the three
        // panels closes the tutorial and forces the state back to Game.
        s.gameManager.state = GameManager.GameState.Lose;
        s.tutorial.NextPanel();
        s.tutorial.NextPanel();
        Assert.Equal(0.5f, Time.timeScale);
        Assert.False(s.tutorial.gameObject.activeSelf);
        Assert.Equal(GameManager.GameState.Game, s.gameManager.state);
        // Entering Tutorial through SetGameState also shows the tutorial and pauses time.
        s.gameManager.SetGameState(GameManager.GameState.Tutorial, true);
        Assert.True(s.tutorial.gameObject.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // Three steps walk past the last panel. This time the closed tutorial leaves the scale at
        // 1, not the 0.5 that was in force before.
        for (int i = 0; i < 3; i++) s.tutorial.NextPanel();
        Assert.False(s.tutorial.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(GameManager.GameState.Game, s.gameManager.state);
    }

    [Fact]
    public void MissionProgressCountsPerTaskType()
    {
        // Progress adds one only to its own task's count: a stored 4 becomes 5 for KillBoss, two
        // KillPredator calls give 2, and an untouched type reads 0.
        PlayerPrefs.SetInt("mission_KillBoss", 4);
        Mission.Progress(TaskType.KillBoss);
        Mission.Progress(TaskType.KillPredator);
        Mission.Progress(TaskType.KillPredator);
        Assert.Equal(5, PlayerPrefs.GetInt("mission_KillBoss"));
        Assert.Equal(2, PlayerPrefs.GetInt("mission_KillPredator"));
        Assert.Equal(0, PlayerPrefs.GetInt("mission_KillPeacefulAnimal"));
    }

    [Fact]
    public void NewProgressBarCountsDownAndHides()
    {
        Scene s = Scene.Build();
        // Each call adds its own bar to the container, so the two bars keep separate timers and
        // fills.
        s.ui.NewProgressBar(null, 0, 1, 2);
        s.ui.NewProgressBar(null, 0.5f, 3, 1);
        Transform box = s.ui.progressBarsContainer.transform;
        Assert.Equal(2, box.childCount);
        StatBar a = box.GetChild(0).GetComponent<StatBar>(), b = box.GetChild(1).GetComponent<StatBar>();
        // After 30 frames the first bar's timer reads 1 with a fill near 0.29, and the second
        // bar's fill is near 0.79. After 100 more frames the second bar is hidden, while the first
        // shows 0 for another 30 frames before it hides.
        Host.Frames(30);
        Assert.Equal("1", a.timer.text);
        Assert.InRange(a.fillAmount, 0.27f, 0.31f);
        Assert.InRange(b.fillAmount, 0.77f, 0.81f);
        Host.Frames(100);
        Assert.Equal("0", a.timer.text);
        Assert.True(a.gameObject.activeSelf);
        Assert.False(b.gameObject.activeSelf);
        Host.Frames(30);
        Assert.False(a.gameObject.activeSelf);
    }

    [Fact]
    public void SharedProgressBarShowsFillsHidesAndResets()
    {
        Scene s = Scene.Build();
        StatBar bar = s.ui.progressBar;
        Sprite icon = new Sprite();
        // ShowProgress sets the icon and shows the bar full; 30 frames later the bar is hidden
        // again.
        s.ui.ShowProgress(icon, 2, 0.5f);
        Assert.Same(icon, s.ui.progressBarIcon.sprite);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(1, bar.fillAmount);
        Host.Frames(30);
        Assert.False(bar.gameObject.activeSelf);
        s.ui.ShowProgress(null, 1, 0.5f);
        s.ui.ShowProgressBar(icon, 0.2f, 1, 2);
        Assert.Same(icon, s.ui.progressBarIcon.sprite);
        // A width of 40 for a fill of 0.2 means the full bar is 200 wide; the 60 at 0.3 and the 20
        // at 0.1 further down follow the same scale.
        Assert.Equal(40, bar.bar.rectTransform.sizeDelta.x);
        Host.Frames(26);
        Assert.InRange(bar.fillAmount, 0.38f, 0.42f);
        Host.Frames(100);
        Assert.True(bar.gameObject.activeSelf);
        Host.Frames(30);
        Assert.False(bar.gameObject.activeSelf);
        s.ui.ShowProgressBar(null, 0, 1, 1);
        Host.Frames(10);
        // ResetProgressBar restarts the running bar with a new fill. After 150 frames it is still
        // shown, at 0.3 × 200 = 60.
        s.ui.ResetProgressBar(icon, 0.3f);
        Host.Frames(150);
        Assert.True(bar.gameObject.activeSelf);
        Assert.Equal(60, bar.bar.rectTransform.sizeDelta.x, 3);
    }

    [Fact]
    public void FadeToBlocksRaycastsWhileBlack()
    {
        Scene s = Scene.Build();
        Image screen = s.ui.fadeScreen;
        // Fading to black blocks raycasts at once, and after 26 frames of the 1-second fade the
        // alpha is near 0.5.
        s.ui.FadeTo(Color.black, 1);
        Assert.True(screen.raycastTarget);
        Host.Frames(26);
        Assert.InRange(screen.color.a, 0.45f, 0.55f);
        // Fading toward clear stops blocking immediately, before the colour gets there; a later
        // fade to black blocks again.
        s.ui.FadeTo(Color.clear, 0.2f);
        Assert.False(screen.raycastTarget);
        Host.Frames(60);
        Assert.Equal(Color.clear, screen.color);
        s.ui.FadeTo(Color.black, 0.3f);
        Host.Frames(20);
        Assert.Equal(Color.black, screen.color);
        Assert.True(screen.raycastTarget);
    }

    [Fact]
    public void StatBarEasesAndPulsesBelowAQuarter()
    {
        Scene s = Scene.Build();
        StatBar bar = s.ui.progressBar;
        bar.gameObject.SetActive(true);
        bar.fillAmount = 0.1f;
        // With timeScale at 0 the bar still moves, so its easing and pulsing keep running while
        // the game is paused.
        Time.timeScale = 0;
        Host.Frame();
        // The first frame takes the width from 200 to 171.2, easing toward the 0.1 target of 20,
        // which is reached after 200 frames.
        Assert.Equal(171.2f, bar.bar.rectTransform.sizeDelta.x, 2);
        // Below a quarter the fader pulses: alpha starts near 0.51 and rises on the next frame.
        float alpha = bar.fader.color.a;
        Host.Frame();
        Assert.InRange(alpha, 0.5f, 0.52f);
        Assert.True(bar.fader.color.a > alpha);
        Host.Frames(200);
        Assert.Equal(20, bar.bar.rectTransform.sizeDelta.x, 1);
        // At exactly 0.25 the fader goes back to plain white, so the pulse applies only strictly
        // below a quarter.
        bar.fillAmount = 0.25f;
        Host.Frame();
        Assert.Equal(Color.white, bar.fader.color);
    }
}
