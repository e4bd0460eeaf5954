/*
 * Runs one scripted game session and prints to the console. Main aims the game's cloud sheet at a
 * local BookServer and its save path at a temp folder. Play then builds the scene, advances frames
 * through Host and calls the methods a player's input would reach, printing the values each step
 * changes. Every step starts from the state the steps before it left, such as the money spent, the
 * skin bought or the health lost, so reordering them changes what is printed.
 */
using System;
using System.IO;
using GameCore;
using GameLogic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part: serves the balance book on this machine, loads scene 1, plays frames and
/// presses what a player would press, printing what the game's classes did.
/// </summary>
public static class Program
{
    static void Step(string title)
    {
        Console.WriteLine();
        Console.WriteLine("== " + title);
    }

    static void Show(string text)
    {
        Console.WriteLine(">> " + text);
    }

    public static int Main()
    {
        // Saved data goes under the system temp folder instead of a real persistent path.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-example");
        // The server reads book files from the program's own folder, and the using block closes
        // its listener once Play returns or throws.
        using (BookServer cloud = new BookServer(AppContext.BaseDirectory))
        {
            GoogleSheet.url = cloud.url;
            GameManager.balanceSheetId = "balance";
            Play();
        }
        return 0;
    }

    static void Play()
    {
        Step("Scene 1 loads; the balance book comes from the cloud and tunes the animals");
        SceneManager.LoadScene(1);
        Scene scene = Scene.Build();
        Host.Frame();
        Player player = scene.player;
        Health health = player.GetAbility<Health>();
        Health wolfHealth = scene.enemy.GetAbility<Health>();
        Satiety satiety = player.GetAbility<Satiety>();
        Show("player health " + health.Value + "/" + health.maxValue + ", satiety " + satiety.maxValue + ", wolf health " + wolfHealth.Value);

        Step("The wolf walks into reach; the player presses the super attack");
        // The super attack and the sleep ability share this trigger collider (see
        // Scene.BuildPlayer). The wolf's collider is reported entering it, and a frame is played
        // before the press.
        Host.Trigger(scene.playerTrigger, scene.enemy.GetComponent<Collider>(), true);
        Host.Frame();
        SuperAttackAbility superAttack = player.GetAbility<SuperAttackAbility>();
        superAttack.Press();
        Show("wolf health " + wolfHealth.Value + ", money " + scene.gameManager.money + ", endurance " + player.GetAbility<Endurance>().Value
            + ", boss kills " + PlayerPrefs.GetInt("mission_KillBoss"));
        superAttack.Press();
        Show("pressed again at once: endurance " + player.GetAbility<Endurance>().Value + " (the button cools down)");

        Step("The player opens the shop and upgrades health");
        scene.shop.gameObject.SetActive(true);
        Host.Frame();
        // Tab 1 holds the stats panel in the order Scene.BuildShop gives the tabs (skins, stats,
        // abilities, ages), and its health row's level prices are 50, 100 and 150.
        scene.shop.SelectTab(1);
        Show("tab " + scene.shop.selectedTab + ", health row: " + scene.healthRow.nameText.text + " price " + scene.healthRow.priceText.text);
        scene.healthRow.Upgrade();
        Host.Frame();
        Show("health level " + health.level + ", max " + health.maxValue + ", money " + scene.gameManager.money + ", next price " + scene.healthRow.priceText.text);

        Step("The player buys and selects the Arctic skin");
        scene.shop.SelectTab(0);
        // Array.Find gives null if no card has index 1, and OnClick would then throw. Skin 1 is
        // Arctic, priced 100, in the same position as the Arctic material on the player's model.
        SkinShopItem arctic = Array.Find(scene.skinsShop.GetComponentsInChildren<SkinShopItem>(), c => c.index == 1);
        arctic.OnClick();
        Show("selected skin " + scene.skinsShop.selectedSkin + ", player wears " + player.GetComponentInChildren<Renderer>().sharedMaterial.name + ", money " + scene.gameManager.money);

        Step("The player opens the paid ages tab without the money for it");
        // Tab 3 is the ages tab, whose button holds the PaidTab priced 500 and tied to
        // WallMoveAbility.
        scene.shop.SelectTab(3);
        Show("buy screen shown " + scene.buyTabScreen.gameObject.activeSelf + ", price " + scene.buyTabScreen.priceText.text);
        scene.buyTabScreen.Buy();
        Show("after Buy: tab bought " + scene.paidTab.bought + ", wall climbing active " + player.GetAbility<WallMoveAbility>().active);
        scene.buyTabScreen.Close();
        Show("closed: back on tab " + scene.shop.selectedTab);
        scene.shop.gameObject.SetActive(false);

        Step("The player goes hungry");
        // The loop below has no frame limit: it ends only once satiety is at or below zero.
        float healthBefore = health.Value;
        while (satiety.Value > 0) Host.Frame();
        Host.Frames(100);
        Show("satiety " + satiety.Value + ", health " + healthBefore + " -> " + health.Value);

        Step("The player walks home and sleeps");
        Host.Trigger(scene.playerTrigger, scene.home, true);
        // includeInactive true finds the sleep ability even where its object is inactive.
        SleepAbility sleep = player.GetComponentInChildren<SleepAbility>(true);
        Show("sleep button shown " + sleep.button.gameObject.activeSelf);
        sleep.Press();
        Host.Frames(150);
        Show("asleep: timeScale " + Time.timeScale + ", screen alpha " + scene.ui.fadeScreen.color.a);
        Host.Frames(230);
        Show("awake: timeScale " + Time.timeScale + ", health " + health.Value + "/" + health.maxValue + ", sleepiness " + player.GetAbility<Sleepinness>().Value);

        Step("The tutorial is shown from its state");
        scene.gameManager.SetGameState(GameManager.GameState.Tutorial, true);
        Show("tutorial shown, timeScale " + Time.timeScale);
        // Scene.Build gives the tutorial three panels, so this calls NextPanel three times.
        for (int i = 0; i < scene.tutorial.panels.Length; i++) scene.tutorial.NextPanel();
        Show("after the last panel: state " + scene.gameManager.state + ", timeScale " + Time.timeScale + ", tutorial shown " + scene.tutorial.gameObject.activeSelf);

        Step("The player dies twice; every second loss shows an ad");
        health.ApplyDamage(9999, true, "a fall");
        Show("state " + scene.gameManager.state + ", losses counted " + PlayerPrefs.GetInt("countWinLose"));
        health.Resurrect();
        health.ApplyDamage(9999, true, "a fall");
        Show("losses counted " + PlayerPrefs.GetInt("countWinLose"));
    }
}
