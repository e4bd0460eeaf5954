/*
 * Checks three things against a scene rebuilt for each test: that analytics events reach every
 * receiver, how often an interstitial follows a loss, and the cloud-sheet loader with its file
 * fallback. Analytics output is captured by Rec components added to the analytics object, so
 * assertions read the events those recorders kept, in call order. The sheet tests write a book
 * into a cloud directory that BookServer serves. They then point GoogleSheet.url at that server,
 * at an address that can't answer, or at null, and compare what load listeners heard, what was
 * kept on disk and what text CloudSheetTest wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AdvertisingPack;
using AnalyticsPack;
using GameCore;
using Offerwall;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CloudTests : SceneTest
{
    public class Rec : MonoBehaviour, IAnalytics
    {
        /// <summary>
        /// Events in arrival order; assertions index into this list, so the order of calls in a
        /// test matters.
        /// </summary>
        public List<Ev> got = new List<Ev>();
        public bool IsInited() { return true; }
        public void Init() { }
        public void InvokeEvent(string name, string key, string val) { }
        public void InvokeEvents(Ev e) { got.Add(e); }
        public SDKInfo GetInfo() { return null; }
    }

    /// <summary>
    /// One-sheet book whose single Fox row (age 3, health 100) is what the sheet readers and the
    /// rendered text are checked against.
    /// </summary>
    const string Book = "{ \"characters\": [ { \"name\": \"Fox\", \"age\": 3, \"health\": 100 } ] }";

    [Fact]
    public void EventsReachEveryAnalyticsWithTheirParams()
    {
        Scene s = Scene.Build();
        // Two recorders on the same object show that each event goes to every registered receiver,
        // not only the first.
        Rec a = s.analytics.gameObject.AddComponent<Rec>(), b = s.analytics.gameObject.AddComponent<Rec>();
        // UpdateAllParams is static, so this handler would outlive the test; it is removed in
        // finally. It supplies the hunger value of 0.7 expected on the action event.
        Action<EventsAnimal> fill = e => e.hunger = 0.7f;
        EventsAnimal.UpdateAllParams += fill;
        try
        {
            EventsMain m = s.analytics.events.main;
            m.BuyUpgrade(1, 2, 0.3f);
            m.BuyItem(3, 4);
            m.Impression("shop");
            s.analytics.events.animal.Action(EventsAnimal.KillReason.Superattack);
        }
        finally
        {
            EventsAnimal.UpdateAllParams -= fill;
        }
        foreach (Rec r in new[] { a, b })
        {
            Assert.Equal(new[] { "buy_upgrade", "buy_item", "impression", "action" }, r.got.Select(e => e.name));
            // One parameter per event: level 0.3 from BuyUpgrade's third argument, id 4 from
            // BuyItem's second, the menu name, and the hunger set by the static handler.
            Assert.Equal(new object[] { 0.3f, 4, "shop", 0.7f }, new[] { r.got[0].parameters["level"], r.got[1].parameters["id"], r.got[2].parameters["menu"], r.got[3].parameters["hunger"] });
        }
    }

    [Fact]
    public void AdapterReportsImpressionsWithTheMenuUntilDestroyed()
    {
        Scene s = Scene.Build();
        Host.Frame();
        // The recorder is attached after the first frame, so only events caused by the calls below
        // are counted.
        var r = s.analytics.gameObject.AddComponent<Rec>();
        s.analytics.CurrentMenu = "lose";
        AdvTools.Interstitial.Show();
        // The impression carries whatever CurrentMenu held when the ad was shown.
        Assert.Equal("lose", Assert.Single(r.got).parameters["menu"]);
        // Destroy in Unity takes effect at the end of the frame, which is why a frame runs before
        // the second Show; after that no further impression reaches the recorder.
        UnityEngine.Object.Destroy(s.analytics.GetComponent<AnalyticsGameAdapter>());
        Host.Frame();
        AdvTools.Interstitial.Show();
        Assert.Single(r.got);
    }

    [Fact]
    public void EverySecondLossAndAnyLossAfter180SecondsShowAnInterstitial()
    {
        Scene s = Scene.Build();
        Host.Frame();
        var r = s.analytics.gameObject.AddComponent<Rec>();
        var h = s.player.GetAbility<Health>();
        h.ApplyDamage(999, true, "fall");
        // countWinLose counts losses since the last interstitial. The first loss leaves it at 1
        // with no event, and the second loss resets it to 0 and records one impression.
        Assert.Equal(1, PlayerPrefs.GetInt("countWinLose"));
        Assert.Empty(r.got);
        h.Resurrect();
        h.ApplyDamage(999, true, "fall");
        Assert.Equal(0, PlayerPrefs.GetInt("countWinLose"));
        Assert.Equal("impression", Assert.Single(r.got).name);
        h.Resurrect();
        // 9000 frames move the clock past the 180-second limit, so the next loss shows a second
        // impression even though the count was just reset; the count stays 0.
        Host.Frames(9000);
        h.ApplyDamage(999, true, "fall");
        Assert.Equal(0, PlayerPrefs.GetInt("countWinLose"));
        Assert.Equal(2, r.got.Count);
    }

    [Fact]
    public void LoadKeepsTheBookAndTheKeptFileServesWhenTheCloudFails()
    {
        string dir = Path.Combine(Application.persistentDataPath, "cloud");
        Directory.CreateDirectory(dir);
        // The book is written only into the served directory, so any copy under persistentDataPath
        // has to come from Load itself.
        File.WriteAllText(Path.Combine(dir, "book.json"), Book);
        var heard = new List<string>();
        // Each load is recorded as its id plus a success flag, so the three outcomes can be
        // compared in order.
        Action<string, bool> listener = (id, ok) => heard.Add(id + " " + ok);
        GoogleSheet.AddOnLoadListener(listener);
        try
        {
            using (BookServer server = new BookServer(dir))
            {
                GoogleSheet.url = server.url;
                GoogleSheet.Load("book");
            }
            // The first load is expected to have completed, and kept the book under
            // persistentDataPath, before the server was disposed.
            Assert.Equal(Book, File.ReadAllText(Path.Combine(Application.persistentDataPath, "book.json")));
            // The loopback address on port 1 is expected to fail, and a null url fails as well.
            // Both report false, yet ReadSheet below still answers from the kept file.
            GoogleSheet.url = "http://127.0.0.1:1/{0}";
            GoogleSheet.Load("book");
            GoogleSheet.url = null;
            GoogleSheet.Load("book");
        }
        finally
        {
            GoogleSheet.RemoveOnLoadListener(listener);
        }
        Assert.Equal(new[] { "book True", "book False", "book False" }, heard);
        var c = Assert.Single(GoogleSheet.ReadSheet<CloudSheetTest.CharInfo>("book", "characters"));
        Assert.Equal("Fox 3 100", c.name + " " + c.age + " " + c.health);
        // A missing sheet name or an unknown book id gives null rather than an empty list.
        Assert.Null(GoogleSheet.ReadSheet<CloudSheetTest.CharInfo>("book", "wolves"));
        Assert.Null(GoogleSheet.ReadSheet<CloudSheetTest.CharInfo>("nobook", "characters"));
    }

    [Fact]
    public void CloudSheetTestShowsCharactersFromCloudOrFileOrNoData()
    {
        string dir = Path.Combine(Application.persistentDataPath, "cloud");
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, "book.json"), Book);
        GameObject root = new GameObject("R"), panel = new GameObject("Loading");
        // The root stays inactive while the private fields are set by reflection, so the
        // component's enable-time work already sees the panel, the text target and the book id.
        root.SetActive(false);
        var t = Scene.Make<CloudSheetTest>("CloudTest", root.transform);
        var text = Scene.Make<Text>("Text", root.transform);
        foreach (var f in new (string, object)[] { ("loadingPanel", panel), ("charText", text), ("bookId", "book") })
        {
            typeof(CloudSheetTest).GetField(f.Item1, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(t, f.Item2);
        }
        root.SetActive(true);
        // fox is the rendered row: index, name, age in brackets, health in red. down is the red
        // line saying the cloud is unavailable.
        string fox = "0 - Fox (3) <color=red>100</color>\n", down = "<color=red>Облако недоступно</color>\n";
        using (BookServer server = new BookServer(dir))
        {
            GoogleSheet.url = server.url;
            Host.Frame();
            // After one frame the text reads loading, cloud available, data loaded from the cloud,
            // then the Fox row, and the loading panel is hidden.
            Assert.Equal("Загрузка данных..\nОблако доступно\nЗагружены данные из <b>облака</b>\n" + fox, text.text);
            Assert.False(panel.activeSelf);
            t.Reward();
            // Reward replaces the whole text instead of appending to it, which starts the log
            // afresh for the final assertion.
            Assert.Equal("Reward\n", text.text);
            // The loads below log, in order: a failed cloud load served from the file with the Fox
            // row; nothing for the other book id; a reachable cloud with an empty book, giving "no
            // data"; and a failed cloud with an empty file, giving "no data in file".
            GoogleSheet.url = null;
            GoogleSheet.Load("book");
            GoogleSheet.Load("other");
            File.WriteAllText(Path.Combine(dir, "book.json"), "{}");
            GoogleSheet.url = server.url;
            GoogleSheet.Load("book");
            GoogleSheet.url = null;
            GoogleSheet.Load("book");
        }
        Assert.Equal("Reward\n" + down + "Загружены данные из <b>файла</b>\n" + fox + "Облако доступно\nДанных нет\n" + down + "Данных в файле нет\n", text.text);
        // Restart is expected to load scene 0 even after scene 1 was loaded, and to show the
        // loading panel again.
        SceneManager.LoadScene(1);
        t.Restart();
        Assert.Equal(0, Application.loadedLevel);
        Assert.True(panel.activeSelf);
    }
}
