using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// The heroes: the party and switching between its heroes (keys A/S/D/F), walking and fighting
// (clicks, enemies, their registry), skills (keys Q/W/E, cooldowns, the skill trees), experience and
// levels, difficulty and new game plus.
public class HeroesTests : IDisposable
{
    // The difficulty is chosen in the main menu and kept from game to game: a test that changes it
    // sets it back.
    public void Dispose()
    {
        GameStats.difficulty = GameSettings.GameDifficulty.Normal;
    }

    // Into the map as a new game (its save data made, as the main menu does) past its opening (the
    // intro seen), once the map's loading cover is gone.
    static void Enter()
    {
        VikingSerialization.ClearSaveData(false);
        Script.quest.setQuestHelperState("awakening", 2);
        for (int i = 0; i < 3000 && GuiFakeLoading.Instance && GuiFakeLoading.Instance.gameObject.activeSelf; i++)
        {
            Engine.Step();
        }
    }

    static void Tap(KeyCode key)
    {
        StandInInput.TapKey(key);
        Engine.Step();
    }

    static void RunSeconds(float seconds)
    {
        Engine.Run(Mathf.CeilToInt(seconds / Engine.FrameStep));
    }

    // A click of the mouse button (0 left, 1 right) on the screen point where the world point is seen.
    static void Click(int button, Vector3 world)
    {
        StandInInput.SetMousePosition(Game.Instance.isometricCamera.GetComponent<Camera>().WorldToScreenPoint(world));
        StandInInput.SetMouseButton(button, true);
        Engine.Step();
        StandInInput.SetMouseButton(button, false);
        Engine.Step();
    }

    static AIController MapEnemy()
    {
        return (AIController)Game.Instance.GetActor("skeleton");
    }

    // ---- hero selection / party ----

    [Fact]
    public void PressingSSwitchesControlToTheSecondHeroOfTheParty()
    {
        GameRun.Boot();
        Enter();
        PlayerController main = Game.player;
        // As the story's fights do: a hero joins the party in its second slot.
        Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
        PlayerController evia = Game.Instance.GetUsablePlayer("evia_meta");
        Engine.Step();
        PlayerController from = null, to = null;
        Game.PlayerChangedDelegate changed = (o, n) => { from = o; to = n; };
        Game.playerChanged += changed;
        try
        {
            Tap(KeyCode.S);
        }
        finally
        {
            Game.playerChanged -= changed;
        }

        Assert.Equal("devourer_meta", main.uniqueName);
        Assert.NotNull(evia);
        Assert.Same(evia, GuiCharactersManager.Instance.registeredCharacters[1]);
        Assert.Same(evia, Game.player);
        Assert.Same(main, from);
        Assert.Same(evia, to);
        Assert.Equal(1, Game.currentActorId);
        Assert.False(main.isEnabled);
        Assert.Equal(main.transform.position, evia.transform.position);
    }

    [Fact]
    public void AFallenHeroIsNotTakenOverByItsKey()
    {
        GameRun.Boot();
        Enter();
        PlayerController main = Game.player;
        Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
        Engine.Step();
        Game.Instance.GetUsablePlayer("evia_meta").Kill(null, null);
        Engine.Step();

        Tap(KeyCode.S);

        Assert.Same(main, Game.player);
        Assert.Equal(0, Game.currentActorId);
    }

    // ---- movement and combat ----

    [Fact]
    public void RightClickingTheGroundWalksTheHeroThere()
    {
        GameRun.Boot();
        Enter();
        Vector3 target = new Vector3(-3f, 0f, 3f);

        Click(1, target);
        RunSeconds(2f);

        Assert.True(Vector3.Distance(target, Game.player.transform.position) < 0.3f, Game.player.transform.position.ToString());
    }

