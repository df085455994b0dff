/*
 * Barrel that stays frozen in place until it is placed and then knocked over. OnEnable and Start
 * keep physics off (kinematic, no gravity), and Start shows the barrel only when
 * ch1_bg_barrelcheck is 2, which ch1_bg_barrelplace sets. A hit in that state turns physics on,
 * pushes the barrel sideways and sets dispute_side1_106 to 5. It also schedules a bark after one
 * second and the barrel's removal after five.
 */
using UnityEngine;

/*!
 * \brief Use Dione's barrel throw
 *
 */
public class ch1_bg_barrel : ObjectScript
{
    private Rigidbody m_body = null;
    private bool m_destroyed = false;

    public ch1_bg_barrel() { }

    public override void Awake()
    {
        base.Awake();
        m_body = GetComponent<Rigidbody>();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        if (!m_body)
            m_body = GetComponent<Rigidbody>();
        EnablePhysics(false);
    }
    
    public override void Start()
    {
        base.Start();
        
        m_object.minimumLifePercent = 100.0f;
 
        EnablePhysics(false);
        
        if(Script.quest.getQuestHelperState("ch1_bg_barrelcheck") == 2)
        {
            ScriptShadows.show_object("ch1_bg_barrel");
            ScriptShadows.enable_interaction("ch1_bg_barrel");
        }
        else
        {
            ScriptShadows.hide_object("ch1_bg_barrel");
            ScriptShadows.disable_interaction("ch1_bg_barrel");
        }
    }

    public override void OnHit(float damage)
    {
        // barrelcheck moves to 3 inside this block, so only the first hit after placing throws the
        // barrel.
        if (Script.quest.getQuestHelperState("ch1_bg_barrelcheck") == 2)
        {
            Script.quest.setQuestState("dispute_side1_106" , 5);
            EnablePhysics(true);

            ScriptShadows.disable_interaction("ch1_bg_barrel");
            Script.quest.setQuestHelperState("ch1_barreldown" , 2);
            Script.quest.setQuestHelperState("ch1_bg_barrelcheck" , 3);
            // With ForceMode.Force this single call acts for one physics step, so the push depends
            // on the body's mass and the fixed timestep.
            gameObject.GetComponent<Rigidbody>().AddForce(Vector3.right * 250, ForceMode.Force);
            Script.actor.setNavMeshObstacleEnabled("bg_barrel_obstacle", false);

            Script.CallWithDelay(1f, Bark);
            Script.CallWithDelay(5f, DestroyBarrel);
        }

        // Greed rises on every hit, whether or not the barrel was thrown.
        Script.karma.increaseGreed();
    }

    public static void DestroyBarrel()
    {
        // s is used without a null check, so the object must still be found as ch1_bg_barrel when
        // the five-second call fires.
        ObjectController s = Script.obj.getObject("ch1_bg_barrel");
        s.Kill(null);
    }

    public void OnCollisionEnter(Collision col)
    {
    }

    public static void Bark()
    {
        if(ScriptShadows.is_enabled_player("Kalig"))
		{
            ScriptShadows.add_player_popup("#9170", 3.0f, VoiceoverManager.Priority.High);
		}
		if(ScriptShadows.is_enabled_player("eria"))
		{
		    ScriptShadows.add_player_popup("#9171", 3.0f, VoiceoverManager.Priority.High);
		}
		if(ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_player_popup("#9172", 3.0f, VoiceoverManager.Priority.High);
		}
    }

    void EnablePhysics(bool enabled)
    {
        // Without a Rigidbody it logs an error and leaves the barrel as it is, so the barrel
        // cannot fall.
        if (!m_body)
        {
            Debug.LogError("Dione's barrel cant be thrown down because there is no rigidbody attached to gameobject");
            return;
        }

        if (enabled)
        {
            m_body.isKinematic = false;
            m_body.useGravity = true;
        }
        else
        {
            m_body.isKinematic = true;
            m_body.useGravity = false;
        }
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
    }
}
