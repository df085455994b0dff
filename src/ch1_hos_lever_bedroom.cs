/*
 * Opens the bedroom gate at most once. The first interaction starts a coroutine that moves the
 * camera to the gate and waits 1.8 s. It then spawns the gate effect and plays the open animation
 * on every animator under the gate helper. One second later it removes the doors' nav-mesh
 * obstacle. The opened flag is saved, and on load only the obstacle is set to match it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ch1_hos_lever_bedroom : ObjectScript, brireto.ISerializable {

    private bool m_opened = false;

    public override void OnDeath() { }
    public override void OnHit(float damage) { }

    public override void OnInteract()
    {
        // Later interactions stop here, so the camera and door sequence never replays once the
        // flag is set.
        if (m_opened)
            return;

        m_opened = true;
        Game.DoCoroutine(OpenGateCs());
    }
    
    IEnumerator OpenGateCs()
    {
        Script.camera.cameraTransition("bedroom_gate", 1.5f, 2f, 1.5f, 4f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);

		yield return new WaitForSeconds(1.8f);
		Script.fx.spawnFX("iron_gate_open_fx_spawner", "bedroom_gate");   
		
		OpenBedroomDoors(true);
    }

	 
	void OpenBedroomDoors(bool open)
    {   
        ObjectAnimator[] animators = Script.getHelper("bedroom_gate").GetComponentsInChildren<ObjectAnimator>();

        for (int i = 0; i < animators.Length; i++)
        {
            if (open)
                animators[i].PlayAnimation("open", true);
            else
                animators[i].PlayAnimation("close", true);
        }

        // The obstacle state is the inverse of open: opening disables it and closing enables it,
        // in both cases after a one-second wait.
        Game.DoCoroutine(EnableDoorsObstacle(!open));
    }

    IEnumerator EnableDoorsObstacle(bool enable)
    {
        yield return new WaitForSeconds(1.0f);
        Script.actor.setNavMeshObstacleEnabled("bedroom_doors_obstacle", enable);
    }

    public override bool Serialize(ref SaveList data)
    {
        SerializationStorage mSerializationStorage = new SerializationStorage();
        mSerializationStorage.set<bool>("opened", m_opened);
        return Serialization.Serialize(mSerializationStorage, ref data);
    }

    public override bool Deserialize(ref SaveList data)
    {
        SerializationStorage mSerializationStorage;
        if ((mSerializationStorage = Serialization.Deserialize<SerializationStorage>(ref data)) != null)
        {
            m_opened = mSerializationStorage.get<bool>("opened");
            // Animations are not replayed on load; only the obstacle is set, so an opened gate
            // stays passable.
            Script.actor.setNavMeshObstacleEnabled("bedroom_doors_obstacle", !m_opened);
            return true;
        }
        return false;
    }   
}
