/*
 * Turns mouse input into player commands: clicks and holds become navmesh walks, interactions with
 * clicked actors, attacks and queued skill casts, with the two buttons swappable. Update, after
 * the base version, advances along the current path corner by corner, fires a pending cast,
 * chooses the cursor, and interacts with m_clickActor once the player is in reach. The overrides
 * _UpdateMovement, _UpdateCastingActions and _UpdateAttack read the button properties and start
 * walks through MovePlayerTo, which fills the inherited path and sets pathCurrentCorner to 1 so
 * Update begins following it. RaycastHit and NavMeshRaycastHit leave their point in m_hitPoint,
 * which callers read right after a true return. A move or interaction chosen on a button release
 * is kept in _scheduledAction until the next _UpdateMovement carries it out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.AI;

public sealed class MousePlayerInput : PlayerInput
{
    /// <summary>
    /// A corner counts as reached within 0.1 units. The same value is the horizontal gap below
    /// which consecutive corners are skipped, and the fade-out time DisplayPointClick passes for an
    /// old click marker.
    /// </summary>
    private const float PathStopDistance = 0.1f;

    /// <summary>
    /// Written into m_forceMoveTime when the move button is released. MovePlayerTo,
    /// InteractWithTarget and a fired cast reset that timer to zero.
    /// </summary>
    private const float KeepMovementDuration = 0.3f;

    public ControlScheme        currentControlScheme;
    /// <summary>
    /// False maps the action button (index 0) to the left mouse button and the move button (index
    /// 1) to VInput.RightMouseButton; true exchanges them. The constructor copies the profile
    /// setting only when save data is loaded.
    /// </summary>
    public bool                 swapMouseButtons = false;

    public enum ControlScheme
    {
        Scheme1,

        Scheme2,
    }

    /// <summary>
    /// Shared result of RaycastHit and NavMeshRaycastHit; callers read it right after a true
    /// return. Both reset it to zero on a miss, so a stale point is not reused after a failed pick.
    /// </summary>
    private Vector3 m_hitPoint;
    private bool m_foundHitPoint = false;

    /// <summary>
    /// Actor whose interaction is running. InteractWithTarget sets it; CancelInteract, or Update
    /// right after a non-hold interaction, ends it through OnInteractEnd. While it is non-null, a
    /// move-button release in _UpdateCastingActions only sets timers and returns.
    /// </summary>
    private Actor   m_interactTarget = null;

    /// <summary>
    /// The actor that was found as the target when the user clicked to move. This is recognized as the target of a click, although this is only true for a few frames.
    /// </summary>
    private Actor   m_clickActor = null;

    /// <summary>
    /// Fixed buffer for Physics.RaycastNonAlloc in GetRaycastActor, so at most 32 hits per pick are
    /// examined.
    /// </summary>
    private RaycastHit[] m_Rayhit = new RaycastHit[32];

    /// <summary>
    /// Player position at the moment InteractWithTarget starts an interaction.
    /// </summary>
    private Vector3 m_interactPosition = Vector3.zero;

    /// <summary>
    /// 0.5 units: MovePlayerTo treats a target closer than this as already reached, and
    /// ContinualMove steers only when the cursor point is farther than this.
    /// </summary>
    private const float InteractThreshold = 0.5f;

    /// <summary>
    /// When true, the mouse-over-GUI test in the button readers and raycasts is skipped and
    /// Update's stuck check is turned off; ContinualMove sets it.
    /// </summary>
    public bool isContinualMove = false;

    /// <summary>
    /// The click marker currently on screen. It is faded out when a new one spawns, or when
    /// DisplayPointClick runs while canShowPointClick is cleared.
    /// </summary>
    FX pointClickInstanceMove;
    /// <summary>
    /// Allows one marker spawn per click: DisplayPointClick clears it after spawning and button
    /// releases set it again, so further calls during a hold fade the marker instead of spawning
    /// more.
    /// </summary>
    private bool canShowPointClick = true;

    /// <summary>
    /// Player position at the end of the previous Update; the corner-crossing test compares it with
    /// the current position.
    /// </summary>
    private Vector3 m_prevPlayerPosition;
    /// <summary>
    /// Pending skill cast. While m_wantCast is set, Update fires m_aktSkill at m_aktTarget as soon
    /// as the move button is held, and releasing the action button drops the cast through
    /// DisableCast; _UpdateAttack skips all attack handling meanwhile.
    /// </summary>
    private bool m_wantCast;
    private bool m_wasCast;
    private ActiveRPGSkill m_aktSkill;
    private GameObject m_aktTarget;

    private Actor   m_skillActor;

    private bool m_canDisplaySideMessage = true;
    /// <summary>
    /// When true, a move-button release neither starts a walk nor schedules an interaction.
    /// </summary>
    private bool prohobitMovement = false;

    /// <summary>
    /// Move or interaction decided on a release or during an attack sequence. The next
    /// _UpdateMovement that finds the move button not held carries it out and clears it, while a
    /// held move button discards it.
    /// </summary>
    private MouseAction _scheduledAction;

    /// <summary>
    /// Cleared after an action click on an interactable target, so the same hold does not fall
    /// through into the hold branch of _UpdateAttack. Update sets it again once the action button
    /// is neither pressed nor just pressed.
    /// </summary>
    public bool canMouseHold = true;

    /// <summary>
    /// Request stored in _scheduledAction: either a ground destination, or an actor together with
    /// the point to walk to before interacting with it.
    /// </summary>
    private class MouseAction
    {
        public MouseAction(Vector3 destination)
        {
            targetPosition = destination;
            waitForMouseReset = true;
        }

        public MouseAction(Actor target, Vector3 targetHitPos)
        {
            interactTarget = target;
            targetPosition = targetHitPos;
            waitForMouseReset = true;
        }

        /// <summary>
        /// Static, so every MouseAction and every MousePlayerInput shares it. Each constructor sets
        /// it to true, and _UpdateCastingActions then ignores input until a move-button release
        /// clears it; as a result, the release that follows a scheduled action only clears this
        /// flag.
        /// </summary>
        public static bool waitForMouseReset = true;
        public bool isAllowed;
        public Vector3 targetPosition;
        public Actor interactTarget;
    }


    /// <summary>
    /// Seeds m_prevPlayerPosition so the first corner-crossing test has a baseline. Without loaded
    /// save data, swapMouseButtons keeps its default of false.
    /// </summary>
    public MousePlayerInput(PlayerController player) : base(player)
    {
        m_prevPlayerPosition = player.transform.position;

        if (VikingSerialization.IsSaveDataLoaded())
        {
            swapMouseButtons = VikingSerialization.currentProfile.settings.swapMouseButtonsEnabled;
        }
    }

    /// <summary>
    /// Casts right away instead of waiting for a click: movement stops, the cast is queued on the
    /// player with the given target, and the result is always true.
    /// </summary>
    public override bool PreCast(ActiveRPGSkill skill, GameObject target)
    {
        StopMovement();
        m_player.EnqueueCast(target, skill, null);
        return true;
    }


    /// <summary>
    /// Does nothing beyond the base update while the game is paused. Otherwise the steps run in a
    /// fixed order: clear targets on an empty click, follow the path, record the position for the
    /// next crossing test, handle a pending cast, choose the cursor, and finally interact with
    /// m_clickActor when it is in reach.
    /// </summary>
    public override void Update()
    {
        base.Update();

        if (Game.Instance.paused)
        {
            return;
        }

        // canMouseHold is restored only once the action button is fully up, so a hold that began
        // on an interactable target stays out of the hold-attack branch.
        if (!ActionButtonDown && !ActionButtonPress)
        {
            canMouseHold = true;
        }

        // A fresh click of either button on empty space drops all remembered targets, including
        // the player's attackActor. During casts and attacks _ClickActor may return the current
        // target instead, which keeps it.
        if (MoveButtonDown || ActionButtonDown)
        {
            if (_ClickActor() == null)
            {
                m_clickActor = null;
                m_interactTarget = null;
                m_aktTarget = null;
                m_player.attackActor = null;
            }
        }

        // Path following runs only after MovePlayerTo has set pathCurrentCorner to 1 or more, and
        // only while that index is a valid corner. Corner 0 is the start position, which is why
        // pathCurrentCorner - 1 can be read below.
        if (path != null
            && path.corners != null
            && pathCurrentCorner > 0
            && path.corners.Length != 0
            && path.corners.Length > pathCurrentCorner)
        {
            Vector3 corner = path.corners[pathCurrentCorner];
            bool stepToNextPoint = false;

            // A corner counts as reached when the player crosses the plane through it that is
            // perpendicular to the incoming segment. Example: previous corner (0,0,0) and corner
            // (10,0,0) give testDirection (-1,0,0). At x 9.9 the dot product is 0.1 (front), at x
            // 10.2 it is -0.2 (behind); the sides differ, so the walker steps on even after
            // overshooting by more than PathStopDistance.
            if (path.corners.Length > 1)
            {
                //Vektor, der die Normale zwischen zwei Ecken anzeigt
                Vector3 testDirection = (path.corners[pathCurrentCorner - 1] - corner);
                testDirection.Normalize();

                //Pruefe, ob der Spieler vorher und nachher auf unterschiedlichen Hemisphaeren liegt.
                //Wenn ja, ist die aktuelle Position mindestens 90 Grad von der Korrekturrichtung weggedreht.
                bool prevOnFront = Vector3.Dot(testDirection, m_prevPlayerPosition - corner) > 0;
                bool currOnFront = Vector3.Dot(testDirection, m_player.transform.position - corner) > 0;

                stepToNextPoint = (prevOnFront == currOnFront) == false;

                // Without a crossing, being within PathStopDistance of the corner also advances.
                if (!stepToNextPoint)
                {
                    float currentDist = Vector3.Distance(m_player.transform.position, corner);

                    stepToNextPoint = currentDist <= PathStopDistance;
                }
            }
            else
            {
                float lastDist = Vector3.Distance(m_player.transform.position, corner);

                stepToNextPoint = lastDist <= PathStopDistance;
            }

            //Falls die Differenz zwischen den einzelnen Punkten sehr klein sind, werden diese direkt geskipt, anstatt pseudo-endlos weiterzulaufen
            Vector3 previousCorner = path.corners[pathCurrentCorner - 1];
            previousCorner.y = corner.y; //Clamp the old corner onto the new corner position so we skip the whole Y-Axis.
            // Example: previous corner (5,0,5) and corner (5,2,5.05) flatten to a gap of 0.05,
            // below 0.1, so the corner is skipped even though the player never stood on it.
            float diffWithAxis = (previousCorner - corner).magnitude;

            if (diffWithAxis < PathStopDistance)
                stepToNextPoint = true;

            if (stepToNextPoint)
            {
                // Moving past the last corner ends the walk through StopMovement.
                pathCurrentCorner++;
                if (pathCurrentCorner >= path.corners.Length)
                {
                    StopMovement();
                }
            }
            else if (pathCurrentCorner != 0)
            {   // pathCurrentCorner != 0

                if (pathCurrentCorner != pathPrevCorner)
                {
                    pathPrevCorner = pathCurrentCorner;
                }

                // Otherwise keep steering toward the current corner, at half input strength while
                // SlowButton is held.
                if (SlowButton)
                {
                    SetControlDirection2D(path.corners[pathCurrentCorner], 0.5f);
                }
                else
                {
                    SetControlDirection2D(path.corners[pathCurrentCorner], 1);
                }
            }

            // Some extra checks to prevent getting stuck in certain place

            if (!isContinualMove && m_player.agent.isActiveAndEnabled)
            {

                // Stuck check for click-to-move. It is skipped during ContinualMove, when the
                // agent is inactive, and when horizontal speed is 0.01 or less.
                Vector3 playerVelocity = m_player.agent.velocity;
                playerVelocity.y = 0;
                Vector3 playerForward = m_player.transform.forward;
                playerForward.y = 0;


                // Do something very weird if the agent is stuck
                float mag = playerVelocity.magnitude;
                if (mag > 0.01f)
                {
                    float dif = Vector3.Dot(playerVelocity.normalized, playerForward.normalized);

                    // mag * dif is the speed along the facing direction. Example: agent speed 5
                    // gives a threshold of 0.5, and a velocity of 2 at about 80 degrees from
                    // forward gives 2 * 0.17 = 0.34. The path to the final corner is then
                    // recomputed from the current position, and movement stops if no complete path
                    // exists.
                    if (mag * dif < m_player.agent.speed * 0.1f && path != null && path.corners != null && path.corners.Length > 1)
                    {
                        // check if destination point is still correct
                        NavMeshPath navPath = new NavMeshPath();
                        if (NavMesh.CalculatePath(m_player.transform.position, path.corners[path.corners.Length - 1], NavMesh.AllAreas, navPath) == false || navPath.status == NavMeshPathStatus.PathInvalid || navPath.status == NavMeshPathStatus.PathPartial)
                        {
                            StopMovement();
                        }
                    }
                }
            }
        }

        // Must run after the path step, so the next crossing test compares against this update's
        // position.
        m_prevPlayerPosition = m_player.transform.position;

        if (m_wantCast)
        {

            // Releasing the action button abandons the cast. Holding the move button fires it at
            // m_aktTarget, with m_clickActor as the player's target, and zeroes the forced-move
            // timer.
            if (ActionButtonUp)
            {
                DisableCast();
            }
            else if (MoveButtonPress)
            {
                m_player.SetTarget(m_clickActor);

                m_player.EnqueueCast(m_aktTarget, m_aktSkill, null);

                m_wantCast = false;
                m_aktSkill = null;
                m_aktTarget = null;

                m_forceMoveTime = 0;
            }
        }

        // The cursor follows the target type (object, NPC or enemy), with the normal cursor when
        // nothing is targeted. A pending cast then overrides it with a skill cursor, which is why
        // that block comes second.
        if (m_player.target)
        {
            if (m_player.target as ObjectController)
            {
                Game.Instance.ChangeCursor(Game.CursorType.CursorObject);
            }
            else if (m_player.target as AIController)
            {
                AIController controller = m_player.target as AIController;

                if (controller.isNpc)
                {
                    Game.Instance.ChangeCursor(Game.CursorType.CursorNPC);
                }
                else
                {
                    Game.Instance.ChangeCursor(Game.CursorType.CursorEnemy);
                }
            }
        }
        else
        {
            Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
        }

        if (m_wantCast)
        {
            if (m_player.target && m_player.target as AIController)
            {
                Game.Instance.ChangeCursor(Game.CursorType.SkillCursorEnemy);
            }
            else
            {
                Game.Instance.ChangeCursor(Game.CursorType.SkillCursor);
            }
        }

        // While casting, the player turns toward the cursor's point on the player plane, taken
        // from RaycastHit with its navmesh check enabled.
        if (m_player.isCasting && RaycastHit(true))
        {
            SetControlDirection2D(m_hitPoint, 1);
        }

        // Completes a click-to-interact once the player has walked into range. A dead actor is
        // dropped; a live one that is not hold-to-interact goes to InteractWithTarget and is then
        // cleared. If that call started a real interaction (true), it is ended at once with
        // OnInteractEnd. Hold-to-interact and out-of-range actors keep m_clickActor, so the check
        // repeats on later updates.
        if (m_clickActor)
        {
            bool actorValid = false;

            // Check if the target actor is still valid and if we are in range
            if (m_clickActor.isDead)
            {
                if (!actorValid)
                {
                    m_clickActor = null;
                }
            }
            else
            {
                actorValid = true;
            }

            Vector3 hitPoint;

            if (actorValid && TargetInRange(m_clickActor, out hitPoint))
            {
                bool isHold = m_clickActor.isHoldToInteract;

                if (!isHold) // if not holdToInteract then check interaction
                {
                    if (InteractWithTarget(m_clickActor))
                    {
                        m_clickActor.OnInteractEnd(m_player);
                        m_interactTarget = null;


                    }
                    m_clickActor = null;
                }
            }
        }
    }

    /// <summary>
    /// Held state of a logical button: 0 is the action button and any other value the move button,
    /// mapped through swapMouseButtons. Returns false while the cursor is over GUI unless a
    /// continual move is running, so presses over UI are not read as world input.
    /// </summary>
    public bool GetVikingsMouseButton(int num)
    {
        // Mouse over gui
        if (VInput.MouseOverToGUI() && !isContinualMove)
        {
            return false;
        }

        if (!swapMouseButtons)
        {
            if (num == 0)
            {
                return UnityEngine.Input.GetMouseButton(num);
            }

            return VInput.RightMouseButton.IsPressed;
        }
        else
        {
            if (num == 0)
            {
                return VInput.RightMouseButton.IsPressed;
            }

            return UnityEngine.Input.GetMouseButton(0);
        }
    }

    /// <summary>
    /// Release edge of the same logical buttons, with the same mapping and GUI rule as
    /// GetVikingsMouseButton.
    /// </summary>
    private bool GetVikingsMouseButtonUp(int num)
    {
        // Mouse over gui
        if (VInput.MouseOverToGUI() && !isContinualMove)
        {
            return false;
        }

        if (!swapMouseButtons)
        {
            if (num == 0)
            {
                return UnityEngine.Input.GetMouseButtonUp(num);
            }

            return VInput.RightMouseButton.WasReleased;
        }
        else
        {
            if (num == 0)
            {
                return VInput.RightMouseButton.WasReleased;
            }

            return UnityEngine.Input.GetMouseButtonUp(0);
        }
    }

    /// <summary>
    /// Press edge of the same logical buttons, with the same mapping and GUI rule as
    /// GetVikingsMouseButton.
    /// </summary>
    private bool GetVikingsMouseButtonDown(int num)
    {
        // Mouse over gui
        if (VInput.MouseOverToGUI() && !isContinualMove)
        {
            return false;
        }

        if (!swapMouseButtons)
        {
            if (num == 0)
            {
                return UnityEngine.Input.GetMouseButtonDown(num);
            }

            return VInput.RightMouseButton.WasPressed;
        }
        else
        {
            if (num == 0)
            {
                return VInput.RightMouseButton.WasPressed;
            }

            return UnityEngine.Input.GetMouseButtonDown(0);
        }
    }

    /// <summary>
    /// Approximates a ray test against the navmesh by sampling spheres of the given radius laid end
    /// to end along the ray, returning the first navmesh position found. Example: distance 20 and
    /// radius 0.5 give 20 samples at 0.5, 1.5 … 19.5 units. A radius larger than the distance
    /// rounds the count to 0 and yields false with a zero point.
    /// </summary>
    private bool NavMeshRaycast(Ray ray, float distance, float radius, out Vector3 hitPoint)
    {
        int sphereCount = Mathf.RoundToInt(distance / (radius * 2));
        NavMeshHit hit;

        for (int i = 0; i < sphereCount; ++i)
        {
            Vector3 point = ray.GetPoint(radius + radius * 2 * i);
            bool found = NavMesh.SamplePosition(point, out hit, radius, NavMesh.AllAreas);
            if (found)
            {
                hitPoint = hit.position;
                return true;
            }
        }

        hitPoint = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Mouse ray against the navmesh within 20 units along the ray, written into m_hitPoint.
    /// Callers try this first and fall back to RaycastHit.
    /// </summary>
    private bool NavMeshRaycastHit(bool navmeshcheck = false, bool ignoreGui = false)
    {
        // Mouse over gui
        if (VInput.MouseOverToGUI() && !isContinualMove && !ignoreGui)
        {
            return false;
        }

        Ray ray = Game.Instance.isometricCamera.ScreenPointToRay(Input.mousePosition);

        return NavMeshRaycast(ray, 20, 0.5f, out m_hitPoint);
    }

    /// <summary>
    /// Intersects the mouse ray with the horizontal plane at the player's height, so the point lies
    /// on the player's level. With navmeshcheck, the point moves to a navmesh sample within 10
    /// units when one is found. A ray parallel to the plane or pointing away from it gives false
    /// and a zero point.
    /// </summary>
    private bool RaycastHit(bool navmeshcheck = false, bool ignoreGui = false)
    {
        // Mouse over gui
        if (VInput.MouseOverToGUI() && !isContinualMove && !ignoreGui)
        {
            return false;
        }

        Ray   ray = Game.Instance.isometricCamera.ScreenPointToRay(Input.mousePosition);
        Plane playerPlane = new Plane(Vector3.up, Game.player.transform.position);

        float hitdist = 0.0f;

        if (playerPlane.Raycast(ray, out hitdist))
        {
            //get the hit point
            m_hitPoint = ray.GetPoint(hitdist);

            NavMeshHit hit;
            if (navmeshcheck)
            {
                if (NavMesh.SamplePosition(m_hitPoint, out hit, 10.0f, 0))
                {
                    m_hitPoint = hit.position;
                }
            }

            m_foundHitPoint = true;
            return true;
        }

        m_foundHitPoint = false;
        m_hitPoint = new Vector3();
        return false;
    }

    /// <summary>
    /// Picks the interactive actor under a ray on the enemy, npc, object and items layers. The
    /// first pass walks all ray hits up to 1000 units and returns the first acceptable one. The
    /// second pass runs only if nothing was accepted: it sweeps a sphere of radius 0.5 and
    /// considers only an AI actor on the first object it touches.
    /// </summary>
    private Actor GetRaycastActor(Ray ray)
    {
        LayerMask pickLayerMask = (1 << LayerMask.NameToLayer("enemy")) | (1 << LayerMask.NameToLayer("npc")) | (1 << LayerMask.NameToLayer("object")) | (1 << LayerMask.NameToLayer("items"));

        // Find all objects on screen point and check if there is something interactive
        int iHits = Physics.RaycastNonAlloc(ray.origin, ray.direction.normalized, m_Rayhit, 1000, (int)pickLayerMask);
        if (iHits > 0)
        {
            for (int i = 0; i < iHits; i++)
            {
                GameObject obj = m_Rayhit[i].collider.gameObject;

                AIController controller = obj.GetComponentInParent<AIController>();
                // AI actors are looked up on the hit collider or its parents and must be
                // targetable and summoned. An interactable, non-hostile actor of WorldType.BOTH is
                // passed over while the dream world is active, so hits behind it are checked.
                if (controller && controller.targettable && controller.isSummoned)
                {
                    // Mouse hits are allowed if the actor is any than:
                    // non-interactable, hostile, not dreamworld
                    if (controller.canInteract && !controller.hostile && controller.switcherType == WorldType.BOTH && Game.isDreamworld)
                    {
                        continue;
                    }

                    // return npc as target
                    return controller;
                }

                // check if objectcontroller has interact flag or is destroyable
                ObjectController objController = obj.GetComponent<ObjectController>();
                // Objects are read from the hit object itself, not its parents. && binds tighter
                // than ||, so an object is skipped when it is neither interactable nor
                // destroyable, or when it is destroyable but CheckDestroyable is false.
                if (objController)
                {
                    if(!objController.CheckInteract(m_player) && !objController.destroyable || 
                        !objController.CheckDestroyable() && objController.destroyable)
                    {
                        continue;
                    }   

                    // return interactable object as target
                    return objController;
                }
            }
        }

        RaycastHit hitinfo;

        // In the sphere pass, the same dream-world rule ends the search with null instead of
        // moving on, and AIController is read from the hit object only.
        if (Physics.SphereCast(ray.origin, 0.5f, ray.direction.normalized, out hitinfo, 1000, pickLayerMask))
        {
            GameObject obj = hitinfo.collider.gameObject;

            AIController controller = obj.GetComponent<AIController>();
            if (controller && controller.targettable && controller.isSummoned)
            {
                // Mouse hits are allowed if the actor is any than:
                // non-interactable, hostile, not dreamworld
                if (controller.canInteract && !controller.hostile && controller.switcherType == WorldType.BOTH && Game.isDreamworld)
                {
                    return null;
                }

                // return npc as target
                return controller;
            }
        }

        return null;
    }

    /// <summary>
    /// Decides which actor a click refers to. During a cast with a target, and for a ranged player
    /// mid-attack or more than 80 percent through the pre-attack, the current target is kept so the
    /// shot is not redirected. Otherwise the actor under the cursor is used, but during an attack
    /// sequence an actor that CanAttack rejects does not replace the current target. May return
    /// null.
    /// </summary>
    protected override Actor _ClickActor()
    {
        if (m_player.isCasting && m_player.target)
            return m_player.target;

        if (m_player.ranged)
        {
            PlayerController.AttackAnimState animState = m_player.GetAttackAnimState();
            if (animState == PlayerController.AttackAnimState.InAttack)
            {
                return m_player.target;
            }

            if (animState == PlayerController.AttackAnimState.PreAttack &&
                m_player.GetPreAttackFactor() > 0.8f &&
                m_player.ranged)
            {
                return m_player.target;
            }

            Actor actor = GetRaycastActor(Game.Instance.isometricCamera.ScreenPointToRay(Input.mousePosition));

            if (actor != null && m_player.isAttackSequence && !CanAttack(actor))
            {
                return m_player.target;
            }

            return actor;
        }

        Actor result = GetRaycastActor(Game.Instance.isometricCamera.ScreenPointToRay(Input.mousePosition));

        if (result != null && m_player.isAttackSequence && !CanAttack(result))
        {
            return m_player.target;
        }

        return result;
    }

    /// <summary>
    /// Collects pickable items: first those within Game.ShowItemRange in every direction around the
    /// player, then, when item highlighting is off, the one dropped item closest to the mouse ray.
    /// </summary>
    protected override void _ClickItems(ref List<IItem> list)
    {
        // Find items in range
        m_player.GetClosestItems(ref list, Game.ShowItemRange, 360, m_player.transform.forward);

        if (!Game.Instance.itemHighlight)
        {
            Ray ray = Game.Instance.isometricCamera.ScreenPointToRay(Input.mousePosition);

            // Add items with ray click
            float diffrange = 10;                // start with ray 10 unity points long
            float diff = 0;
            IItem saveItem = null;
            for (int i = 0; i < Game.Instance.droppedItems.Count; ++i)
            {
                // Keeps the dropped item with the smallest ray distance below 0.8. The starting
                // limit of 10 is always looser, so 0.8 is the real cap. Example: distances 0.9,
                // 0.5 and 0.3 end with the 0.3 item.
                diff = Utils.Distance(ray, Game.Instance.droppedItems[i].transform.position);
                if (diff < diffrange && diff < 0.8f)
                {
                    saveItem = Game.Instance.droppedItems[i];
                    diffrange = diff;
                }
            }

            if (saveItem != null)
            {
                list.Add(saveItem);
            }
        }
    }

    /// <summary>
    /// Range check shared by clicks, holds and scheduled actions. The distance is the smaller of
    /// the distances to the target's pivot and to its hit point, and every test is a strict
    /// less-than. hitPoint goes back to callers as the place to walk to when the target is out of
    /// range.
    /// </summary>
    private bool TargetInRange(Actor target, out Vector3 hitPoint)
    {
        // Block all action without valid target
        if (!target)
        {
            hitPoint = Vector3.zero;
            return false;
        }

        hitPoint = target.GetHitPoint(m_player.transform.position, m_player.transform.forward, 1);
        float distance = Mathf.Min(
            Utils.Distance(m_player.transform.position, target.transform.position),
            Utils.Distance(m_player.transform.position, hitPoint));

        float distanceSqr = distance * distance;

        // check actor types
        switch (target.type)
        {
            // Reach per type: NPCs and other types use interactRange plus both bonuses. Ranged
            // attacks on enemies use attackRange, and melee adds the enemy's inner sphere (or its
            // fallback when that is 0). Destroyable objects use attackRange plus bonuses; other
            // objects use interactRange raised to at least 1.5, plus bonuses. Example:
            // interactRange 1.0 with bonuses 0.2 and 0.3 gives 1.5 + 0.5 = 2.0.
            case Actor.ActorType.NPC:
            default:
                if (distance < m_player.interactRange + target.interactRangeBonus + target.interactRangeMouseBonus)
                {
                    return true;
                }
                break;
            case Actor.ActorType.Enemy:
                if (m_player.ranged)
                {
                    if (distance < m_player.attackRange)
                    {
                        return true;
                    }
                }
                else
                {
                    AIController controller = null;
                    if (target)
                    {
                        controller = target as AIController;
                    }

                    float innerSphere = target.GetInnerSphere();

                    if (innerSphere == 0)
                    {
                        innerSphere = target.GetInnerSphereFallback();
                    }

                    float attackRangeWithSphere = m_player.attackRange + innerSphere;

                    if (distance < attackRangeWithSphere)
                    {
                        return true;
                    }
                }
                break;
            case Actor.ActorType.Object:
                ObjectController controllerObj = (target as ObjectController);
                if (controllerObj.destroyable)
                {
                    if (distance < m_player.attackRange + target.interactRangeBonus + target.interactRangeMouseBonus)
                    {
                        return true;
                    }

                }
                else
                {
                    float inRange = m_player.interactRange;

                    if (inRange < 1.5f)
                        inRange = 1.5f;

                    if (distance < inRange + target.interactRangeBonus + target.interactRangeMouseBonus)
                    {
                        return true;
                    }
                }
                break;
        }

        return false;
    }

    /// <summary>
    /// True for NPC AI actors, interactable objects and any PlayerController. AI actors that are
    /// not NPCs fail, so action clicks on them are handled by the hold branch of _UpdateAttack
    /// instead.
    /// </summary>
    private bool CanInteractWith(Actor target)
    {
        bool isTargetValid = target != null &&
                             ((target as AIController && target.GetComponent<AIController>().isNpc) ||
                              (target as ObjectController && target.GetComponent<ObjectController>().isInteractable) ||
                              (target as PlayerController));
        return isTargetValid;
    }

    /// <summary>
    /// Returns false when the target was attackable: the attack wish is held for at least
    /// KeepWantAttackDuration, movement stops, and AttackTarget may swing at once. Returns true
    /// after starting a real interaction, which cancels every attack flag before the target's
    /// OnInteract runs, so callers can tell the two outcomes apart.
    /// </summary>
    private bool InteractWithTarget(Actor target)
    {
        m_forceMoveTime = 0.0f;

        if (CanAttack(target))
        {
            attackInputTimer = Mathf.Max(attackInputTimer, KeepWantAttackDuration);
            inputWantAttack = true;
            
            pathCurrentCorner = 0;
            StopMovement();

            AttackTarget();

            return false;
        }

        m_interactTarget = target;
        m_interactPosition = m_player.transform.position;

        m_player.isAttacking = false;
        m_player.isAttackSequence = false;

        inputWantAttack = false;
        m_player.SetAnimatorBool("attack_action", false);

        StopMovement();

        attackInputTimer = 0.0f;

        // let the interactable object handle the interaction
        target.OnInteract(m_player);

        return true;
    }

    /// <summary>
    /// Attack cooldown: true once m_player.bat seconds of real time have passed since m_attackTime.
    /// Example: bat 0.8 with the last attack at 10.0 gives false at 10.5 and true from 10.8.
    /// realtimeSinceStartup ignores the time scale.
    /// </summary>
    private bool BatCanAttack()
    {
        float passedTime = Time.realtimeSinceStartup - m_attackTime;
        bool bat = passedTime >= m_player.bat;
        return bat;
    }

    /// <summary>
    /// Swings only when an attack is wanted, none is in progress, the player may attack, is not
    /// being hit, and the cooldown has passed. It clears the path so walking stops, picks ranged or
    /// melee from m_player.ranged, and restarts the cooldown.
    /// </summary>
    private void AttackTarget()
    {
        if (inputWantAttack && !m_player.isAttackSequence && m_player.canAttack && !m_player.isHit && BatCanAttack())
        {
            m_player.ResetAnimatorTrigger("stop_attack");

            pathCurrentCorner = 0;
            pathPrevCorner = 0;
            path.ClearCorners();


            if (m_player.ranged)
            {
                m_player.Attack(PawnController.AttackType.Ranged);
            }
            else
            {
                m_player.Attack(PawnController.AttackType.Melee);
            }

            m_attackTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Steers straight toward the cursor without pathfinding. It drops any click target and
    /// flattens the cursor point to the player's height. When that point is more than
    /// InteractThreshold away, it sets isContinualMove, clears the corner indices so Update's path
    /// following stops, and steers there at half strength while LeftShift is held. pos is zero when
    /// it returns false.
    /// </summary>
    private bool ContinualMove(out Vector3 pos)
    {
        // stop attacking
        m_clickActor = null;

        if (RaycastHit(true))
        {

            m_hitPoint.y = m_player.transform.position.y;
            float dist = Vector3.Distance(m_hitPoint, m_player.transform.position);
            if (dist > InteractThreshold)
            {
                isContinualMove = true;
                pathCurrentCorner = 0;
                pathPrevCorner = 0;

                if (Input.GetKey(KeyCode.LeftShift))
                {
                    SetControlDirection2D(m_hitPoint, 0.5f);
                }
                else
                {
                    SetControlDirection2D(m_hitPoint, 1);
                }

                pos = m_hitPoint;
                return true;
            }
        }

        pos = new Vector3();
        return false;
    }

    /// <summary>
    /// Starts a walk to target_point. Example: a point 0.3 units away is within InteractThreshold,
    /// so movement stops and true is returned without a path. Otherwise, a found path sets
    /// pathCurrentCorner to 1, skipping the start corner; a failed search clears the path and
    /// returns false.
    /// </summary>
    public bool MovePlayerTo(Vector3 target_point)
    {
        pathCurrentCorner = 0;
        pathPrevCorner = 0;

        float dist = Vector3.Distance(target_point, m_player.transform.position);
        if (dist < InteractThreshold)
        {
            StopMovement();

            m_forceMoveTime = 0;

            return true;
        }

        if (FindPath(target_point))
        {
            pathCurrentCorner = 1;
            return true;
        }

        m_forceMoveTime = 0;

        path.ClearCorners();
        return false;
    }

    /// <summary>
    /// Drops the pending cast; m_aktTarget is left as it is.
    /// </summary>
    public void DisableCast()
    {
        m_wantCast = false;
        m_aktSkill = null;
    }

    /// <summary>
    /// Handles the move-button release. While MouseAction.waitForMouseReset is set, a release only
    /// clears it. Otherwise, when no message box or tutorial is shown, a release on an out-of-range
    /// interactable target schedules the walk to its hit point. A release on ground starts a walk
    /// there (navmesh ray first, plane second) and schedules the same move; an in-range
    /// interactable target needs nothing here.
    /// </summary>
    protected override void _UpdateCastingActions()
    {
        if (MouseAction.waitForMouseReset)
        {
            if (MoveButtonUp)
            {
                MouseAction.waitForMouseReset = false;
            }

            return;
        }

        Vector3 newWayHere = Vector3.zero;

        if (MoveButtonUp && canHandleInputEvents)
        {
            m_forceMoveTime = KeepMovementDuration;
            m_canDisplaySideMessage = true;

            // mouse button released

            // release old action button and forcestop camera
            if (m_interactTarget != null)
            {

                return;
            }

            // dont allow to move while interaction check interface is showing
            if (!prohobitMovement)
            {
                if (m_player.target && CanInteractWith(m_player.target))
                {
                    Vector3 hitpos;
                    if (!TargetInRange(m_player.target, out hitpos))
                    {
                        _scheduledAction = new MouseAction(m_player.target, hitpos);
                    }
                }
                else
                {
                    // Now find the path
                    if (NavMeshRaycastHit())
                    {
                        if (MovePlayerTo(m_hitPoint))
                        {

                            newWayHere = m_hitPoint;

                            canShowPointClick = true;
                            _scheduledAction = new MouseAction(m_hitPoint);
                        }
                    }
                    else if (RaycastHit())
                    {
                        if (MovePlayerTo(m_hitPoint))
                        {
                            newWayHere = m_hitPoint;

                            canShowPointClick = true;
                            _scheduledAction = new MouseAction(m_hitPoint);
                        }
                    }
                }
            }
        }

        // Spawns a marker for a new destination, or fades the marker already shown for this click.
        if (newWayHere != Vector3.zero || !canShowPointClick)
        {
            DisplayPointClick(newWayHere);
        }
    }

    /// <summary>
    /// Holding the move button re-raycasts and re-paths on every call, cancelling the attack wish,
    /// the click target and any scheduled action. Without a held button, a scheduled action is
    /// carried out, and its actor (null for plain moves) becomes m_clickActor so Update interacts
    /// on arrival.
    /// </summary>
    protected override void _UpdateMovement()
    {
        // A release re-arms the click marker and hold handling.
        if (MoveButtonUp)
        {
            canShowPointClick = true;
            canMouseHold = true;
        }

        if (MoveButtonPress)
        {
            m_clickActor = null;

            m_player.SetAnimatorTrigger("stop_attack");
            attackInputTimer = 0.0f;
            inputWantAttack = false;
            m_player.SetAnimatorBool("attack_pressed", false);

            _scheduledAction = null;

            if (NavMeshRaycastHit())
            {
                if (MovePlayerTo(m_hitPoint))
                {
                    DisplayPointClick(m_hitPoint);
                }
            }
            else if (RaycastHit())
            {
                if (MovePlayerTo(m_hitPoint))
                {
                    DisplayPointClick(m_hitPoint);
                }
            }
        }
        else if (_scheduledAction != null)
        {
            m_clickActor = _scheduledAction.interactTarget;

            m_player.SetAnimatorTrigger("stop_attack");
            attackInputTimer = 0.0f;
            inputWantAttack = false;
            m_player.SetAnimatorBool("attack_pressed", false);

            MovePlayerTo(_scheduledAction.targetPosition);
            DisplayPointClick(_scheduledAction.targetPosition);

            _scheduledAction = null;
        }

    }

    /// <summary>
    /// Turns the action button into attacks and interactions, then counts down the attack buffer
    /// and pushes the flags to the animator before trying AttackTarget.
    /// </summary>
    protected override void _UpdateAttack()
    {
        // reset attack pressed everyframe so keydown event can occur
        m_player.SetAnimatorBool("attack_pressed", false);

        Animator animator = m_player.animator;

        if (m_wantCast)
        {
            return;
        }

        // With no active path, the control direction is zeroed so the player stands still.
        if (pathCurrentCorner < 1)
        {
            if (path == null || path.corners.Length == 0)
            {
                m_player.controlDirection = Vector3.zero;
            }
        }

        if (m_player.isDead)
        {
            ResetAttack();
        }
        else
        {
            // reset attacking state to false if in move state or when button up
            if (ActionButtonUp)
            {
                // stop_attack fires only when no buffered attack time is left, so a queued swing
                // still plays out; any running interaction is cancelled either way.
                if (attackInputTimer <= 0.0f)
                {
                    m_player.SetAnimatorTrigger("stop_attack");
                }
                CancelInteract();
                m_canDisplaySideMessage = true;
                canShowPointClick = true;
            }

            // A click on an interactable target either walks there first or acts at once, then
            // clears canMouseHold so the same hold skips the hold branch. Clicks elsewhere leave
            // canMouseHold set, so the hold branch below runs in this same call.
            if (ActionButtonDown)
            {
                if (m_player.target && CanInteractWith(m_player.target))
                {
                    bool remember = false;
                    Vector3 hitpos;

                    if (!TargetInRange(m_player.target, out hitpos))
                    {
                        // target is out of range, move there first
                        if (!m_player.isAttackSequence)
                        {
                            // start first move, after that store every other action
                            if (MovePlayerTo(hitpos))
                            {
                                
                                // For objects, if the path ends farther from the hit point than
                                // the object's reach, the walk is redirected to the nearest
                                // navmesh point within that reach. Example: attackRange 2 with
                                // bonuses 0.5 and 0.5 gives a reach of 3, so a path ending 4 units
                                // away is replaced.
                                if (m_player.target as ObjectController)
                                {
                                    // Check for objects to not stay inside of a pushable or solid object thats not destroyable
                                    ObjectController obj = m_player.target as ObjectController;

                                    if(path != null && path.corners.Length > 1)
                                    {
                                        Vector3 endPath = path.corners[path.corners.Length - 1];

                                        float attackSphere = obj.destroyable ? m_player.attackRange : m_player.interactRange;
                                        float realSphereInterRange = attackSphere + obj.interactRangeBonus + obj.interactRangeMouseBonus;

                                        float aktDist = Utils.Distance(endPath, hitpos);

                                        if(aktDist > realSphereInterRange)
                                        {
                                            Vector3 newEndPath = UnityUtils.GetClosestPointOnNavMesh(hitpos, 0f, realSphereInterRange);

                                            MovePlayerTo(newEndPath);
                                        }
                                    }
                                }
                                

                                // The target is remembered so Update interacts once in range, and
                                // any attack wish is cleared so the walk is not interrupted.
                                m_clickActor = m_player.target;

                                m_player.attackActor = m_player.target;
                                m_player.SetAnimatorTrigger("stop_attack");
                                attackInputTimer = 0.0f;
                                inputWantAttack = false;
                                m_player.SetAnimatorBool("attack_pressed", false);

                                remember = true;
                            }
                        }
                        else
                        {
                            // During an attack sequence, the walk is scheduled instead and later
                            // runs through _UpdateMovement.
                            _scheduledAction = new MouseAction(m_player.target, hitpos);
                        }
                    }
                    else
                    {
                        // already there, no motion necessary
                        _attackNextTarget = (m_clickActor != m_player.target) && CanAttack(m_player.target) && (m_player.isAttackSequence || !BatCanAttack());

                        // _attackNextTarget becomes true when the target differs from the last
                        // click target, is attackable, and the current swing or cooldown would
                        // otherwise swallow the click; a real interaction cancels it. The attack
                        // buffer is then set to one cooldown length or to zero.
                        if (!InteractWithTarget(m_player.target))
                        {
                            m_interactTarget = null;
                        }
                        else
                        {
                            _attackNextTarget = false;
                        }

                        m_clickActor = null;

                        attackInputTimer = _attackNextTarget ? m_player.bat : 0;
                        inputWantAttack = _attackNextTarget;

                        if (!_attackNextTarget)
                        {
                            m_player.SetAnimatorTrigger("stop_attack");
                            m_player.SetAnimatorBool("attack_pressed", false);
                        }
                        else
                        {
                            m_player.ResetAnimatorTrigger("stop_attack");
                            m_player.ResetAnimatorTrigger("exit_attack");
                        }

                    }

                    canMouseHold = false;
                }
            }

            // Holding the action button without StationaryAttack approaches an attackable AI
            // target when it is out of range outside an attack sequence, and attacks it otherwise.
            // With no such target, the hold walks toward the cursor like the move button. With
            // StationaryAttack, the player always wants to attack and only turns toward the target
            // or the cursor.
            if (ActionButtonPress && canMouseHold)
            {
                m_player.SetAnimatorBool("attack_pressed", true);

                m_clickActor = null;

                if (!StationaryAttack)
                {
                    if (m_player.target
                        && CanAttack(m_player.target)
                        && m_player.target as AIController)
                    {
                        m_player.attackActor = m_player.target;

                        Vector3 hitpos;
                        if (!TargetInRange(m_player.target, out hitpos) && !m_player.isAttackSequence)
                        {

                            if (MovePlayerTo(hitpos))
                            {
                                m_clickActor = m_player.target;

                                m_player.SetAnimatorTrigger("stop_attack");
                                attackInputTimer = 0.0f;
                                inputWantAttack = false;
                                m_player.SetAnimatorBool("attack_pressed", false);
                            }

                        }
                        else if (CanAttack(m_player.target))
                        {
                            inputWantAttack = true;
                            attackInputTimer = Mathf.Max(attackInputTimer, KeepWantAttackDuration);
                        }
                    }
                    else
                    {
                        m_clickActor = null;
                        m_player.SetAnimatorTrigger("stop_attack");
                        attackInputTimer = 0.0f;
                        inputWantAttack = false;
                        m_player.SetAnimatorBool("attack_pressed", false);

                        // Now find the path
                        if (NavMeshRaycastHit())
                        {
                            if (MovePlayerTo(m_hitPoint))
                            {
                                DisplayPointClick(m_hitPoint);
                            }
                        }
                        else if (RaycastHit())
                        {
                            if (MovePlayerTo(m_hitPoint))
                            {
                                DisplayPointClick(m_hitPoint);
                            }
                        }
                    }
                }
                else
                {
                    inputWantAttack = true;
                    attackInputTimer = Mathf.Max(attackInputTimer, KeepWantAttackDuration);

                    m_player.attackActor = m_player.target;

                    if (m_player.target && CanAttack(m_player.target))
                    {
                        SetControlDirection2D(m_player.target.transform.position, 1);
                    }
                    else if (RaycastHit())
                    {
                        SetControlDirection2D(m_hitPoint, 1);
                    }
                }
            }

            // Attack buffer: the wish stays true while time remains and ends when it runs out.
            // Example: 0.6 seconds lasts 36 calls at a frame time of 1/60.
            if (attackInputTimer > 0)
            {
                inputWantAttack = true;
                attackInputTimer -= Time.deltaTime;
                if (attackInputTimer <= 0)
                {
                    inputWantAttack = false;
                }
            }
            else
            {
                inputWantAttack = false;
            }
        }

        // The flags go to the animator on every call, then AttackTarget decides whether a swing
        // actually starts.
        m_player.SetAnimatorBool("attack_action", inputWantAttack);

        m_player.SetAnimatorBool("attack_move", m_player.isAttackMove);
        m_player.SetAnimatorBool("attack_firing", m_player.isAttacking || m_player.isAttackMove);

        AttackTarget();
    }

    /// <summary>
    /// Needs a configured pointClick prefab. With canShowPointClick set, it fades the old marker
    /// over PathStopDistance seconds with removal, spawns a new one at targetPos and clears the
    /// flag. Otherwise it only fades the existing marker, and targetPos is not used.
    /// </summary>
    private void DisplayPointClick(Vector3 targetPos)
    {
        if (Game.Instance.pointClick != null)
        {

            if (canShowPointClick)
            {
                if (pointClickInstanceMove)
                {
                    pointClickInstanceMove.FadeOut(PathStopDistance, FX.FadeOutStyle.RemoveFromScene);
                }
                GameObject pointClickMove = FX.Spawn(Game.Instance.pointClick, targetPos, Quaternion.identity);

                if (pointClickMove != null)
                {
                    pointClickInstanceMove = pointClickMove.GetComponent<FX>();
                }
                canShowPointClick = false;
            }
            else if (pointClickInstanceMove)
            {
                pointClickInstanceMove.FadeOut();
            }
        }
    }

    /// <summary>
    /// False while a message box or tutorial message is shown, which blocks the release handling in
    /// _UpdateCastingActions.
    /// </summary>
    private bool canHandleInputEvents
    {
        get { return !MessageBox.IsShown() && !TutorialMessage.visible; }
    }

    public Actor clickActor
    {

        get { return m_clickActor; }
    }

    /// <summary>
    /// Ends a running interaction with OnInteractEnd and forgets it; does nothing when none is
    /// running.
    /// </summary>
    public override void CancelInteract()
    {
        if (m_interactTarget != null)
        {
            m_interactTarget.OnInteractEnd(m_player);
            m_interactTarget = null;
        }
    }

    // we currently want to have a situation where cancelling an interaction, for example, picking up an item,
    // will actually get you to go to the item and then continue attacking another enemy
    // this workaround is required because the player may allow actions to return false
    // AND STILL be interacting. this is caused by the management of m_interactTarget which applies to MOST
    // [but NOT ALL] interactions and forces the player to stay frozen
    private bool _attackNextTarget = false;
    /// <summary>
    /// Read-only view of _attackNextTarget as last set by an in-range action click.
    /// </summary>
    public bool isAttackingNextTarget
    {
        get { return _attackNextTarget; }
    }

    /// <summary>
    /// The move button is logical button 1: the right mouse button unless swapMouseButtons is set.
    /// The Down, Up and Press forms are the press edge, the release edge and the held state.
    /// </summary>
    public bool MoveButtonDown
    {
        get
        {
            return GetVikingsMouseButtonDown(1);
        }
    }

    public bool MoveButtonUp
    {
        get
        {
            return GetVikingsMouseButtonUp(1);
        }
    }

    public bool MoveButtonPress
    {
        get
        {
            return GetVikingsMouseButton(1);
        }
    }

    /// <summary>
    /// The action button is logical button 0: the left mouse button unless swapMouseButtons is set.
    /// </summary>
    public bool ActionButtonDown
    {
        get
        {
            return GetVikingsMouseButtonDown(0);
        }
    }

    public bool ActionButtonUp
    {
        get
        {
            return GetVikingsMouseButtonUp(0);
        }
    }

    public bool ActionButtonPress
    {
        get
        {
            return GetVikingsMouseButton(0);
        }
    }

    /// <summary>
    /// While held, path following steers at half strength.
    /// </summary>
    public bool SlowButton
    {
        get
        {
            return VInput.ToggleWalk.IsPressed;
        }
    }

    /// <summary>
    /// While held, holding the action button attacks in place instead of walking toward the target
    /// or cursor.
    /// </summary>
    public bool StationaryAttack
    {
        get
        {
            return VInput.StationaryAttack.IsPressed;
        }
    }
}
