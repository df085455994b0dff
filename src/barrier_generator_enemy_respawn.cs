/// <summary>
/// When this actor dies, it asks its linked generator to spawn a replacement, but only while that
/// generator's barrier is still on.
/// </summary>
public class barrier_generator_enemy_respawn : ActorScript {
    public barrier_generator generator;

    public override void OnDeath() {
        if (generator && generator.barrierOn) {
            generator.SpawnEntityInstantly(this);
        }
    }

    public override void OnHit(float damage) {

    }

    public override void OnInteract() {

    }
}
