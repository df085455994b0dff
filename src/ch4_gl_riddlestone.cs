/*
 * Drives the riddlestone: interaction starts "dialogue_glade_riddle", and during the archon fight
 * it teleports the four archons between summon boxes. StartBossfight arms a 12 s timer that Update
 * counts down by frame time. Each expiry launches ShuffleArchons and rearms the timer, until
 * StopBossFight clears _active, which RootsOpen on the medlar enemy does. ShuffleArchons makes
 * each living archon inert, fades it out, picks new box numbers in the range 1 to 5 and relocates
 * it while disabled. It then fades it in and restores its combat after 1 s.
 */
using System;
using System.Collections;
using UnityEngine;

public class ch4_gl_riddlestone : ObjectScript
{
    public override void Awake()
    {
        base.Awake();
        // _active is NonSerialized and forced false here, so the teleport cycle stays off until
        // StartBossfight is called.
        this._active = false;
    }

    private void Update()
    {
        // While _active is false the timer is frozen. StartBossfight resets it to 12 before the
        // next countdown.
        if (this._active && this._teleportTimer > 0f)
        {
            this._teleportTimer -= Time.deltaTime;
            if (this._teleportTimer <= 0f)
            {
                // One shuffle takes about 2.6 s (0.5 + 0.6 + 0.5 + 1), well inside the 12 s rearm,
                // so shuffles do not overlap.
                Game.DoCoroutine(this.ShuffleArchons());
                this._teleportTimer = 12f;
            }
        }
    }

