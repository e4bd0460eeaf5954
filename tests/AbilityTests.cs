/*
 * Tests the GameLogic abilities an animal carries, running against the Unity stubs. Each test
 * builds a scene with Scene.Build or BuildTuned, drives time with Host.Frame and Host.Frames, and
 * plays the physics engine's part with Host.Trigger and Host.Collide. It then checks ability
 * values, animator calls, PlayerPrefs counters and recorded analytics events. Extra bots are
 * assembled under an inactive root and switched on in one step, so every ability exists before any
 * of them awakes.
 */
using System.Collections.Generic;
using System.Linq;
using AnalyticsPack;
using GameLogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AbilityTests : SceneTest
{
    /// <summary>
    /// Logs each awake, start and trigger call as a, s or t followed by a name, so call order can
    /// be checked. The log is static and shared, so the test reading it clears it first.
    /// </summary>
    public class Probe : Ability
    {
        /// <summary>
        /// Has no members; GetAbility(typeof(Probe.Key)) must reach the Probe, not the SubProbe,
        /// through this nested type.
        /// </summary>
        public class Key { }
        public static List<string> log = new List<string>();
        public override void AbilityAwake() { log.Add("a" + name); }
        /// <summary>
        /// Joining animal.collisionCheckers is what makes the animal forward its trigger events
        /// here.
        /// </summary>
        public override void AbilityStart() { log.Add("s" + name); animal.collisionCheckers.Add(this); }
        public override void AnimalOnTriggerEnter(Collider col) { log.Add("t" + col.name); }
    }

    /// <summary>
    /// Made before Probe in child order, so exact-type and base-type lookups can be told apart.
    /// </summary>
    public class SubProbe : Probe { }

    /// <summary>
    /// Builds a neutral bot with a Rigidbody, a BoxCollider and an Animator on a child named Model;
    /// callers add abilities while its root is still inactive.
    /// </summary>
    static Bot MakeBot(string name, Transform root)
    {
        Bot bot = Scene.Make<Bot>(name, root);
        bot.side = Animal.Side.Neutral;
        bot.gameObject.AddComponent<Rigidbody>();
        bot.gameObject.AddComponent<BoxCollider>();
        Scene.Make<Animator>("Model", bot.transform);
        return bot;
    }

    [Fact]
    public void AnimalCollectsTunesMeasuresAndCarriesMark()
    {
        Scene s = BuildTuned();
        Assert.Equal(14, s.player.abilities.Count);
        Assert.All(s.player.abilities, a => Assert.Same(s.player, a.animal));
        // Tuned values: Satiety's maxValue is 10 here, against 100 in an untuned build.
        Assert.Equal(10, s.player.GetAbility<Satiety>().maxValue);
        Assert.Equal(25, s.enemy.GetAbility<Health>().Value);
        Assert.Equal(30, s.player.GetAbility<SuperAttackAbility>().GetScaledAbilityFloatValue());
        Assert.Equal(2.4495f, s.player.size, 4);
        Assert.Equal(new Vector3(0, 13, 2), s.enemy.mapMark.transform.position);
        var mark = s.enemy.mapMark;
        Object.Destroy(s.enemy.gameObject);
        // A destroyed UnityEngine.Object compares equal to null while the reference is still held,
        // hence == after the frame rather than Assert.Null.
        Host.Frame();
        Assert.True(mark == null);
    }

    [Fact]
    public void NoCloudTuningInSceneZeroOrWithoutUseCloudData()
    {
        BuildTuned();
        // After Host.Reset, neither a plain build nor a bot in scene 1 keeps BuildTuned's values;
        // both show the untuned 100.
        Host.Reset();
        Scene s = Scene.Build();
        Assert.Equal(100, s.player.GetAbility<Satiety>().maxValue);
        SceneManager.LoadScene(1);
        var root = new GameObject("R");
        root.SetActive(false);
        Bot wolf = MakeBot("Wolf", root.transform);
        Scene.Make<Health>("Health", wolf.transform);
        root.SetActive(true);
        Assert.Equal(100, wolf.GetAbility<Health>().maxValue);
    }

    [Fact]
    public void AnimalAwakesFirstFindsAbilitiesPassesTriggers()
    {
        Probe.log.Clear();
        var root = new GameObject("R");
        root.SetActive(false);
        Bot deer = MakeBot("Deer", root.transform);
        var sub = Scene.Make<SubProbe>("S", deer.transform);
        var probe = Scene.Make<Probe>("A", deer.transform);
        var health = Scene.Make<Health>("H", deer.transform);
        Collider pond = Scene.Make<BoxCollider>("Pond", root.transform);
        // Activation runs every AbilityAwake before any AbilityStart, each pass in child order (S,
        // then A); H is not a Probe and logs nothing.
        root.SetActive(true);
        Assert.Equal(new[] { "aS", "aA", "sS", "sA" }, Probe.log);
        // The exact type wins: GetAbility<Probe> skips the earlier SubProbe, while
        // GetAbilities<Probe> returns both in child order.
        Assert.Same(probe, deer.GetAbility<Probe>());
        Assert.Same(probe, deer.GetAbility(typeof(Probe.Key)));
        Assert.Null(deer.GetAbility(typeof(string)));
        Assert.Equal(new Probe[] { sub, probe }, deer.GetAbilities<Probe>());
        // No ability is exactly a StatAbility, so the lookup falls back to Health, which derives
        // from it.
        Assert.Same(health, deer.GetAbility<StatAbility>());
        // Removing Health from abilities leaves the answer unchanged, so a found result is kept.
        deer.abilities.Remove(health);
        Assert.Same(health, deer.GetAbility<StatAbility>());
        // Probe and SubProbe each joined collisionCheckers, so one trigger is logged twice.
        Host.Trigger(pond, deer.GetComponent<Collider>(), true);
        Assert.Equal(2, Probe.log.FindAll(l => l == "tPond").Count);
    }

    [Fact]
    public void BotDiesOnceAndGoesAfter120Seconds()
    {
        Scene s = Scene.Build();
        Host.Frame();
        var wolf = s.enemy.GetAbility<Health>();
        var heard = new List<string>();
        wolf.Damaged += (src, h) => heard.Add("d" + src);
        wolf.Death += (src, h) => heard.Add("x" + src);
        // Only the killing blow returns true: 40 leaves 60, and 70 more kills. A hit on the dead
        // wolf returns false and raises nothing, so heard holds two damages and one death.
        Assert.False(wolf.ApplyDamage(40, true, "bite"));
        Assert.Equal(60, wolf.Value);
        Assert.True(wolf.ApplyDamage(70, true, "bite"));
        Assert.False(wolf.ApplyDamage(10, true, "bite"));
        Assert.Equal(new[] { "dbite", "dbite", "xbite" }, heard);
        // The mask checks only the X and Z position bits, whatever else is frozen.
        Assert.Contains("SetBool dead=true", s.enemy.animator.calls);
        Assert.All(s.enemy.abilities, a => Assert.False(a.active));
        RigidbodyConstraints xz = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        Assert.Equal(xz, s.enemy.rb.constraints & xz);
        // The body stays through 5990 frames and is gone 20 frames later, so the 120 s removal
        // falls there, at about 0.02 s a frame; the frame counts below assume this length.
        Host.Frames(5990);
        Assert.True(s.enemy != null);
        Host.Frames(20);
        Assert.True(s.enemy == null);
    }

    [Fact]
    public void PlayerHitFadesDeathLosesResurrectUndoes()
    {
        Scene s = Scene.Build();
        Host.Frame();
        var h = s.player.GetAbility<Health>();
        var move = s.player.GetAbility<MoveAbility>();
        int damaged = 0;
        h.Damaged += (src, x) => damaged++;
        // A hit makes the damage fader opaque; 20 frames (0.4 s) fade it back out.
        h.ApplyDamage(10, true, "bite");
        Assert.Equal(1, s.ui.damageFader.color.a);
        Host.Frames(20);
        Assert.Equal(0, s.ui.damageFader.color.a);
        // With a deactivator, the hit leaves Value at 90, yet Damaged still fires and the count
        // reaches 2.
        h.AddDeactivator(this);
        h.ApplyDamage(10, true, "bite");
        Assert.Equal(90, h.Value);
        Assert.Equal(2, damaged);
        h.RemoveDeactivator(this);
        Assert.True(h.ApplyDamage(999, true, "fall"));
        Assert.Equal(GameManager.GameState.Lose, s.gameManager.state);
        Assert.False(move.active);
        // Resurrect undoes the death: Value goes back to 100, MoveAbility comes back on, only
        // FreezeRotation stays, and the dead flag is cleared.
        h.Resurrect();
        Assert.Equal(100, h.Value);
        Assert.True(move.active);
        Assert.Equal(RigidbodyConstraints.FreezeRotation, s.player.rb.constraints);
        Assert.Contains("SetBool dead=false", s.player.animator.calls);
    }

    [Fact]
    public void DeadAllyChildLowersSavedCounts()
    {
        PlayerPrefs.SetInt("alliesCount", 2);
        PlayerPrefs.SetInt("childsCount", 3);
        Scene s = Scene.Build();
        var root = new GameObject("R");
        root.SetActive(false);
        Bot cub = MakeBot("Cub", root.transform);
        Scene.Make<Health>("Health", cub.transform);
        var ally = Scene.Make<AllyAbility>("Ally", cub.transform);
        ally.isAlly = true;
        Scene.Make<ChildAbility>("Child", cub.transform);
        root.SetActive(true);
        var allies = s.player.GetAbility<GetAllysAbility>();
        // The cub is put on the player's ally list by hand; its death must remove it and lower
        // both saved counts by one.
        allies.allies.Add(ally);
        cub.GetAbility<Health>().ApplyDamage(999, true, "bite");
        Assert.Empty(allies.allies);
        Assert.Equal(1, PlayerPrefs.GetInt("alliesCount"));
        Assert.Equal(2, PlayerPrefs.GetInt("childsCount"));
    }

    [Fact]
    public void SatietyAndThirstDrainAndHurtOnlyAtZero()
    {
        Scene s = BuildTuned();
        var h = s.player.GetAbility<Health>();
        // Satiety drains 0.25 over 25 frames (0.3 to 0.05), while Water, starting at 0.2, can hit
        // zero and costs health 0.15. In the next 25 frames Satiety empties too, and health loses
        // 0.3 more.
        s.player.GetAbility<Satiety>().Value = 0.3f;
        s.player.GetAbility<WaterStat>().Value = 0.2f;
        Host.Frames(25);
        Assert.Equal(0.05f, s.player.GetAbility<Satiety>().Value, 4);
        Assert.Equal(99.85f, h.Value, 3);
        Host.Frames(25);
        Assert.Equal(99.55f, h.Value, 3);
    }

    [Fact]
    public void SleepAtHomeFadesPausesAndRefills()
    {
        Scene s = BuildTuned();
        var sleep = s.player.GetComponentInChildren<SleepAbility>(true);
        var h = s.player.GetAbility<Health>();
        var z = s.player.GetAbility<Sleepinness>();
        var move = s.player.GetAbility<MoveAbility>();
        Assert.False(sleep.button.gameObject.activeSelf);
        // The sleep button shows only while the player's trigger is inside home.
        Host.Trigger(s.playerTrigger, s.home, true);
        Assert.True(sleep.button.gameObject.activeSelf);
        Host.Trigger(s.playerTrigger, s.home, false);
        Assert.False(sleep.button.gameObject.activeSelf);
        Host.Trigger(s.playerTrigger, s.home, true);
        h.Value = 50;
        z.Value = 10;
        // The press stops movement at once. By 80 frames (1.6 s), time is paused, the screen is
        // black and the progress bar is shown.
        sleep.Press();
        Assert.False(move.active);
        Host.Frames(80);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Color.black, s.ui.fadeScreen.color);
        Assert.True(s.ui.progressBar.gameObject.activeSelf);
        // The 400-frame cap turns a pause that never ends into a failed assert instead of an
        // endless loop.
        for (int i = 0; i < 400 && Time.timeScale == 0; i++) Host.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.True(move.active);
        // WallMoveAbility was never unlocked here, so waking must leave it off; Sleepinness goes
        // from 10 to 60 and health from 50 to 100.
        Assert.False(s.player.GetAbility<WallMoveAbility>().active);
        Assert.Equal(60, z.Value);
        Assert.Equal(100, h.Value);
    }

    [Fact]
    public void SleepinessAtZeroForcesSleep()
    {
        Scene s = BuildTuned();
        var z = s.player.GetAbility<Sleepinness>();
        // Near zero, Sleepinness forces sleep within 110 frames; after waking it reads 30.
        z.Value = 0.1f;
        Host.Frames(110);
        Assert.Equal(0, Time.timeScale);
        Assert.False(s.player.GetAbility<MoveAbility>().active);
        for (int i = 0; i < 400 && Time.timeScale == 0; i++) Host.Frame();
        Assert.Equal(30, z.Value);
    }

    [Fact]
    public void SuperAttackKillsBossPaysCountsReports()
    {
        Scene s = BuildTuned();
        var rec = s.analytics.gameObject.AddComponent<CloudTests.Rec>();
        var e = s.player.GetAbility<Endurance>();
        var sa = s.player.GetAbility<SuperAttackAbility>();
        // Tuned, the enemy has 25 health, so one super attack kills it.
        Host.Trigger(s.playerTrigger, s.enemy.GetComponent<Collider>(), true);
        sa.Press();
        // The kill pays 100, counts as both a boss and a predator mission, sends one Superattack
        // event and leaves Endurance at 75.
        Assert.Equal(0, s.enemy.GetAbility<Health>().Value);
        Assert.Equal(100, s.gameManager.money);
        Assert.Equal(1, PlayerPrefs.GetInt("mission_KillBoss"));
        Assert.Equal(1, PlayerPrefs.GetInt("mission_KillPredator"));
        Assert.Equal("Superattack", Assert.Single(rec.got).parameters["reason"]);
        Assert.Equal(75, e.Value);
        // A press during the cooldown does nothing, so Endurance stays 75.
        sa.Press();
        Assert.Equal(75, e.Value);
        // The cooldown still runs at 490 frames (9.8 s) and has ended by 505 (10.1 s).
        Host.Frames(490);
        Assert.True(sa.buttonCoolDown.CoolingDown);
        Host.Frames(15);
        Assert.False(sa.buttonCoolDown.CoolingDown);
    }

    [Fact]
    public void SuperAttackNeedsEnduranceUsesLevelPaysByKind()
    {
        Scene s = BuildTuned();
        var root = new GameObject("R");
        root.SetActive(false);
        Bot deer = MakeBot("Deer", root.transform), fox = MakeBot("Fox", root.transform);
        Health dh = Scene.Make<Health>("Health", deer.transform), fh = Scene.Make<Health>("Health", fox.transform);
        Scene.Make<AgressiveAbility>("Agressive", fox.transform);
        dh.baseLevel = fh.baseLevel = 50;
        root.SetActive(true);
        // A collider that entered the trigger and was then destroyed must not break the attack on
        // the targets left.
        BoxCollider gone = new GameObject("Gone").AddComponent<BoxCollider>();
        Host.Trigger(s.playerTrigger, gone, true);
        UnityEngine.Object.Destroy(gone.gameObject);
        Host.Frame();
        Host.Trigger(s.playerTrigger, deer.GetComponent<Collider>(), true);
        Host.Trigger(s.playerTrigger, fox.GetComponent<Collider>(), true);
        var e = s.player.GetAbility<Endurance>();
        var sa = s.player.GetAbility<SuperAttackAbility>();
        // 20 Endurance is too little: health stays 50 and no cooldown starts.
        e.Value = 20;
        sa.Press();
        Assert.Equal(50, dh.Value);
        Assert.False(sa.buttonCoolDown.CoolingDown);
        e.Value = 100;
        // At level 1, each target in reach takes 40 (50 down to 10) without dying, so no money is
        // paid.
        sa.level = 1;
        sa.Press();
        Assert.Equal(10, dh.Value);
        Assert.Equal(10, fh.Value);
        Assert.Equal(0.2f, s.ui.progressBar.fillAmount, 4);
        Assert.Equal(0, s.gameManager.money);
        // 510 frames outlast the cooldown. The next press kills both and pays 75 in all, counting
        // the deer as peaceful and the fox, which has AgressiveAbility, as a predator.
        Host.Frames(510);
        sa.Press();
        Assert.Equal(75, s.gameManager.money);
        Assert.Equal(1, PlayerPrefs.GetInt("mission_KillPeacefulAnimal"));
        Assert.Equal(1, PlayerPrefs.GetInt("mission_KillPredator"));
    }

    [Fact]
    public void SuperAttackWorksOnlyWhileAttackIsActive()
    {
        Scene s = BuildTuned();
        var attack = s.player.GetAbility<AttackAbility>();
        var sa = s.player.GetAbility<SuperAttackAbility>();
        Host.Trigger(s.playerTrigger, s.enemy.GetComponent<Collider>(), true);
        // While AttackAbility is deactivated, the super attack leaves the enemy at 25; once
        // reactivated, it kills.
        attack.AddDeactivator(this);
        Host.Frame();
        sa.Press();
        Assert.Equal(25, s.enemy.GetAbility<Health>().Value);
        attack.RemoveDeactivator(this);
        Host.Frame();
        sa.Press();
        Assert.Equal(0, s.enemy.GetAbility<Health>().Value);
    }

    [Fact]
    public void WallMoveClimbsFallsOffCatchesOnContact()
    {
        // This key unlocks WallMoveAbility, which holds the player without gravity.
        PlayerPrefs.SetInt("paidTabBough_WallMoveAbility_skin0", 1);
        Scene s = Scene.Build();
        Host.Frame();
        var w = s.player.GetAbility<WallMoveAbility>();
        var e = s.player.GetAbility<Endurance>();
        Assert.True(w.active);
        Assert.False(s.player.rb.useGravity);
        e.Value = 50;
        // At the wall, the player tilts towards it (up.z below zero), climbs along +z, gets the
        // fall button and loses 0.5 Endurance in 25 frames.
        s.player.transform.position = new Vector3(0, 1, 29);
        Host.Frames(25);
        Assert.True(s.player.transform.up.z < 0);
        Assert.True(s.player.rb.velocity.z > 0);
        Assert.True(w.buttonFall.activeSelf);
        Assert.Equal(49.5f, e.Value);
        s.player.transform.position = new Vector3(0, 11.5f, 30);
        s.player.transform.rotation = Quaternion.identity;
        Host.Frames(25);
        Assert.False(w.buttonFall.activeSelf);
        Assert.Equal(Vector3.up, s.player.transform.up);
        // FallOff restores gravity until touching the wall catches the player again; a deactivator
        // restores it too.
        w.FallOff();
        Host.Frames(25);
        Assert.True(s.player.rb.useGravity);
        Assert.Equal(49, e.Value);
        Host.Collide(s.player.gameObject, s.wall);
        Assert.False(s.player.rb.useGravity);
        Host.Frames(25);
        Assert.Equal(48.5f, e.Value);
        w.AddDeactivator(this);
        Assert.True(s.player.rb.useGravity);
    }

    [Fact]
    public void WaterSurfSlowsOnceRestoresAndNeedsMove()
    {
        PlayerPrefs.SetInt("Ability_WaterSurfAbility_skin0_bought", 1);
        Scene s = Scene.Build();
        Host.Frame();
        var m = s.player.GetAbility<MoveAbility>();
        // In the water, the multiplier is 0.3 after 50 frames, so the slowdown is applied once
        // rather than per frame; at y = 3 it returns to 1 and rotateToGround is back on.
        s.player.transform.position = new Vector3(20, 1, 0);
        Host.Frames(50);
        Assert.Equal(0.3f, m.speedMultiplyer, 4);
        Assert.False(m.rotateToGround);
        s.player.transform.position = new Vector3(20, 3, 0);
        Host.Frames(25);
        Assert.Equal(1, m.speedMultiplyer, 4);
        Assert.True(m.rotateToGround);
        // MakeBot gives no MoveAbility, so WaterSurfAbility on the fish stays inactive.
        var root = new GameObject("R");
        root.SetActive(false);
        var surf = Scene.Make<WaterSurfAbility>("Surf", MakeBot("Fish", root.transform).transform);
        root.SetActive(true);
        Assert.False(surf.active);
    }

    [Fact]
    public void PlayerAbilitiesFillAnimalEventParams()
    {
        Scene s = BuildTuned();
        var rec = s.analytics.gameObject.AddComponent<CloudTests.Rec>();
        var h = s.player.GetAbility<Health>();
        var sat = s.player.GetAbility<Satiety>();
        // Parameters are level / 10 and Value over max: health level 4 gives 0.4 and 50 of 100
        // gives 0.5; satiety level 3 gives 0.3 and 2.5 of the tuned 10 gives 0.25.
        h.level = 4;
        h.Value = 50;
        sat.level = 3;
        sat.Value = 2.5f;
        s.analytics.events.animal.Action(EventsAnimal.KillReason.Superattack);
        // After the player is destroyed, raising level to 9 must not show up, so both events
        // report the same values.
        UnityEngine.Object.Destroy(s.player.gameObject);
        Host.Frame();
        h.level = 9;
        s.analytics.events.animal.Action(EventsAnimal.KillReason.Superattack);
        foreach (var p in rec.got.Select(e => e.parameters))
        {
            Assert.Equal(new object[] { 0.4f, 0.5f, 0.3f, 0.25f }, new[] { p["health"], p["health_current"], p["hunger"], p["hungry_current"] });
        }
    }
}
