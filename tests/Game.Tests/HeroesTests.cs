using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

// The heroes: the party and switching between its heroes (keys A/S/D/F), walking and fighting
// (clicks, enemies, their registry), skills (keys Q/W/E, cooldowns, the skill tree window T),
// projectiles, the attributes (the stats window), experience and levels, difficulty and new game plus.
public class HeroesTests
{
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
        ClickAt(Game.Instance.isometricCamera.GetComponent<Camera>().WorldToScreenPoint(world), button);
    }

    // The mouse comes over a UI object, for a frame.
    static void Hover(GameObject target)
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
    }

    static void ClickUi(GameObject target)
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    // A click where the screen point is (also UI that reads the mouse's place itself).
    static void ClickAt(Vector3 screen, int button = 0)
    {
        StandInInput.SetMousePosition(screen);
        StandInInput.SetMouseButton(button, true);
        Engine.Step();
        StandInInput.SetMouseButton(button, false);
        Engine.Step();
    }

    // A left-button drag from a UI object over another one, let go there.
    internal static void Drag(GameObject from, GameObject to)
    {
        PointerEventData e = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        ExecuteEvents.Execute<IBeginDragHandler>(from, e, (h, d) => h.OnBeginDrag((PointerEventData)d));
        Engine.Step();
        ExecuteEvents.Execute(to, e, ExecuteEvents.pointerEnterHandler);
        Engine.Step();
        ExecuteEvents.Execute<IEndDragHandler>(from, e, (h, d) => h.OnEndDrag((PointerEventData)d));
        Engine.Step();
    }

    // Evia joins the party in its second slot and takes over (S).
    static PlayerController Evia()
    {
        Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
        Engine.Step();
        Tap(KeyCode.S);
        return Game.Instance.GetUsablePlayer("evia_meta");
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

    // As the starting hero (made from his prefab by the map's start, his tree linked to his skills).
    [Fact]
    public void InTheSkillTreeAPointLearnsASkillAndTheSlotItIsDroppedOnCastsIt()
    {
        GameRun.Boot();
        Enter();
        PlayerController hero = Game.player;
        GameStats.AddExperience(GameStats.GetExperienceFromLevel(1) + 1, true);
        GiftNode gift = Game.Instance.GetGift(GuiGift.characterSlot.Devourer, GuiGift.TreePosition.Active_1);
        GuiSkillTree tree = null;
        GameObject row = null;
        Assert.DoesNotContain("Exception: ", LogOf(() =>
        {
            tree = OpenSkillTree();
            row = Row(tree);
            Hover(row);
            ClickAt(row.transform.Find("increase").position);
            ClickUi(MessageBox.Current().yesButton.gameObject);
        }));
        Assert.Equal(1, gift.skillLevel);
        Assert.Equal(0, hero.skillPoints);
        Assert.EndsWith(">0</color>", tree.skillpointText.text);
        Drag(row, Slot(tree, "Slot3"));
        Tap(KeyCode.T);

        AIController enemy = MapEnemy();
        enemy.TeleportTo(hero.transform.position + new Vector3(2f, 0f, 0f));
        Engine.Step();
        float life = enemy.life;
        Tap(KeyCode.E);
        Engine.Step();
        Assert.False(tree.open);
        Assert.True(enemy.life < life, enemy.life + " " + life);
    }

    // What the skill tree refuses: dragging a node not learned yet onto a slot; a level without
    // as many points as the level's number, or above the hero's level; a level not confirmed.
    [Fact]
    public void ASkillLevelIsLearnedOnlyWithItsPointsTheHerosLevelAndAYes()
    {
        GameRun.Boot();
        Enter();
        PlayerController evia = Evia();
        GiftNode gift = Game.Instance.GetGift(GuiGift.characterSlot.Evia, GuiGift.TreePosition.Active_1);
        GuiSkillTree tree = OpenSkillTree();
        Drag(Row(tree), Slot(tree, "Slot1"));
        Assert.Null(evia.GetSkill(RPGActor.SkillSet.Set1, RPGSkillHelper.SlotPosition.Slot1));

        string noPoints = Answer(() => tree.AssignSkillPoint(gift), b => b.okButton);
        evia.skillPoints += 3; // as a skill shrine gives
        Answer(() => tree.AssignSkillPoint(gift), b => b.noButton);
        Assert.Equal(0, gift.skillLevel);
        Answer(() => tree.AssignSkillPoint(gift), b => b.yesButton);
        string belowLevel = Answer(() => tree.AssignSkillPoint(gift), b => b.okButton);

        Assert.Equal(1, gift.skillLevel);
        Assert.Equal(2, evia.skillPoints);
        // The texts' ids (the language files are not there): "not enough points", "needs level {0}".
        Assert.Contains("200039", noPoints);
        Assert.Contains("200823", belowLevel);
    }

    [Fact]
    public void AHeroJoiningThePartyGetsItsTreesSkillsAndALevelLearnedReplacesTheLastInItsSlot()
    {
        GameRun.Boot();
        Enter();
        PlayerController evia = Evia();
        GiftNode gift = Game.Instance.GetGift(GuiGift.characterSlot.Evia, GuiGift.TreePosition.Active_1);
        Assert.Equal(evia.availableSkills, gift.skills);
        GameStats.AddExperience(GameStats.GetExperienceFromLevel(2) + 1, true);
        evia.skillPoints += 1; // 3 points in all: a level costs its number
        GuiSkillTree tree = OpenSkillTree();

        Answer(() => tree.AssignSkillPoint(gift), b => b.yesButton);
        Drag(Row(tree), Slot(tree, "Slot1"));
        Answer(() => tree.AssignSkillPoint(gift), b => b.yesButton);

        Assert.Equal(2, gift.skillLevel);
        Assert.Same(gift.skills[1], evia.GetSkill(RPGActor.SkillSet.Set1, RPGSkillHelper.SlotPosition.Slot1));
        Assert.DoesNotContain(evia.skills.list, h => h.skill == gift.skills[0]);
    }

    // What the game logs while the action runs.
    static string LogOf(Action action)
    {
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(stdout);
        }
        return log.ToString();
    }

    // The skill tree (T), shown a frame; its rows (the hero's tree nodes) and its slots (Q/W/E).
    static GuiSkillTree OpenSkillTree()
    {
        Tap(KeyCode.T);
        Engine.Step();
        return GuiMain.Instance.skillTree;
    }

    static GameObject Row(GuiSkillTree tree)
    {
        return tree.GetComponentInChildren<Gui.Windows.SkillElement>().gameObject;
    }

    static GameObject Slot(GuiSkillTree tree, string name)
    {
        return tree.transform.Find("slots/" + name).gameObject;
    }

    // The message box that the action shows: its text, once the button chosen is clicked.
    static string Answer(Action action, Func<MessageBox, UnityEngine.UI.Button> button)
    {
        action();
        MessageBox box = MessageBox.Current();
        Assert.NotNull(box);
        string text = box.message.text;
        ClickUi(button(box).gameObject);
        Assert.False(MessageBox.visible);
        return text;
    }

    // ---- projectiles ----

    [Fact]
    public void PressingWLaunchesABoltThatFliesToTheClickedEnemyAndHitsIt()
    {
        GameRun.Boot();
        Enter();
        Game.player.AddSkill(Bolt(), RPGSkillHelper.SlotPosition.Slot2);
        AIController enemy = MapEnemy();
        enemy.TeleportTo(new Vector3(0f, 0f, 8f));
        Engine.Step();
        Click(0, enemy.transform.position + Vector3.up);
        float life = enemy.life;

        Tap(KeyCode.W);
        RunSeconds(0.3f);
        Projectile bolt = UnityEngine.Object.FindObjectOfType<FollowingProjectile>();
        Assert.InRange(bolt.transform.position.z, 1f, 6f);
        Assert.Equal(life, enemy.life);
        RunSeconds(0.7f);

        Assert.False(bolt.gameObject.activeSelf);
        Assert.True(enemy.life < life - 10f, enemy.life + " " + life);
    }

    [Fact]
    public void ABoltStopsAtTheFirstEnemyInItsWay()
    {
        GameRun.Boot();
        Enter();
        Game.player.AddSkill(Bolt(), RPGSkillHelper.SlotPosition.Slot2);
        AIController far = MapEnemy();
        far.TeleportTo(new Vector3(0f, 0f, 10f));
        AIController near = UnityEngine.Object.Instantiate(far.gameObject, new Vector3(0.3f, 0f, 5f), Quaternion.identity).GetComponent<AIController>();
        Engine.Step();
        Click(0, far.transform.position + Vector3.up);
        Assert.Same(far, Game.player.target);
        float nearLife = near.life, farLife = far.life;

        Tap(KeyCode.W);
        RunSeconds(1.5f);

        Assert.True(near.life < nearLife - 10f, near.life + " " + nearLife);
        Assert.Equal(farLife, far.life);
    }

    // A skill of the test's own (the game's skill prefabs are not there): a bolt whose projectile
    // follows its target and deals damage where it hits.
    static BoltLiteRPGSkill Bolt()
    {
        GameObject templates = new GameObject("bolt_templates");
        templates.SetActive(false);
        RPGEffect damage = new GameObject("bolt_damage").AddComponent<RPGEffect>();
        damage.transform.SetParent(templates.transform);
        damage.attributes.Add(new RPGEffectAttribute { type = RPGEffectAttribute.RPGAttributeType.DealDamage, value = 40f });
        FollowingProjectile projectile = new GameObject("bolt_projectile").AddComponent<FollowingProjectile>();
        projectile.transform.SetParent(templates.transform);
        projectile.speed = 10f;
        projectile.hitRadius = 0.5f;
        BoltLiteRPGSkill bolt = new GameObject("bolt").AddComponent<BoltLiteRPGSkill>();
        bolt.transform.SetParent(templates.transform);
        bolt.effect = damage;
        bolt.projectile = projectile;
        bolt.throwOrigin = BoltLiteRPGSkill.ThrowSource.Caster;
        bolt.manaCost = 10f;
        bolt.cooldown = 2f;
        return bolt;
    }

    // ---- attributes ----

    [Fact]
    public void InTheStatsWindowThePlusRaisesEnduranceAndLifeAndApplyKeepsIt()
    {
        GameRun.Boot();
        Enter();
        PlayerController hero = Game.player;
        GameStats.AddExperience(GameStats.GetExperienceFromLevel(1) + 1, true);
        float life = hero.maximumLife;
        int points = hero.attributePoints;
        GuiStatsWindow stats = OpenStats();

        GameObject endurance = AttributeRow(stats, PlayerAttribute.Type.Endurance).gameObject;
        Hover(endurance);
        ClickAt(endurance.GetComponent<GuiAttributeElement>().defaultStyle.increaseImage.transform.position);
        Assert.Equal(1, hero.rpgEndurance.points);
        Assert.Equal(points - 1, hero.attributePoints);
        Assert.True(hero.maximumLife > life, hero.maximumLife + " " + life);
        GameObject apply = AttributeRow(stats, PlayerAttribute.Type.ApplyButton).gameObject;
        Hover(apply);
        ClickUi(apply);
        Tap(KeyCode.RightArrow);

        Assert.False(MessageBox.visible);
        Assert.True(GuiMain.Instance.journalEnabled);
        Assert.Equal(1, hero.rpgEndurance.points);
        Assert.Equal(points - 1, hero.attributePoints);

        // Left from the journal leads back to the stats window, one window a press, and Left again
        // on to the talents (none are listed: their register is empty).
        Tap(KeyCode.LeftArrow);
        Assert.True(GuiMain.Instance.statsEnabled);
        Assert.DoesNotContain("Exception: ", LogOf(() => Tap(KeyCode.LeftArrow)));
        Assert.True(GuiMain.Instance.talentsEnabled);
    }

    [Fact]
    public void LeavingTheStatsWindowWithPointsNotAppliedAsksAndNoTakesThemBack()
    {
        GameRun.Boot();
        Enter();
        PlayerController hero = Game.player;
        GameStats.AddExperience(GameStats.GetExperienceFromLevel(1) + 1, true);
        int points = hero.attributePoints;
        GuiStatsWindow stats = OpenStats();
        GuiAttributeElement strength = AttributeRow(stats, PlayerAttribute.Type.Strength);
        Hover(strength.gameObject);
        ClickAt(strength.defaultStyle.increaseImage.transform.position);
        Assert.Equal(1, hero.rpgStrength.points);

        Tap(KeyCode.RightArrow);
        Assert.Contains("203537", MessageBox.Current().message.text);
        ClickUi(MessageBox.Current().noButton.gameObject);

        Assert.Equal(0, hero.rpgStrength.points);
        Assert.Equal(points, hero.attributePoints);
        Assert.True(stats.open);
    }

    // The stats window, as the journal (J) leads to it (Left), shown a frame.
    static GuiStatsWindow OpenStats()
    {
        Tap(KeyCode.J);
        Tap(KeyCode.LeftArrow);
        Engine.Step();
        return GuiMain.Instance.stats;
    }

    // The row of an attribute, shown a frame before (the mouse's place is checked once a row shows).
    static GuiAttributeElement AttributeRow(GuiStatsWindow stats, PlayerAttribute.Type type)
    {
        Engine.Step();
        foreach (GuiAttributeElement row in stats.GetComponentsInChildren<GuiAttributeElement>())
        {
            if (row.HolderContent is PlayerAttribute attribute && attribute.type == type) return row;
        }
        return null;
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
