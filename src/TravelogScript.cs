#if UNITY_EDITOR
using UnityEditor;
#endif
using System.IO;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TravelogScript : MonoBehaviour
{
    public GameObject ui;
    public IsometricCamera cameraMain;
    public InputField fpsInputField;
    public InputField folderInputField;
    public Text currentFps;
    public Text currentFolder;
    public GameObject errorInfo;

    private bool m_isRecording;
    private int m_fps = 30;
    private string m_folder = "ScreenshotFolder";
    private int m_startingRecordingFrame;
    private BezierSpline m_spline;
    public static bool isTravelogRecording = false;
    private TravelogActorsController[] actorsControllers;

    private bool _cameraMoving;


    public void OnDestroy()
    {
       isTravelogRecording = false;
    }

    // Use this for initialization
    public void Start()
    {
        actorsControllers = FindObjectsOfType<TravelogActorsController>();

        isTravelogRecording = true;
        m_isRecording = false;
        _cameraMoving = false;
        ui.SetActive(true);

        currentFps.text = m_fps.ToString();
        currentFolder.text = m_folder;

        fpsInputField.text = m_fps.ToString();
        folderInputField.text = m_folder;

        Track[] tracks = FindObjectsOfType<Track>();

        foreach (Track t in tracks)
        {
            if (t.name == "camera_travelog")
            {
                m_spline = t.GetComponent<BezierSpline>();
            }
        }

        if (m_spline == null)
        {
            foreach (Track t in tracks)
            {
                m_spline = t.GetComponent<BezierSpline>();
                break;
            }
        }

        if (m_spline == null)
        {
            Debug.LogError("No bezier spline with name camera_travelog found ! Recording will not work");
        }

        errorInfo.SetActive(m_spline == null);

        Time.timeScale = 1;
    }

    public void OnCsEnded(bool skipped)
    {
        m_isRecording = false;
        ui.SetActive(true);
        _cameraMoving = false;
    }

    // Update is called once per frame
    public void Update()
    {
        if (!ui.activeSelf)
        {
            if (Input.GetKeyDown(KeyCode.P) && m_spline != null)
            {
                if (!_cameraMoving) {
                    cameraMain.FollowCurve(m_spline, null, 1.0f, OnCsEnded);
                    _cameraMoving = true;
                }
                m_isRecording = true;
                m_startingRecordingFrame = Time.frameCount;
                ProcessActorsControllers();
                Debug.Log("Started recording to folder: " + Application.persistentDataPath + "/" + m_folder);
            }

            if (Input.GetKeyDown(KeyCode.U))
            {
                ui.SetActive(true);
                currentFps.text = m_fps.ToString();
                currentFolder.text = m_folder;

                fpsInputField.text = m_fps.ToString();
                folderInputField.text = m_folder;
            }

            

            if (m_spline && Input.GetKeyDown(KeyCode.K))
            {
                cameraMain.FollowCurve(m_spline, null, 1.0f, skipped => { _cameraMoving = false; });
                ProcessActorsControllers();
                _cameraMoving = true;
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.U))
            {
                OnSettingsDone();
            }
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            m_isRecording = false;
        }

        if (m_isRecording)
        {
            string filename = string.Format("{0}/{1:D04} shot.png", Application.persistentDataPath + "/" + m_folder, Time.frameCount - m_startingRecordingFrame);
            Application.CaptureScreenshot(filename);
        }
    }

    public void OnSettingsDone()
    {
        m_folder = folderInputField.text;
        m_fps = int.Parse(fpsInputField.text);

        if (!Directory.Exists(Application.persistentDataPath + "/" + m_folder))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/" + m_folder);
        }

        Time.timeScale = 1;
        Time.captureFramerate = m_fps;

        ui.SetActive(false);
    }

    public void OnQuit()
    {
        Application.Quit();
    }

    public void OnLoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }

    private void ProcessActorsControllers()
    {
        for (int i = 0; i < actorsControllers.Length; i++)
        {
            actorsControllers[i].PlayAnimation();
        }
    }
}
