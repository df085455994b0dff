using UnityEngine;

/** This script modifies FX's particles on FadeOutBegin
 * and/or FadeOutUpdate.
*/
public sealed class FxParticlesModifier : FxExtension {
    /** Should lifetime of the particles be modified.
     *
     * If true, lifeTime would be enebled.
     *
     * Recomennded: FadeOutBegan
    */
	[Header("Lifetime")]
    public bool affectLifetime = false;

    /** Defines lifetime range of the particles.
     *
     * If affecftLiftetime is true here you can play
     * with particles lifetine. Minimum and maximum values
     * are used to add random range for the new particles.
     *
     * Recommended execution: FadeOutBegan
    */
    [ShowWhen("affectLifetime")]
    public Vector2 lifeTime = new Vector2(1f, 2f);

    /** Should velocity be modified for each particle.
     *
     * Recommended: FadeOutBegan
    */
	[Header("Velocity")]
	public bool affectVelocity = false;

    /** Vector from with new velocity vector will be created.
     *
     * Recommended: FadeOutBegan
    */
    [ShowWhen("affectVelocity")]
    public Vector3 velocityFrom = Vector3.zero;
    /** Vector to with new velocity vector will be created.
     * if affectVelocity is enabled and velocityAdditive is disabled, 
     * all particles will be overriden with random velocity
     *
     * Recommended: FadeOutBegan
    */
    [ShowWhen("affectVelocity")]
    public Vector3 velocityTo = Vector3.zero;
    /** Should velocity be added to the old particles velocity, or override it
     *
     * Recommended: FadeOutBegan
    */
    [ShowWhen("affectVelocity")]
    public bool velocityAdditive = true;

    /** Should angular velocity be modyfied for each particle
     *
     * Recommended: FadeOutBegan
    */
	[Header("Angular Velocity")]
	public bool affectAngularVelocity = false;

    /** Vector from with new angular velocity will be created.
     *
     * Recommended: FadeOutBegan
    */
	[ShowWhen("affectAngularVelocity")]
	public Vector3 angularVelocityFrom = Vector3.zero;

    /** Vector to with new angularvelocity vector will be created.
     * if affectAngularVelocity is enabled and angularVelocityAdditive is disabled, 
     * all particles will be overriden with random velocity
     *
     * Recommended: FadeOutBegan
    */
	[ShowWhen("affectAngularVelocity")]
	public Vector3 angularVelocityTo = Vector3.zero;

    /** Should angular velocity should be added to the old particles angular velocity, or override it
     *
     * Recommended: FadeOutBegan
    */
	[ShowWhen("affectAngularVelocity")]
	public bool angularVelocityAdditive = true;


    /** Should gravity scale be modified for each particle.
     * 
     * Recommended: FadeOutUpdate
    */
	[Header("Gravity")]
	public bool affectGravity = false;

    /** Velocity, scaled by the accumulated time, that will be set on every particle on every frame of the fadeOutBegan/Update.
     * 
     * Recommneded: FadeOUtUpdate
    */
	[ShowWhen("affectGravity")]
	public Vector3 gravityVelocity = Vector3.zero;

	[Tooltip("By default, all childs are affected. When this array is not empty, only these Particle systems will be affected.")]
    public ParticleSystem [] overrideSystems;

    private float updateTimer = 0f;



	/// <summary>
	/// With no overrideSystems every non-null FX particle system is changed; otherwise only the
	/// listed ones.
	/// </summary>
	protected override void ModifyFx(FX fx) {

        if (overrideSystems == null || overrideSystems.Length == 0) {
            for (int i = 0; i < fx.particleSystems.Count; i++) {
                if (fx.particleSystems[i] != null) {
                    ModifySystem(fx.particleSystems[i].particles);    
                }
            }
        }
        else {
            for (int i = 0; i < overrideSystems.Length; i++) {
                ModifySystem(overrideSystems[i]);
            }
        }

		// Accumulates time across calls for gravity scaling; OnEnable resets it, so reuse of a
		// pooled FX starts again from zero.
		updateTimer += Time.deltaTime;
    }

    private void OnEnable() {
        updateTimer = 0f;
    }

    private void ModifySystem(ParticleSystem ps) {
        if (ps == null)
            return;

        // Buffer sized to maxParticles is allocated on every call, so OnFadeOutUpdate allocates
        // each frame.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[ps.maxParticles];
        var noParticles = ps.GetParticles(particles);
        for (int i = 0; i < noParticles; i++) {
            if (affectLifetime)
                particles[i].startLifetime = Random.Range(lifeTime.x, lifeTime.y);

            // Each axis is drawn independently between From and To; From greater than To still
            // works since Random.Range accepts reversed bounds.
            if (affectAngularVelocity) {
                Vector3 value = new Vector3(Random.Range(angularVelocityFrom.x, angularVelocityTo.x),
                                                       Random.Range(angularVelocityFrom.y, angularVelocityTo.y),
                                                       Random.Range(angularVelocityFrom.z, angularVelocityTo.z));
                if (angularVelocityAdditive)
                    particles[i].angularVelocity3D += value;
                else
                    particles[i].angularVelocity3D = value;
            }

            // Gravity takes precedence: when enabled, the velocity settings are skipped entirely.
            if (affectGravity)
                particles[i].velocity = gravityVelocity * updateTimer;
            else if (affectVelocity) {
                Vector3 value = new Vector3(Random.Range(velocityFrom.x, velocityTo.x),
                                                       Random.Range(velocityFrom.y, velocityTo.y),
                                                       Random.Range(velocityFrom.z, velocityTo.z));

                if (velocityAdditive)
                    particles[i].velocity += value;
                else
                    particles[i].velocity = value;
            }
        }

        // Writes back only the live count read above, so no particles are added.
        ps.SetParticles(particles, noParticles);
    }
}