    public override void OnInteract()
    {
        ScriptShadows.start_dialogue("dialogue_glade_riddle", true);
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public void StartBossfight()
    {
        this._active = true;
        this._teleportTimer = 12f;
    }

    public void StopBossFight()
    {
        this._active = false;
    }

    public IEnumerator ShuffleArchons()
    {
        // Actors are looked up on every shuffle, and each phase below checks null and isDead, so
        // missing or dead archons are skipped throughout.
        AIController medlar = Script.actor.getActor("medlar_enemy") as AIController;
        AIController shaman = Script.actor.getActor("shaman") as AIController;
        AIController priest = Script.actor.getActor("priest") as AIController;
        AIController berserker = Script.actor.getActor("berserker") as AIController;
        // Phase 1: make the archon unattackable, stop casting and attacks, then mark its current
        // box with teleport fx.
        if (medlar != null && !medlar.isDead)
        {
            medlar.MakeAttackable(false);
            medlar.isCasting = false;
            medlar.canCastSpells = false;
            medlar.canAttack = false;
            // Box helper names are "ch4_gl_riddle_summonbox_0" plus the position number, so
            // position 3 gives "ch4_gl_riddle_summonbox_03".
            Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_0" + this._medlarPos, false);
        }
        if (shaman != null && !shaman.isDead)
        {
            shaman.MakeAttackable(false);
            shaman.isCasting = false;
            shaman.canCastSpells = false;
            shaman.canAttack = false;
            Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_0" + this._shamanPos, false);
        }
        if (priest != null && !priest.isDead)
        {
            priest.MakeAttackable(false);
            priest.isCasting = false;
            priest.canCastSpells = false;
            priest.canAttack = false;
            Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_0" + this._priestPos, false);
        }
        if (berserker != null && !berserker.isDead)
        {
            berserker.MakeAttackable(false);
            berserker.isCasting = false;
            berserker.canCastSpells = false;
            berserker.canAttack = false;
            Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_0" + this._berserkerPos, false);
        }
        yield return new WaitForSeconds(0.5f);
        // Phase 2: fade out over 0.5 s. The 0.6 s wait afterwards lets the fade finish before
        // relocation.
        if (medlar != null && !medlar.isDead)
        {
            medlar.FadeOut(0.5f, null);
        }
        if (shaman != null && !shaman.isDead)
        {
            shaman.FadeOut(0.5f, null);
        }
        if (berserker != null && !berserker.isDead)
        {
            berserker.FadeOut(0.5f, null);
        }
        if (priest != null && !priest.isDead)
        {
            priest.FadeOut(0.5f, null);
        }
        yield return new WaitForSeconds(0.6f);
        // Only the first element of each result is kept. The medlar's array holds its old
        // position, and the berserker's holds the new medlar and old berserker positions. The
        // shaman's holds both new ones plus its old one, and the priest's holds the new medlar,
        // berserker and shaman positions.
        int[] array = Utils.TakeRandomInts(3, 1, 5, new int[]
        {
            this._medlarPos
        });
        this._medlarPos = array[0];
        array = Utils.TakeRandomInts(2, 1, 5, new int[]
        {
            this._medlarPos,
            this._berserkerPos
        });
        this._berserkerPos = array[0];
        array = Utils.TakeRandomInts(1, 1, 5, new int[]
        {
            this._medlarPos,
            this._berserkerPos,
            this._shamanPos
        });
        this._shamanPos = array[0];
        array = Utils.TakeRandomInts(1, 1, 5, new int[]
        {
            this._medlarPos,
            this._berserkerPos,
            this._shamanPos
        });
        this._priestPos = array[0];
        // Phase 3: unpin, disable the actor while it is moved, and show teleport fx at its new
        // box.
        if (medlar != null && !medlar.isDead)
        {
            medlar.PinTo(null, false, AIController.PinType.Position);
            Script.actor.enableActor(false, medlar);
            Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_0" + this._medlarPos, false);
        }
        if (berserker != null && !berserker.isDead)
        {
            berserker.PinTo(null, false, AIController.PinType.Position);
            Script.actor.enableActor(false, berserker);
            Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_0" + this._berserkerPos, false);
        }
        if (shaman != null && !shaman.isDead)
        {
            shaman.PinTo(null, false, AIController.PinType.Position);
            Script.actor.enableActor(false, shaman);
            Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_0" + this._shamanPos, false);
        }
        if (priest != null && !priest.isDead)
        {
            priest.PinTo(null, false, AIController.PinType.Position);
            Script.actor.enableActor(false, priest);
            Script.fx.spawnFX("fx_archon_teleport_spawner", "ch4_gl_riddle_summonbox_0" + this._priestPos, false);
        }
        yield return new WaitForSeconds(0.5f);
        // Phase 4, after 0.5 s: re-enable, pin to the new box helper's transform, and fade in over
        // 1 s.
        if (medlar != null && !medlar.isDead)
        {
            Script.actor.enableActor(true, medlar);
            medlar.PinTo((Script.getHelper("ch4_gl_riddle_summonbox_0" + this._medlarPos)).transform, true, AIController.PinType.Position);
            medlar.FadeIn(1f, null);
        }
        if (berserker != null && !berserker.isDead)
        {
            Script.actor.enableActor(true, berserker);
            berserker.PinTo((Script.getHelper("ch4_gl_riddle_summonbox_0" + this._berserkerPos)).transform, true, AIController.PinType.Position);
            berserker.FadeIn(1f, null);
        }
        if (shaman != null && !shaman.isDead)
        {
            Script.actor.enableActor(true, shaman);
            shaman.PinTo((Script.getHelper("ch4_gl_riddle_summonbox_0" + this._shamanPos)).transform, true, AIController.PinType.Position);
            shaman.FadeIn(1f, null);
        }
        if (priest != null && !priest.isDead)
        {
            Script.actor.enableActor(true, priest);
            priest.PinTo((Script.getHelper("ch4_gl_riddle_summonbox_0" + this._priestPos)).transform, true, AIController.PinType.Position);
            priest.FadeIn(1f, null);
        }
        yield return new WaitForSeconds(1f);
        // Phase 5, after 1 s: restore attackability, casting and attacks, so archons can only be
        // hit between teleports.
        if (medlar != null && !medlar.isDead)
        {
            medlar.MakeAttackable(true);
            medlar.isCasting = true;
            medlar.canCastSpells = true;
            medlar.canAttack = true;
        }
        if (shaman != null && !shaman.isDead)
        {
            shaman.MakeAttackable(true);
            shaman.isCasting = true;
            shaman.canCastSpells = true;
            shaman.canAttack = true;
        }
        if (priest != null && !priest.isDead)
        {
            priest.MakeAttackable(true);
            priest.isCasting = true;
            priest.canCastSpells = true;
            priest.canAttack = true;
        }
        if (berserker != null && !berserker.isDead)
        {
            berserker.MakeAttackable(true);
            berserker.isCasting = true;
            berserker.canCastSpells = true;
            berserker.canAttack = true;
        }
        yield break;
    }

    /// <summary>
    /// Seconds until the next shuffle; NonSerialized, so it is not kept in serialized data and
    /// starts at 0.
    /// </summary>
    [NonSerialized]
    private float _teleportTimer;

    [NonSerialized]
    private bool _active;

    private const float _teleportCooldown = 12f;

    /// <summary>
    /// Current summon box number for each archon, starting at 1 to 4. ShuffleArchons overwrites
    /// these and reads them back to build helper names.
    /// </summary>
    private int _medlarPos = 1;

    private int _berserkerPos = 2;

    private int _shamanPos = 3;

    private int _priestPos = 4;
}
