/*
 * Holds the text fields of one quest entry and handles its delayed removal. FadeLater waits the
 * given number of seconds, then fires the Animator's fade trigger if there is an Animator, or
 * otherwise reports the quest id through markedForDeletion.
 */
using System.Collections;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class GuiQuestRecord : MonoBehaviour
{
  public delegate void MarkedForDeletionDelegate(string questId);

  public string questId;
  public Text questName;
  public Text questDesc;
  public Text questProgress;
  public Image questDots;
  [HideInInspector]
  public MarkedForDeletionDelegate markedForDeletion;

  protected bool m_delete = false;
  protected bool m_fading = false;

  void Start()
  {
  }

  public void Update()
  {
  }

  public void FadeLater(float time)
  {
    m_fading = true;
    StartCoroutine(_Fade(time));
  }

  public bool fading
  {
    get { return m_fading; }
  }

  private void _MarkForDeletion()
  {
    // The delegate fires at most once per record, because m_delete blocks any later report; fading
    // is cleared either way.
    if (!m_delete && markedForDeletion != null)
    {
      markedForDeletion(questId);
    }
    m_delete = true;
    m_fading = false;
  }

  private IEnumerator _Fade(float time)
  {
    yield return new WaitForSeconds(time);

    Animator animator = GetComponent<Animator>();
    if (animator)
    {
        animator.SetTrigger("fade");
    }
    else
    {
        _MarkForDeletion();
    }
  }
}
