// Stand-in of the Unity engine: one reset of the services' state, for tests that want a clean slate
// (Input, the Random stream, Screen, Cursor, QualitySettings, Gizmos; PlayerPrefs are read again from
// their file under the current Application.persistentDataPath).
namespace UnityEngine.StandIn
{
    public static class StandInServices
    {
        public static void Reset()
        {
            StandInInput.Reset();
            Random.seed = 0;
            Screen.Reset();
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            QualitySettings.Reset();
            Gizmos.color = Color.white;
            Gizmos.matrix = Matrix4x4.identity;
            PlayerPrefs.Forget();
        }
    }
}
