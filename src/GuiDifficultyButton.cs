/*
 * Row that picks a difficulty and applies it when the row is disabled. OnEnable snapshots
 * GameStats.difficulty. Clicked moves a working index between 0 and 3, asking for confirmation
 * before lowering from a saved index above 1. OnDisable commits a changed index: it sets the
 * difficulty, refills the life of each living pawn in Game.Instance's lists, records the change
 * and saves the game.
 */
using UnityEngine;
using UnityEngine.UI;


[DisallowMultipleComponent]
public class GuiDifficultyButton : GuiRowButton
{
    public Text visibleText; 
    int m_currentIndex;
    int m_oldIndex;
    /// <summary>
    /// Set at the first lowering prompt. OnEnable does not clear it, so later lowering in this
    /// component's lifetime skips the dialog.
    /// </summary>
    bool m_warningShown;

#region Mono Events
    void OnEnable()
    {
        m_currentIndex = (int)GameStats.difficulty;
        m_oldIndex = m_currentIndex;
        
        // Need this to reset the buttons
        ResetButton();
    }

    // Called on destroy or deactivate
    protected override void OnDisable()
    {
        if (m_oldIndex != m_currentIndex)
        {
            
            GameStats.difficulty = (GameSettings.GameDifficulty)m_currentIndex;
            if (Game.Instance)
            {
                // Living enemies and NPCs, active or not, are fully healed and then set to
                // maximumLife times woundedFactor; dead ones are left as they are. Allies below
                // get plain maximumLife.
                for (int i = 0; i < Game.Instance.enemies.Count; ++i)
                {
                    AIController enemy = Game.Instance.enemies[i];
                    if (!enemy.isDead)
                    {
                        enemy._FullHealRaw();
                        enemy.life = enemy.maximumLife * enemy.woundedFactor;
                    }
                }


                for (int i = 0; i < Game.Instance.enemiesUnactive.Count; ++i)
                {
                    AIController enemy = Game.Instance.enemiesUnactive[i];
                    if (!enemy.isDead)
                    {
                        enemy._FullHealRaw();
                        enemy.life = enemy.maximumLife * enemy.woundedFactor;
                    }
                }

                for (int i = 0; i < Game.Instance.npc.Count; ++i)
                {
                    AIController npc = Game.Instance.npc[i];
                    if (!npc.isDead)
                    {
                        npc._FullHealRaw();
                        npc.life = npc.maximumLife * npc.woundedFactor;
                    }
                }



                for (int i = 0; i < Game.Instance.npcUnactive.Count; ++i)
                {
                    AIController npc = Game.Instance.npcUnactive[i];
                    if (!npc.isDead)
                    {
                        npc._FullHealRaw();
                        npc.life = npc.maximumLife * npc.woundedFactor;
                    }
                }

                for (int i = 0; i < Game.Instance.allies.Count; ++i)
                {
                    PawnController ally = Game.Instance.allies[i];
                    if (!ally.isDead)
                    {
                        ally._FullHealRaw();
                        ally.life = ally.maximumLife;
                    }
                }

                for (int i = 0; i < Game.Instance.allyUnactive.Count; ++i)
                {
                    PawnController ally = Game.Instance.allyUnactive[i];
                    if (!ally.isDead)
                    {
                        ally._FullHealRaw();
                        ally.life = ally.maximumLife;
                    }
                }
            }

            // Runs only when the index changed, so opening and closing the menu without a change
            // neither reports nor saves.
            GameAnalytics.OnDifficultyChosen(GameStats.difficulty);
            GameStats.difficultyChanged = true;
            // Clears stayedHardOrExtreme when the new index is below 2, or when it rises from
            // below 2. Examples: 3 to 2 keeps it, 3 to 1 clears it, and 0 to 2 clears it.
            if(m_currentIndex < 2 || (m_oldIndex < 2 && m_currentIndex > m_oldIndex))
            {
                GameStats.stayedHardOrExtreme = false;
            }
            VikingSerialization.SaveGame();
        }

        // Clears the row highlight as the base OnDisable would.
        base.Deselected();
    }

    public void ResetButton()
    {
        if (visibleText)
        {
            // Values outside the four listed levels leave the text unchanged.
            switch ((GameSettings.GameDifficulty)m_currentIndex)
            {
                case GameSettings.GameDifficulty.Easy:
                    visibleText.text = GFLanguageManager.GetTextValue(1218);
                    break;
                case GameSettings.GameDifficulty.Normal:
                    visibleText.text = GFLanguageManager.GetTextValue(1219);
                    break;
                case GameSettings.GameDifficulty.Hard:
                    visibleText.text = GFLanguageManager.GetTextValue(1220);
                    break;
                case GameSettings.GameDifficulty.Insane:
                    visibleText.text = GFLanguageManager.GetTextValue(1288);
                    break;
            }
        }
    }

#endregion

    public override void Clicked(int dir)
    {
        base.Clicked(dir);
        // The dialog path does not move the index itself. Only a Yes answer, in the callback,
        // steps it down and relabels; a No answer changes nothing.
        if (!m_warningShown && m_oldIndex > 1 && dir == 0)
        {
            m_warningShown = true;
            MessageBox.Show(204463, MessageBox.Style.YesNo, (result) =>
            {
                if (result.button == MessageBox.ResultButton.Yes)
                {
                    if (dir == 0)
                    {
                        if (m_currentIndex > 0)
                            m_currentIndex--;
                    }
                    else
                    {
                        if (m_currentIndex < 3)
                            m_currentIndex++;
                    }
                    ResetButton();
                }
            });
        }
        else
        {
            // dir 0 lowers the index and any other dir raises it, clamped to 0..3.
            if (dir == 0)
            {
                if (m_currentIndex > 0)
                    m_currentIndex--;
            }
            else
            {
                if (m_currentIndex < 3)
                    m_currentIndex++;
            }
            ResetButton();
        }
    }

    public override void Selected(UnityEngine.UI.Button button)
    {
        base.Selected(button);
    }

    public override void Deselected()
    {
        base.Deselected();
    }
}