    [Fact]
    public void TheSecondClickTakesTheGroundMarkerOfTheFirstBackFromThePool()
    {
        GameRun.Boot();
        Enter();
        Click(1, new Vector3(-3f, 0f, 3f));
        FX first = FindMarker();
        RunSeconds(3f);
        Assert.False(first.gameObject.activeSelf);

        Click(1, new Vector3(3f, 0f, -3f));

        FX second = FindMarker();
        Assert.Same(first, second);
        Assert.True(second.gameObject.activeSelf);
        Assert.True(Vector3.Distance(new Vector3(3f, 0f, -3f), second.transform.position) < 0.3f, second.transform.position.ToString());
    }

    static FX FindMarker()
    {
        foreach (FX fx in Resources.FindObjectsOfTypeAll<FX>())
        {
            if (fx.origin == Game.Instance.pointClick) return fx;
        }
        return null;
    }

    [Fact]
    public void LeftClickingAnEnemyWalksTheHeroUpToItAndHisSwingHitsIt()
    {
        GameRun.Boot();
        Enter();
        PlayerController hero = Game.player;
        AIController enemy = MapEnemy();
        enemy.TeleportTo(new Vector3(5f, 0f, 0f));
        Engine.Step();
        float life = enemy.life;

        Click(0, enemy.transform.position + Vector3.up);
        RunSeconds(1.5f);
        Assert.True(hero.isAttacking);
        Assert.InRange(Vector3.Distance(hero.transform.position, enemy.transform.position), 0f, 1.5f);
        // The swing's hit: the event that the attack animation fires.
        hero.OnFireEvent(new AnimationEvent());

        Assert.True(enemy.life < life, enemy.life + " " + life);
    }

    [Fact]
    public void AnEnemyIsListedWhileAliveAndLeavesTheListWhenSlain()
    {
        GameRun.Boot();
        Enter();
        AIController enemy = MapEnemy();
        AIController second = UnityEngine.Object.Instantiate(enemy.gameObject, new Vector3(6f, 0f, 30f), Quaternion.identity).GetComponent<AIController>();
        Assert.Contains(enemy, Game.Instance.enemies);
        Assert.Contains(second, Game.Instance.enemies);

        enemy.Kill(Game.player.gameObject);
        Engine.Step();

        Assert.True(enemy.isDead);
        Assert.DoesNotContain(enemy, Game.Instance.enemies);
        Assert.Contains(enemy, Game.Instance.deadEnemies);
        Assert.Contains(second, Game.Instance.enemies);
    }

