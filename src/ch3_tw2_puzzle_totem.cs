/*
 * Runs one totem of a rotation puzzle. Each interaction steps its face from EAGLE through WOLF and
 * SNAKE to MONKEY and back to EAGLE, plays the matching animation, and sets correct when the face
 * equals correctState. When this totem turns correct and every totem in others already reports
 * correct, the others lose interactability and a coroutine plays the door-opening cutscene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ch3_tw2_puzzle_totem : ObjectScript
{
  /// <summary>
  /// Start calls Reset, which overwrites this initial value with startingState.
  /// </summary>
  private ch3_tw2_puzzle_totem.State m_currentState = ch3_tw2_puzzle_totem.State.EAGLE;
  public ch3_tw2_puzzle_totem.State startingState = ch3_tw2_puzzle_totem.State.EAGLE;
  public ch3_tw2_puzzle_totem.State correctState = ch3_tw2_puzzle_totem.State.SNAKE;
  public string animator;
  public ch3_tw2_puzzle_totem[] others;
  [HideInInspector]
  public bool correct;
  public ObjectAnimator[] animators;
  public UnityEngine.AI.NavMeshObstacle obstacle;
  public Helper cutscenePosition;
  private ObjectAnimator m_animator;

  public ch3_tw2_puzzle_totem()
  {
  }

  public override void Start()
  {
    base.Start();
    // Rotate relies on this cached animator, so Start must run before the first interaction.
    this.m_animator = Script.getHelper(this.animator).GetComponent<ObjectAnimator>();
    this.Reset();
  }

  public override void OnDeath()
  {
  }

  public override void OnHit(float damage)
  {
  }

  public override void OnInteract()
  {
    // For example, SNAKE (3) is below MONKEY (4) and becomes 4, and MONKEY wraps to EAGLE (1)
    // rather than to startingState.
    if (this.m_currentState < ch3_tw2_puzzle_totem.State.MONKEY)
      ++this.m_currentState;
    else
      this.m_currentState = ch3_tw2_puzzle_totem.State.EAGLE;
    this.correct = this.m_currentState == this.correctState;
    if (this.correct)
    {
      bool allOthersCorrect = true;
      for (int index = 0; index < this.others.Length; ++index)
      {
        if (!this.others[index].correct)
          allOthersCorrect = false;
      }
      if (allOthersCorrect)
      {
        for (int index = 0; index < this.others.Length; ++index)
          Script.obj.makeInteractable(this.others[index].m_object, false);
        Game.DoCoroutine(this.openDoorCo(0.0f));
      }
    }
    this.Rotate();
  }

  private IEnumerator openDoorCo(float delay)
  {
    yield return new WaitForSeconds(delay);
    Game.player.StopMovement(false);
    ScriptShadows.disable_controls();
    ScriptShadows.disable_cutscene_skip();
    yield return new WaitForSeconds(0.5f);
    Script.camera.cameraTransition(this.cutscenePosition.gameObject, 1.5f, 2f, 1.5f, 0.0f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
    yield return new WaitForSeconds(2f);
    Script.fx.spawnFX("fx_door_wood_heavy_jungle_open", this.cutscenePosition.gameObject.transform.position, Quaternion.identity);
    for (int index = 0; index < this.animators.Length; ++index)
      this.animators[index].PlayAnimation("open", true);
    // Disabling the obstacle stops it from blocking navigation through the opened doorway.
    this.obstacle.enabled = false;
    yield return new WaitForSeconds(3f);
    // Controls return about 5.5 seconds (0.5 + 2 + 3) after the delay ends.
    ScriptShadows.enable_cutscene_skip();
    ScriptShadows.enable_controls();
  }

  private void Rotate()
  {
    switch (this.m_currentState)
    {
      case ch3_tw2_puzzle_totem.State.EAGLE:
        this.m_animator.PlayAnimation("eagle", true);
        break;
      case ch3_tw2_puzzle_totem.State.WOLF:
        this.m_animator.PlayAnimation("wolf", true);
        break;
      case ch3_tw2_puzzle_totem.State.SNAKE:
        this.m_animator.PlayAnimation("snake", true);
        break;
      case ch3_tw2_puzzle_totem.State.MONKEY:
        this.m_animator.PlayAnimation("monkey", true);
        break;
    }
  }

  public void Reset()
  {
    this.m_currentState = this.startingState;
    this.Rotate();
  }

  public enum State
  {
    EAGLE = 1,
    WOLF = 2,
    SNAKE = 3,
    MONKEY = 4,
  }

  public enum TotemSide
  {
    NORTH,
    EAST,
    WEST,
    SOUTH,
  }
}
