using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// The game's input module: the standalone module's submit handling, plus the UI object under
	/// the mouse (MouseHovering) and the one the left button went down on and is still held
	/// (MousePressing), which the menus read to keep a highlight while the mouse is busy.
	/// </summary>
	public class CustomInputModule : StandaloneInputModule
	{
		public static GameObject MouseHovering;
		public static GameObject MousePressing;

		/// <summary>
		/// Last frame on which a submit still held from an earlier action is ignored (set by
		/// VInput.ResetInput).
		/// </summary>
		public static int LastSubmitFrame;

		/// <summary>
		/// Whether the mouse was driving the menus; the menus set it.
		/// </summary>
		public static bool PreviouslyMouseEnabled;

		private readonly List<RaycastResult> m_hits = new List<RaycastResult>();

		public override void Process()
		{
			UpdateMouse();
			if (Time.frameCount <= LastSubmitFrame && Input.GetButton(submitButton))
				return;
			base.Process();
		}

		private void UpdateMouse()
		{
			EventSystem system = eventSystem;
			m_hits.Clear();
			if (system != null)
			{
				var pointer = new PointerEventData(system);
				pointer.position = Input.mousePosition;
				system.RaycastAll(pointer, m_hits);
			}
			MouseHovering = m_hits.Count > 0 ? m_hits[0].gameObject : null;

			if (Input.GetMouseButtonDown(0))
				MousePressing = MouseHovering;
			else if (!Input.GetMouseButton(0))
				MousePressing = null;
		}
	}
}