    [Fact]
    public void AHitEnemyShowsItsLifeBarWithTheDamageOverIt()
    {
        GameRun.Boot();
        Enter();
        AIController enemy = MapEnemy();
        float life = enemy.life;

        enemy.DealDamage(20f, Game.player.gameObject, new DamageConfig());

        GameObject text = InfobarController.Instance.m_activeText.Last.Value;
        GuiOverHeadBar bar = text.transform.parent.GetComponent<GuiOverHeadBar>();
        Assert.Same(enemy, text.GetComponent<GuiInfoBarText>().assigneActor);
        Assert.Equal(Mathf.CeilToInt(life - enemy.life).ToString(), text.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Same(enemy, bar.lifebar.GetComponent<GuiLife>().actor);
        Assert.True(bar.visibleLife && bar.gameObject.activeSelf);
    }

    // The enemy's animator in its patrol state (the state's script, as its controller holds it).
    static void Patrol(AIController enemy)
    {
        Animator animator = enemy.GetComponent<Animator>();
        animator.StandInAddBehaviour(ScriptableObject.CreateInstance<ai_patrol>());
        animator.Play("patrol");
    }

    [Fact]
    public void AnEnemyPatrolsAlongItsPathSpline()
    {
        GameRun.Boot();
        Enter();
        AIController enemy = MapEnemy();
        Vector3 start = enemy.transform.position;
        BezierSpline path = new GameObject("patrol_path").AddComponent<BezierSpline>();
        path.transform.position = start;
        path.points = new[] { Vector3.zero, new Vector3(2f, 0f, 2f), new Vector3(4f, 0f, 2f), new Vector3(6f, 0f, 0f) };
        enemy.patrolPath = path;
        enemy.aiType = AIController.AIType.Spline;

        Patrol(enemy);
        RunSeconds(3f);

        // Along the curve: ahead in x, and off the straight line between its ends.
        Vector3 moved = enemy.transform.position - start;
        Assert.InRange(moved.x, 1f, 6f);
        Assert.InRange(moved.z, 0.3f, 2f);
    }

    [Fact]
    public void APatrollingEnemyTurnsOnTheHeroOnceHeIsWithinItsChaseDistance()
    {
        GameRun.Boot();
        Enter();
        AIController enemy = MapEnemy();
        enemy.aiType = AIController.AIType.Idle;
        Patrol(enemy);
        RunSeconds(1f);
        Assert.Null(enemy.target);

        enemy.TeleportTo(Game.player.transform.position + new Vector3(0f, 0f, 5f));
        RunSeconds(1f);

        Assert.Same(Game.player, enemy.target);
    }

    // ---- skills ----

    [Fact]
    public void PressingQBlastsTheEnemiesWithinItsRadiusOnly()
    {
        GameRun.Boot();
        Enter();
        PlayerController hero = Game.player;
        AIController near = MapEnemy();
        near.TeleportTo(new Vector3(2f, 0f, 0f));
        AIController far = UnityEngine.Object.Instantiate(near.gameObject, new Vector3(8f, 0f, 0f), Quaternion.identity).GetComponent<AIController>();
        Engine.Step();
        float mana = hero.mana, nearLife = near.life, farLife = far.life;

        Tap(KeyCode.Q);
        Engine.Step();

        Assert.True(near.life < nearLife - 10f, near.life + " " + nearLife);
        Assert.Equal(farLife, far.life);
        Assert.Equal(mana - 20f, hero.mana, 0);
    }

    [Fact]
    public void ASkillIsNotCastAgainBeforeItsCooldownRunsOut()
    {
        GameRun.Boot();
        Enter();
        AIController enemy = MapEnemy();
        enemy.TeleportTo(new Vector3(2f, 0f, 0f));
        Tap(KeyCode.Q);
        Engine.Step();
        float afterFirst = enemy.life;

        Tap(KeyCode.Q);
        Engine.Step();
        float duringCooldown = enemy.life;
        RunSeconds(5f);
        Tap(KeyCode.Q);
        Engine.Step();

        Assert.True(duringCooldown >= afterFirst, duringCooldown + " " + afterFirst);
        Assert.True(enemy.life < duringCooldown - 10f, enemy.life + " " + duringCooldown);
    }

    [Fact]
    public void TheSkillTreesAreReadFromTheSkillsFileAndLinkedBothWays()
    {
        GameRun.Boot();

        GiftNode first = Game.Instance.GetGift(GuiGift.characterSlot.Devourer, GuiGift.TreePosition.Active_1);
        GiftNode second = Game.Instance.GetGift(2);

        Assert.Equal(1, first.id);
        Assert.Equal(new List<string> { "devourer_blast" }, first.skillsNames);
        Assert.Equal(RPGSkillHelper.SlotPosition.Slot2, second.TreePositionToSlotPosition());
        Assert.Contains(second, first.childs);
        Assert.Contains(first, second.childs);
        Assert.Equal(2, Game.Instance.GetGift(GuiGift.characterSlot.Evia, GuiGift.TreePosition.Active_1).skillsNames.Count);
    }

    [Fact]
    public void AHeroJoiningThePartyGetsItsTreesSkillsAndEachLearnedLevelReplacesTheLast()
    {
        GameRun.Boot();
        Enter();
        Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
        PlayerController evia = Game.Instance.GetUsablePlayer("evia_meta");
        GiftNode gift = Game.Instance.GetGift(GuiGift.characterSlot.Evia, GuiGift.TreePosition.Active_1);
        Assert.Equal(evia.availableSkills, gift.skills);
        Tap(KeyCode.S);

        evia.LearnGift(gift, gift.TreePositionToSlotPosition());
        Assert.Same(gift.skills[0], evia.GetSkill(RPGActor.SkillSet.Set1, RPGSkillHelper.SlotPosition.Slot1));
        evia.LearnGift(gift, gift.TreePositionToSlotPosition());

        Assert.Equal(2, gift.skillLevel);
        Assert.Same(gift.skills[1], evia.GetSkill(RPGActor.SkillSet.Set1, RPGSkillHelper.SlotPosition.Slot1));
        // Q casts the second level, whose sphere reaches further than the first level's.
        AIController enemy = MapEnemy();
        enemy.TeleportTo(evia.transform.position + new Vector3(4f, 0f, 0f));
        Engine.Step();
        float life = enemy.life;
        Tap(KeyCode.Q);
        Engine.Step();
        Assert.True(enemy.life < life, enemy.life + " " + life);
    }

    // ---- levelling ----

    [Fact]
    public void TheSoulsOfASlainEnemyFlyToTheHeroAndGiveExperience()
    {
        GameRun.Boot();
        Enter();
        AIController enemy = MapEnemy();
        enemy.TeleportTo(new Vector3(2f, 0f, 0f));
        ulong experience = GameStats.experience;
        uint souls = GameStats.soulCount;

        enemy.Kill(Game.player.gameObject);
        RunSeconds(4f);

        // Each soul carries its share of the kill's experience, give or take a tenth.
        uint kill = enemy.GetKillExperience();
        Assert.Equal(enemy.GetDropSoulNum(), GameStats.soulCount - souls);
        Assert.InRange(GameStats.experience - experience, (ulong)(kill * 0.9f) - 2, (ulong)(kill * 1.1f));
    }

    [Fact]
    public void ExperiencePastTheNextLevelRaisesTheWholePartyAndGivesSkillPoints()
    {
        GameRun.Boot();
        Enter();
        Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
        Engine.Step();
        PlayerController main = Game.player, evia = Game.Instance.GetUsablePlayer("evia_meta");
        int points = main.skillPoints;
        int levelsRaised = 0;
        GameStats.addLevel += () => levelsRaised++;

        GameStats.AddExperience(GameStats.GetExperienceFromLevel(1), true);
        Assert.Equal(1, main.level);
        GameStats.AddExperience(1, true);

        Assert.Equal(2, main.level);
        Assert.Equal(2, evia.level);
        Assert.Equal(points + GameStats.skillPointsPerLevel, main.skillPoints);
        Assert.Equal(1, levelsRaised);
    }

    // ---- difficulty and new game plus ----

    [Fact]
    public void OnHardEnemiesHaveMoreLifeAndHitTheHeroHarder()
    {
        GameRun.Boot();
        Enter();
        AIController enemy = MapEnemy();
        PlayerController hero = Game.player;
        float normalLife = enemy.maximumLife;
        float life = hero.life;
        hero.DealDamage(10f, enemy.gameObject, new DamageConfig());
        float normalHit = life - hero.life;

        GameStats.difficulty = GameSettings.GameDifficulty.Hard;
        life = hero.life;
        hero.DealDamage(10f, enemy.gameObject, new DamageConfig());
        float hardHit = life - hero.life;

        Assert.Equal(normalLife * 2.5f, enemy.maximumLife, 2);
        Assert.Equal(normalHit * 1.8f, hardHit, 2);
    }

    [Fact]
    public void InANewGamePlusTheMapsEnemiesAreTwentyNineLevelsHigher()
    {
        GameRun.Boot();
        int level = Game.Instance.defaultMonsterLevel;
        // The save of a finished game, which a new game plus goes on from.
        typeof(GameStats).GetField("m_finishedGameCount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 1);
        Enter();

        AIController enemy = MapEnemy();
        Assert.Equal(level + 29, enemy.level);
        Assert.Equal(enemy.maximumLife, enemy.life);
    }
}
