/*
 * Keeps the gameplay options buttons in step with GameplayOptions.Instance and controls which of
 * them are shown and selected. Open, called by the options screen, resets every button, shows the
 * season event button only in the main menu during a fixed window of days, hides the language
 * button and, without a mouse, selects the first button. Selection is delayed by a coroutine run
 * on Game.Instance, and OnDestroy stops it if it has not finished.
 */
using System;
using System.Collections;
using UnityEngine;

public class GuiGameplayOptions : MonoBehaviour
{
	[Header("Gameplay Options HUD")]
	public GuiSubtitlesButton subtitlesButton;
	public GuiHpBarButton hpBarButton;
	public GuiDamageNumberButton damageNumbersButton;
	public GuiLanguageButton languageButton;
	public GuiHelmDisplayButton helmDisplayButton;
	public GuiVibrationButton vibrationButton;
	public GuiDifficultyButton diffucultyButton;
	public GuiSeasonEventButton seasonEventButton;
	public GuiControllerSchemeButton controllerSchemeButton;
	
	[Header("Button selectors")]
	public GuiSelector subtitlesSelector;
	public GuiSelector hpBarSelector;
	public GuiSelector damageNumberSelector;
	public GuiSelector languageSelector;
	public GuiSelector helmDisplaySelector;
	public GuiSelector vibrationSelector;
	public GuiSelector difficultySelector;
	public GuiSelector seasonEventSelector;
	public GuiSelector controllerSchemeSelector;

    private IEnumerator m_coroutine = null;

	public void Awake()
	{
		// The language and controller scheme buttons may be unassigned here, so only those two are
		// checked.
		if (GameplayOptions.Instance)
		{
			subtitlesButton.ResetButton();
			hpBarButton.ResetButton();
			damageNumbersButton.ResetButton();
			helmDisplayButton.ResetButton();
			vibrationButton.ResetButton();
			diffucultyButton.ResetButton();
			seasonEventButton.ResetButton();
			if (languageButton)
			{
				languageButton.ResetButton();
			}
			if (controllerSchemeButton)
			{
				controllerSchemeButton.ResetButton();
			}
		}
	}

	public void Open()
	{
        if (GameplayOptions.Instance == null)
        {
            return;
        }

		subtitlesButton.ResetButton();
		hpBarButton.ResetButton();
		damageNumbersButton.ResetButton();
		helmDisplayButton.ResetButton();
		vibrationButton.ResetButton();
		diffucultyButton.ResetButton();
		controllerSchemeButton.ResetButton();
		
		if (GuiMainMenu.Instance)
		{
			// The season event button appears only from the main menu and only within a fixed span
			// of days across two months; otherwise it is hidden.
			if (DateTime.Now.Month == 10 && DateTime.Now.Day >= 22 || DateTime.Now.Month == 11 && DateTime.Now.Day <= 10)
			{
				seasonEventButton.ResetButton();
				seasonEventButton.gameObject.SetActive(true);
			}
			else
			{
				seasonEventButton.gameObject.SetActive(false);
			}
		}
		else
		{
			seasonEventButton.gameObject.SetActive(false);
		}

		languageButton.gameObject.SetActive(false);

		controllerSchemeSelector.gameObject.SetActive(true);

		DeselectButtons();
		// Buttons are pre-selected only for non-mouse navigation; SelectFirstButton checks this
		// again.
		if (Game.mouseEnabled == false)
		{
			SelectFirstButton();
		}

		Refresh();
	}

	public void DeselectButtons()
	{
		subtitlesSelector.Deselect();
		hpBarSelector.Deselect();
		damageNumberSelector.Deselect();
		helmDisplaySelector.Deselect();
		languageSelector.Deselect();
		vibrationSelector.Deselect();
		difficultySelector.Deselect();
		seasonEventSelector.Deselect();
        controllerSchemeSelector.Deselect();
    }

	public void SelectFirstButton()
	{
		if (Game.mouseEnabled)
		{
			return;
		}

		if (Game.Instance)
		{
			// The handle is kept so OnDestroy can stop the coroutine, which runs on Game.Instance
			// rather than on this object.
			m_coroutine = SelectButton();
			Game.Instance.StartCoroutine(m_coroutine);
        }
	}

	private IEnumerator SelectButton()
	{
		// Waits until the end of the frame so the selection happens after this frame's activation
		// changes.
		yield return new WaitForEndOfFrame();
        subtitlesButton.GetComponent<UnityEngine.UI.Button>().Select();
        m_coroutine = null;
	}

	void OnDestroy()
	{
		if (m_coroutine != null)
		{
			Game.Instance.StopCoroutine(m_coroutine);
		}
	}

	private void Refresh()
	{
		// Pulls the current values first so every button redraws from up-to-date settings.
		GameplayOptions.Instance.RefreshValues();
		subtitlesButton.ResetButton();
		hpBarButton.ResetButton();
		damageNumbersButton.ResetButton();
		helmDisplayButton.ResetButton();
		vibrationButton.ResetButton();
		diffucultyButton.ResetButton();
		seasonEventButton.ResetButton();
		controllerSchemeButton.ResetButton();
    }
}
