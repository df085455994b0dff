/*
 * Altar object that plays two voiced popups the first time it is used in the dream world. It
 * registers itself with Game at Start as a switchable object, so world switches call
 * SwitchToRealworld and SwitchToDreamworld on it. Entering the dream world hides the sword and
 * four prison barriers. Returning to the real world shows each of them again only if its helper
 * state is 1. The switcher property reports BOTH.
 */
using System.Collections;
using UnityEngine;

public class ch2_sh_altar : ObjectScript, brireto.ISwitchable
{

    /// <summary>
    /// Set only inside the dream-world branch, so real-world interactions do not use up the
    /// one-time popups.
    /// </summary>
    private bool interacted;

    public ch2_sh_altar()
    {

    }

    public override void Start()
    {
        base.Start();
        RegisterSwitchable();
    }

    public override void OnInteract()
    {
        if (ScriptShadows.is_dreamworld() && !interacted)
        {
            interacted = true;
            Script.CallCourutineWithDelay(InteractRunesInDream(0.0f));
            return;
        }
    }

    /// <summary>
    /// The second popup waits for the first popup's returned length plus 1 s. With a returned value
    /// of 3, the second line starts 4 s after the first.
    /// </summary>
    private IEnumerator InteractRunesInDream(float delay)
    {
        yield return new WaitForSeconds(delay);
        float nextDelay = ScriptShadows.add_player_popup("#5822", 2, VoiceoverManager.Priority.High, null, true);
        yield return new WaitForSeconds(nextDelay + 1);
        ScriptShadows.add_player_popup("#5823", 2, VoiceoverManager.Priority.High, null, true);
    }

    public override void OnHit(float damage)
    {
        
    }

    public override void OnDeath()
    {
        
    }






    //Switchable Methods
    public void OnDreamEnter()
    {

    }

    /// <summary>
    /// Objects whose helper state is not 1 stay hidden after leaving the dream world.
    /// </summary>
    public void SwitchToRealworld()
    {
        if (Script.quest.getQuestHelperState("ch2_shrine_sword") == 1)
        {
            ScriptShadows.show_object("sh_sword_main");
        }
        if (Script.quest.getQuestHelperState("ch2_shrine_barier") == 1)
        {
            ScriptShadows.show_object("1004 prison_barrier");
            ScriptShadows.show_object("976 prison_barrier");
            ScriptShadows.show_object("203 prison_barrier");
            ScriptShadows.show_object("1003 prison_barrier");
        }
    }

    public void SwitchToDreamworld()
    {
        ScriptShadows.hide_object("sh_sword_main");
        ScriptShadows.hide_object("1004 prison_barrier");
        ScriptShadows.hide_object("976 prison_barrier");
        ScriptShadows.hide_object("203 prison_barrier");
        ScriptShadows.hide_object("1003 prison_barrier");
    }

    /// <summary>
    /// Registration is skipped when Game.Instance is null, so this object would then receive no
    /// switch calls.
    /// </summary>
    public void RegisterSwitchable()
    {
        if (Game.Instance != null)
            Game.Instance._AddSwitchableObject(this);
    }

    public void RemoveSwitchable()
    {
        if (Game.Instance != null)
            Game.Instance._RemoveSwitchableObject(this);
    }

    public WorldType switcher
    {
        get
        {
            return WorldType.BOTH;
        }
    }
}
