// Stand-in of Unity's event system: BaseInputModule, PointerInputModule and StandaloneInputModule (input turned into UI events).
namespace UnityEngine.EventSystems
{
    public abstract class BaseInputModule : UIBehaviour
    {
        protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

        // Called by the EventSystem once a frame while this module is its current one.
        public abstract void Process();
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    public class StandaloneInputModule : PointerInputModule
    {
        [SerializeField] private string m_SubmitButton = "Submit";

        public string submitButton { get { return m_SubmitButton; } set { m_SubmitButton = value; } }

        // The submit button sends a submit event to the selected object. Pointer events need a UI
        // raycast, which hits nothing here, so none are sent.
        public override void Process()
        {
            EventSystem system = eventSystem;
            if (system == null || system.currentSelectedGameObject == null)
                return;
            if (Input.GetButtonDown(m_SubmitButton))
                ExecuteEvents.Execute(system.currentSelectedGameObject, new BaseEventData(system), ExecuteEvents.submitHandler);
        }
    }
}
