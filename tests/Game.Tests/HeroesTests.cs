using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

// The heroes: the party and switching between its heroes (keys A/S/D/F), walking and fighting
// (clicks, the enemy's AI and drops, the enemies' registry, the over-head bars), skills (keys Q/W/E,
// cooldowns, the skill tree window T), projectiles, the attributes (the stats window), experience and
// levels, difficulty and new game plus.
public class HeroesTests
{
    // The mouse comes over a UI object, for a frame.
    static void Hover(GameObject target)
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
    }

    // A left click where the screen point is (UI that reads the mouse's place itself).
    static void ClickAt(Vector3 screen)
    {
        StandInInput.SetMousePosition(screen);
        StandInInput.SetMouseButton(0, true);
        Engine.Step();
        StandInInput.SetMouseButton(0, false);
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
        Play.Tap(KeyCode.S);
        return Game.Instance.GetUsablePlayer("evia_meta");
    }

    static AIController MapEnemy()
    {
        return (AIController)Game.Instance.GetActor("skeleton");
    }

    // The map's enemy put at the point to stand and roam there, as the map's scripts move an actor.
    static AIController EnemyAt(Vector3 position)
    {
        AIController enemy = MapEnemy();
        enemy.TeleportTo(position);
        enemy.Goto(position);
        return enemy;
    }

    // ---- hero selection / party ----

    [Fact]
    public void PressingSSwitchesControlToTheSecondHeroOfTheParty()
    {
        Play.Opening();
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
            Play.Tap(KeyCode.S);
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
        Play.Opening();
        PlayerController main = Game.player;
        Game.Instance.EnablePlayerAtPosition("evia_meta", 1);
        Engine.Step();
        Game.Instance.GetUsablePlayer("evia_meta").Kill(null, null);
        Engine.Step();

        Play.Tap(KeyCode.S);

        Assert.Same(main, Game.player);
        Assert.Equal(0, Game.currentActorId);
    }

    // ---- movement and combat ----

    [Fact]
    public void RightClickingTheGroundWalksTheHeroThere()
    {
        Play.Opening();
        Vector3 target = new Vector3(-3f, 0f, 3f);

        Play.ClickWorld(target, 1);
        Play.RunSeconds(2f);

        Assert.True(Vector3.Distance(target, Game.player.transform.position) < 0.3f, Game.player.transform.position.ToString());
    }

    [Fact]
    public void TheSecondClickTakesTheGroundMarkerOfTheFirstBackFromThePool()
    {
        Play.Opening();
        Play.ClickWorld(new Vector3(-3f, 0f, 3f), 1);
        FX first = FindMarker();
        Play.RunSeconds(3f);
        Assert.False(first.gameObject.activeSelf);

        Play.ClickWorld(new Vector3(3f, 0f, -3f), 1);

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

    // Left clicks on the enemy, one each half second as a player clicks, until it dies (a minute and a
    // half at most).
    static void FightByClicks(AIController enemy)
    {
        for (float t = 0f; t < 90f && !enemy.isDead; t += 0.5f)
        {
            Play.ClickWorld(enemy.transform.position + Vector3.up);
            Play.RunSeconds(0.45f);
        }
    }

    // The swing's hit is its clip's event, so the hero's swings take the skeleton's life; its souls
    // fly to the hero and give the kill's experience; it drops its gold and its loot.
    [Fact]
    public void LeftClicksOnTheSkeletonWalkTheHeroToItAndHisSwingsKillItForItsSoulsAndLoot()
    {
        Play.Opening();
        PlayerController hero = Game.player;
        AIController enemy = EnemyAt(new Vector3(5f, 0f, 0f));
        ulong experience = GameStats.experience;
        uint souls = GameStats.soulCount;

        Play.ClickWorld(enemy.transform.position + Vector3.up);
        Play.RunSeconds(1f);
        Assert.InRange(Vector3.Distance(hero.transform.position, enemy.transform.position), 0f, 1.5f);
        string log = LogOf(() =>
        {
            FightByClicks(enemy);
            Play.RunSeconds(4f);
        });

        Assert.True(enemy.isDead);
        Assert.DoesNotContain("Exception", log);
        // Each soul carries its share of the kill's experience, give or take a tenth.
        uint kill = enemy.GetKillExperience();
        Assert.Equal(enemy.GetDropSoulNum(), GameStats.soulCount - souls);
        Assert.InRange(GameStats.experience - experience, (ulong)(kill * 0.9f) - 2, (ulong)(kill * 1.1f));
        // The gold and the loot lie on the party's real-world side.
        Game.Instance.SwitchToRealworld(false, LorvoZa.ImageEffects.DreamWorldPostFX.TransitionMode.None);
        Engine.Step();
        Assert.Contains(Game.Instance.droppedItems, i => i.name == "silver");
        Assert.Contains(Game.Instance.droppedItems, i => i.name != "silver");
    }

    [Fact]
    public void AnEnemyIsListedWhileAliveAndLeavesTheListWhenSlain()
    {
        Play.Opening();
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

    // A swing's hit shows the enemy's life bar with the damage over it.
    [Fact]
    public void ASwingShowsTheEnemysLifeBarWithTheDamageOverIt()
    {
        Play.Opening();
        AIController enemy = EnemyAt(new Vector3(3f, 0f, 0f));
        float life = enemy.life;

        Play.ClickWorld(enemy.transform.position + Vector3.up);
        Play.StepUntil(() => enemy.life < life, 3f);

        GameObject text = InfobarController.Instance.m_activeText.Last.Value;
        GuiOverHeadBar bar = text.transform.parent.GetComponent<GuiOverHeadBar>();
        Assert.Same(enemy, text.GetComponent<GuiInfoBarText>().assigneActor);
        Assert.Equal(Mathf.CeilToInt(life - enemy.life).ToString(), text.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Same(enemy, bar.lifebar.GetComponent<GuiLife>().actor);
        Assert.True(bar.visibleLife && bar.gameObject.activeSelf);
    }

    // A quest's marker over the skeleton (put there as the quest journal puts a quest state's marker)
    // shows on its over-head bar.
    [Fact]
    public void AQuestMarkerShowsOverTheSkeleton()
    {
        Play.Opening();
        AIController enemy = MapEnemy();

        string log = LogOf(() =>
        {
            MiniMapConroller.Instance.CreateQuestMarker(enemy.transform, null);
            Engine.Step();
        });

        Assert.DoesNotContain("Exception", log);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<GuiOverHeadBar>(), b => b.questMarker.activeInHierarchy);
    }

    // Away from the hero the skeleton roams round where it stands, within its patrol distance.
    [Fact]
    public void TheSkeletonRoamsRoundWhereItStands()
    {
        Play.Opening();
        AIController enemy = MapEnemy();
        Vector3 from = enemy.transform.position;
        float moved = 0f;

        for (int i = 0; i < 20; i++)
        {
            Play.RunSeconds(0.5f);
            moved = Mathf.Max(moved, Vector3.Distance(from, enemy.transform.position));
            Assert.InRange(Vector3.Distance(FirstScene.EnemyPosition, enemy.transform.position), 0f, enemy.patrolDistance);
        }

        Assert.True(moved > 1f, moved.ToString());
        Assert.Null(enemy.target);
    }

    // The hero walks towards the skeleton: once he is within its chase distance it turns on him,
    // comes up and hits him.
    [Fact]
    public void TheSkeletonTurnsOnTheHeroWithinItsChaseDistanceAndHitsHim()
    {
        Play.Opening();
        PlayerController hero = Game.player;
        AIController enemy = MapEnemy();
        float life = hero.life;
        // The skeleton's roaming from here on repeats, whatever the map's loading drew.
        UnityEngine.Random.seed = 0;

        Play.ClickWorld(enemy.transform.position + new Vector3(0f, 0f, -6f), 1);
        Play.StepUntil(() => enemy.target != null, 15f);
        Assert.Same(hero, enemy.target);
        Assert.True(Vector3.Distance(hero.transform.position, enemy.transform.position) < enemy.chaseDistance * 1.1f);
        Play.StepUntil(() => hero.life < life, 10f);
    }

    // ---- skills ----

    [Fact]
    public void PressingQBlastsTheEnemiesWithinItsRadiusOnly()
    {
        Play.Opening();
        PlayerController hero = Game.player;
        AIController near = EnemyAt(new Vector3(2f, 0f, 0f));
        AIController far = UnityEngine.Object.Instantiate(near.gameObject, new Vector3(20f, 0f, 0f), Quaternion.identity).GetComponent<AIController>();
        Engine.Step();
        float mana = hero.mana, nearLife = near.life, farLife = far.life;

        Play.Tap(KeyCode.Q);
        Play.RunSeconds(1f);

        Assert.True(near.life < nearLife - 10f, near.life + " " + nearLife);
        Assert.Equal(farLife, far.life);
        // Its cost, less what a second gives back.
        Assert.InRange(hero.mana, mana - 20f, mana - 19f);
    }

    [Fact]
    public void ASkillIsNotCastAgainBeforeItsCooldownRunsOut()
    {
        Play.Opening();
        AIController enemy = EnemyAt(new Vector3(2f, 0f, 0f));
        Play.Tap(KeyCode.Q);
        Play.RunSeconds(1f);
        float afterFirst = enemy.life;

        Play.Tap(KeyCode.Q);
        Play.RunSeconds(1f);
        float duringCooldown = enemy.life;
        Play.RunSeconds(4f);
        Play.Tap(KeyCode.Q);
        Play.RunSeconds(1f);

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
        Play.Opening();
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
            Play.ClickUi(MessageBox.Current().yesButton.gameObject);
        }));
        Assert.Equal(1, gift.skillLevel);
        Assert.Equal(0, hero.skillPoints);
        Assert.EndsWith(">0</color>", tree.skillpointText.text);
        Drag(row, Slot(tree, "Slot3"));
        Play.Tap(KeyCode.T);

        AIController enemy = EnemyAt(hero.transform.position + new Vector3(2f, 0f, 0f));
        Engine.Step();
        float life = enemy.life;
        Play.Tap(KeyCode.E);
        Play.RunSeconds(1f);
        Assert.False(tree.open);
        Assert.True(enemy.life < life, enemy.life + " " + life);
    }

    // What the skill tree refuses: dragging a node not learned yet onto a slot; a level without
    // as many points as the level's number, or above the hero's level; a level not confirmed.
    [Fact]
    public void ASkillLevelIsLearnedOnlyWithItsPointsTheHerosLevelAndAYes()
    {
        Play.Opening();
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
        Play.Opening();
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

    // Kalig (`add_kalig`, `char` at the console, then back to the game type that spends mana; Esc closes
    // the console, and again the game's menu that the same press opened) learns
    // his nova, aura, cast on target, cast on himself and summon in the tree and casts each with Q, the
    // map's enemy 2 m away under the mouse: the nova's projectiles, the aura, the cast on the enemy and the
    // summoned ally hurt it, the cast on himself raises his damage for its 5 s, and each costs its mana.
    [Fact]
    public void EachOfKaligsSkillsHurtsTheEnemyOrPutsItsEffectOnHimAndCostsMana()
    {
        Play.Opening();
        Game.gameType = Game.GAME_TYPE.RECORD;
        Enter("add_kalig");
        Enter("level 14");
        Enter("char " + Array.IndexOf(Game.usableActors, "kalig_meta"));
        Enter("setGameType 0");
        Play.Tap(KeyCode.Escape);
        Play.Tap(KeyCode.Escape);
        PlayerController kalig = Game.player;
        AIController enemy = MapEnemy();
        foreach (string name in new[] { "kalig_nova", "kalig_aura", "kalig_cast_on_target", "kalig_cast_on_self", "kalig_summon" })
        {
            GiftNode gift = Game.Instance.gifts.GetValues(GuiGift.characterSlot.Kalig, true).First(g => g.skills[0].name == name);
            GuiSkillTree tree = OpenSkillTree();
            Answer(() => tree.AssignSkillPoint(gift), b => b.yesButton);
            Drag(Array.Find(tree.GetComponentsInChildren<Gui.Windows.SkillElement>(), r => r.HolderContent == (object)gift).gameObject, Slot(tree, "Slot1"));
            Play.Tap(KeyCode.T);
            EnemyAt(kalig.transform.position + new Vector3(2f, 0f, 0f));
            Engine.Step();
            float life = enemy.life, mana = kalig.mana;
            float damage = kalig.GetDamage(true);
            StandInInput.SetMousePosition(Game.Instance.isometricCamera.GetComponent<Camera>().WorldToScreenPoint(enemy.transform.position));

            Play.Tap(KeyCode.Q);
            Play.RunSeconds(1f);
            Assert.True(kalig.mana < mana - 8f, name + ": " + mana + " " + kalig.mana);
            Play.RunSeconds(1f);

            Assert.True(name == "kalig_cast_on_self" ? kalig.GetDamage(true) > damage * 1.4f : enemy.life < life - 10f, name + ": " + life + " " + enemy.life + " " + damage + " " + kalig.GetDamage(true));
            if (name == "kalig_cast_on_self")
            {
                Play.RunSeconds(4f);
                Assert.Equal(damage, kalig.GetDamage(true));
            }
        }
    }

    // A line typed into the console (opened with the ` key unless open) and sent with Enter.
    static void Enter(string line)
    {
        if (!GuiConsole.visible) Play.Tap(KeyCode.BackQuote);
        StandInInput.TypeText(line);
        Engine.Step();
        Play.Tap(KeyCode.Return);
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
        Play.Tap(KeyCode.T);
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
        Play.ClickUi(button(box).gameObject);
        Assert.False(MessageBox.visible);
        return text;
    }

    // ---- projectiles ----

    [Fact]
    public void PressingWLaunchesABoltThatFliesToTheClickedEnemyAndHitsIt()
    {
        Play.Opening();
        Game.player.AddSkill(Bolt(), RPGSkillHelper.SlotPosition.Slot2);
        AIController enemy = EnemyAt(new Vector3(0f, 0f, 8f));
        Engine.Step();
        Play.ClickWorld(enemy.transform.position + Vector3.up);

        Play.Tap(KeyCode.W);
        Play.StepUntil(() => UnityEngine.Object.FindObjectOfType<FollowingProjectile>() != null, 2f);
        Projectile bolt = UnityEngine.Object.FindObjectOfType<FollowingProjectile>();
        float life = enemy.life;
        Assert.InRange(bolt.transform.position.z, Game.player.transform.position.z, enemy.transform.position.z);
        Play.StepUntil(() => !bolt.gameObject.activeSelf, 2f);

        Assert.True(enemy.life < life - 10f, enemy.life + " " + life);
    }

    [Fact]
    public void ABoltStopsAtTheFirstEnemyInItsWay()
    {
        Play.Opening();
        Game.player.AddSkill(Bolt(), RPGSkillHelper.SlotPosition.Slot2);
        AIController far = EnemyAt(new Vector3(0f, 0f, 10f));
        AIController near = UnityEngine.Object.Instantiate(far.gameObject, new Vector3(0.3f, 0f, 5f), Quaternion.identity).GetComponent<AIController>();
        // The skeletons' moves from here on repeat, whatever the map's loading drew.
        UnityEngine.Random.seed = 0;
        Engine.Step();
        Play.ClickWorld(far.transform.position + Vector3.up);
        Assert.Same(far, Game.player.target);
        float nearLife = near.life, farLife = far.life;

        Play.Tap(KeyCode.W);
        Play.RunSeconds(2f);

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
        Play.Opening();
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
        Play.ClickUi(apply);
        Play.Tap(KeyCode.RightArrow);

        Assert.False(MessageBox.visible);
        Assert.True(GuiMain.Instance.journalEnabled);
        Assert.Equal(1, hero.rpgEndurance.points);
        Assert.Equal(points - 1, hero.attributePoints);

        // Left from the journal leads back to the stats window, one window a press, and Left again
        // on to the talents (none are listed: their register is empty).
        Play.Tap(KeyCode.LeftArrow);
        Assert.True(GuiMain.Instance.statsEnabled);
        Assert.DoesNotContain("Exception: ", LogOf(() => Play.Tap(KeyCode.LeftArrow)));
        Assert.True(GuiMain.Instance.talentsEnabled);
    }

    [Fact]
    public void LeavingTheStatsWindowWithPointsNotAppliedAsksAndNoTakesThemBack()
    {
        Play.Opening();
        PlayerController hero = Game.player;
        GameStats.AddExperience(GameStats.GetExperienceFromLevel(1) + 1, true);
        int points = hero.attributePoints;
        GuiStatsWindow stats = OpenStats();
        GuiAttributeElement strength = AttributeRow(stats, PlayerAttribute.Type.Strength);
        Hover(strength.gameObject);
        ClickAt(strength.defaultStyle.increaseImage.transform.position);
        Assert.Equal(1, hero.rpgStrength.points);

        Play.Tap(KeyCode.RightArrow);
        Assert.Contains("203537", MessageBox.Current().message.text);
        Play.ClickUi(MessageBox.Current().noButton.gameObject);

        Assert.Equal(0, hero.rpgStrength.points);
        Assert.Equal(points, hero.attributePoints);
        Assert.True(stats.open);
    }

    // The stats window, as the journal (J) leads to it (Left), shown a frame.
    static GuiStatsWindow OpenStats()
    {
        Play.Tap(KeyCode.J);
        Play.Tap(KeyCode.LeftArrow);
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
    public void ExperiencePastTheNextLevelRaisesTheWholePartyAndGivesSkillPoints()
    {
        Play.Opening();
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
        Play.Opening();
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
}
