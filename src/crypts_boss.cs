public class crypts_boss
{
    #region Methods

    #region Public Methods

    // Move the player into the boss area.
    public void Start()
    {
        // The script also runs outside this specific area. To prevent the player from teleporting,
        // this check is needed.
        if(Script.getHelper("boss_helper"))
        {
            // The player is teleported only when boss_helper exists in the current scene.
            Script.actor.actorTeleport(Game.player, "boss_helper");
        }
    }
    #endregion

    #endregion
}
