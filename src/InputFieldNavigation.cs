/*
 * While the InputField on this object is selected, pressing the custom input module's submit
 * button ends editing and moves the selection to the selector object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputFieldNavigation : MonoBehaviour
{
	public enum NavigationDirection
	{
		Down,
		Up
	}

	public GameObject selector;

	private NavigationDirection m_direction;

	private bool m_moved = true;

	private EventSystem system;

	private CustomInputModule m_customInputModel;

	private InputField m_inputField;

	private void Start()
	{
		// Update reads all three references, and Unity runs Start before the first Update.
		system = EventSystem.current;
		m_customInputModel = system.GetComponent<CustomInputModule>();
		m_inputField = GetComponent<InputField>();
	}

	public void Update()
	{
		float unscaledTime = Time.unscaledTime;
		// Without an InputField on this object the branch is skipped.
		if (system.currentSelectedGameObject == base.gameObject && Input.GetButtonDown(m_customInputModel.submitButton) && m_inputField)
		{
			m_inputField.DeactivateInputField();
			system.SetSelectedGameObject(selector);
		}
	}
}
