/// <summary>
/// Adds the web_barrier_chest03 obstacle when the object starts; hit, death and interaction do
/// nothing.
/// </summary>
public class web_barrier_chest033 : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void Start()
    {
        base.Start();
        ScriptShadows.create_obstacle("web_barrier_chest03");
    }

    public override void OnHit(float damage)
    { }

    public override void OnDeath()
    { }

    public override void OnInteract()
    { }

    #endregion

    #endregion
}
