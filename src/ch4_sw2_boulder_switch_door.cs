// child of ch4_sw2_boulder_switch.cs

public class ch4_sw2_boulder_switch_door : Helper
{
    /// <summary>
    /// Door stage runs from 0 to 2, and only 2 counts as opened. Pushes step 0→1→2 and releases
    /// step 2→1→0, each step playing its clip and the stone sound. Calls at either end change
    /// nothing.
    /// </summary>
    int m_doorState = 0;

    ObjectAnimator m_animator;

    public void Start()
    {
        base.Start(); 
        // SwitchPushed and SwitchRelease use this without a null check, so the object needs an
        // ObjectAnimator before the switch fires.
        m_animator = GetComponent<ObjectAnimator>();
    }

    public bool isOpened()
    {
        return m_doorState == 2;
    }

    public void SwitchPushed()
    {
        switch (m_doorState)
        {
            case 0:
                Script.fx.spawnFX("sfx_stone_tile_up02_spawner", "boulder_switch_door", false );
                m_animator.PlayAnimation("0-1", true);
                m_doorState = 1;
                break;
            case 1:
                Script.fx.spawnFX("sfx_stone_tile_up02_spawner", "boulder_switch_door", false );
                m_animator.PlayAnimation("1-2", true);
                m_doorState = 2;
                break;
            case 2:
                break;
        }
    }

    public void SwitchRelease()
    {
        switch (m_doorState)
        {
            case 0:  
                break;
            case 1:
                Script.fx.spawnFX("sfx_stone_tile_up02_spawner", "boulder_switch_door", false );
                // A release from stage 1 plays clip "3-4" and ends at 0, while a release from
                // stage 2 plays "2-3" and ends at 1.
                m_animator.PlayAnimation("3-4", true);
                m_doorState = 0;
                break;
            case 2:
                Script.fx.spawnFX("sfx_stone_tile_up02_spawner", "boulder_switch_door", false );
                m_animator.PlayAnimation("2-3", true);
                m_doorState = 1;
                break;
        }
    }


    public override bool Serialize(ref SaveList data)
    {
        SerializationStorage storage = new SerializationStorage();

        // Only the stage number is saved. Deserialize sets it back without replaying any
        // animation.
        storage.set("m_doorState", m_doorState);

        return Serialization.Serialize(storage, ref data);
    }

    public override bool Deserialize(ref SaveList data)
    {
        SerializationStorage storage = Serialization.Deserialize<SerializationStorage>(ref data);
        if (storage != null)
        {
            if (storage.contains("m_doorState"))
                m_doorState = storage.get<int>("m_doorState");

            return true;
        }

        return false;
    }
}
