/*
 * Implements ISerialization with plain files: each save is name plus ".sav" holding raw bytes,
 * with a sibling ".meta" file holding SaveDetails as JSON. Load and Store use FileStream Begin/End
 * calls whose callbacks may run on another thread. Those callbacks queue their result events,
 * which Update later runs through UpdateActions, and clear the m_loading and m_saving flags that
 * IsLoadingDone and IsSavingDone report. Search, Exists and Delete run synchronously and call the
 * Serialization.Instance callbacks directly. Saves go to SaveDirectoryName, while loads and meta
 * files use LoadDirectoryName, which Initialize sets to the same default.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class StandaloneSerialization : ISerialization
{
    public void Initialize()
    {
        // Until this runs, LoadDirectoryName is null and load and meta paths begin with a bare
        // "/".
        m_loadDirectoryNameTestMap = DefaultLoadDirectoryName;
    }

    public void Update()
    {
        // Must be called regularly, as it is the only place queued load and save results are
        // delivered.
        UpdateActions();
    }

    public void Destroy()
    {
    }

    public void Delete(string saveName)
    {
        DoDelete(saveName);
    }

    public void Exists(string saveName)
    {
        DoExists(saveName);
    }

    public void Search(string searchPattern)
    {
        DoSearch(searchPattern);
    }

    public void Store(string saveName, byte[] finalData, SaveDetails details)
    {
        DoSave(saveName, finalData, details);
    }

    /// <summary>
    /// True means the file exists and the read has started; the data arrives later through
    /// OnSaveDataObtained once Update runs.
    /// </summary>
    public bool Load(string saveName)
    {
        return DoLoad(saveName);
    }

    public bool IsLoadingDone()
    {
        return !m_loading;
    }

    public bool IsStorageObtained()
    {
        return true;
    }

    public bool IsOwnedByUser()
    {
        return true;
    }

    public bool IsSavingDone()
    {
        return !m_saving;
    }

    public bool IsDeletingDone()
    {
        return !m_deleting;
    }

    public void Wipe()
    {
    }

    public const string SaveFileExtension = ".sav";
    public const string MetaFileExtension = ".meta";

    public static string SaveDirectoryName { get { return Application.persistentDataPath + saveDirectory; } }
    /// <summary>
    /// Can point reads at another folder; saves still go to SaveDirectoryName.
    /// </summary>
    public static string LoadDirectoryName { get { return m_loadDirectoryNameTestMap; } set { m_loadDirectoryNameTestMap = value; } }
    public static string DefaultLoadDirectoryName { get { return Application.persistentDataPath + saveDirectory; } }

    protected bool m_loading = false;
    protected bool m_saving = false;
    protected bool m_deleting = false;

    private static string m_loadDirectoryNameTestMap;

    /// <summary>
    /// Example: "slot1" becomes persistentDataPath + "/saves/slot1.sav".
    /// </summary>
    public static string GetSaveFileName(string name)
    {
        string filename = SaveDirectoryName;
        filename += "/";
        filename += name;
        filename += SaveFileExtension;

        return filename;
    }

    public static string GetLoadFileName(string name)
    {
        string filename = LoadDirectoryName;
        filename += "/";
        filename += name;
        filename += SaveFileExtension;
        return filename;
    }

    /// <summary>
    /// Built from LoadDirectoryName, so DoSave writes the meta file there even when that differs
    /// from the save folder.
    /// </summary>
    public static string GetMetaFileName(string name)
    {
        string filename = LoadDirectoryName;
        filename += "/";
        filename += name;
        filename += MetaFileExtension;
        return filename;
    }

    private IEnumerator SimulateSearch(string searchPattern)
    {
        // Waits a random 0.5 to 1.25 seconds of real time, unaffected by time scale, before
        // running the operation.
        float delay = UnityEngine.Random.Range(SimulationDelay.x, SimulationDelay.y);
        yield return new WaitForSecondsRealtime(delay);
        DoSearch(searchPattern);
    }

    private IEnumerator SimulateLoad(string saveName)
    {
        float delay = UnityEngine.Random.Range(SimulationDelay.x, SimulationDelay.y);
        yield return new WaitForSecondsRealtime(delay);
        DoLoad(saveName);
    }

    private IEnumerator SimulateSave(string saveName, byte[] finalData, SaveDetails details)
    {
        float delay = UnityEngine.Random.Range(SimulationDelay.x, SimulationDelay.y);
        yield return new WaitForSecondsRealtime(delay);
        DoSave(saveName, finalData, details);
    }

    private IEnumerator SimulateExists(string saveName)
    {
        float delay = UnityEngine.Random.Range(SimulationDelay.x, SimulationDelay.y);
        yield return new WaitForSecondsRealtime(delay);
        DoExists(saveName);
    }

    private IEnumerator SimulateDelete(string saveName)
    {
        float delay = UnityEngine.Random.Range(SimulationDelay.x, SimulationDelay.y);
        yield return new WaitForSecondsRealtime(delay);
        DoDelete(saveName);
    }

    /// <summary>
    /// Returns null when the file is missing or its JSON fails to parse; errors from reading the
    /// file are not caught.
    /// </summary>
    private SaveDetails TryGetSaveDetails(string fileName)
    {
        if (File.Exists(fileName))
        {
            string json = File.ReadAllText(fileName);
            SaveDetails details = null;
            try
            {
                details = JsonUtility.FromJson<SaveDetails>(json);
            }
            catch (Exception)
            {
            }
            return details;
        }

        return null;
    }

    private string GetMetaFileNameFromSaveFileName(string origFileName)
    {
        // Swaps only the extension, so ".../slot1.sav" becomes ".../slot1.meta" in the same
        // folder.
        return Path.ChangeExtension(origFileName, MetaFileExtension);
    }

    private void DoSearch(string searchPattern)
    {
        if (Directory.Exists(LoadDirectoryName))
        {
            DirectoryInfo loadDI = new DirectoryInfo(LoadDirectoryName);
            // Newest saves come first.
            List<FileInfo> files = loadDI.GetFiles().OrderByDescending(f => f.LastWriteTime).ToList();
            List<Serialization.FileMetaData> savenames = new List<Serialization.FileMetaData>();

            for (int i = 0; i < files.Count; ++i)
            {
                // Exact, case-sensitive comparison, so only ".sav" files are listed.
                if (files[i].Extension == SaveFileExtension)
                {
                    string saveName = Path.GetFileNameWithoutExtension(files[i].Name);
                    // Plain case-sensitive substring match: an empty pattern matches every save,
                    // and "auto" matches both "auto_1" and "myauto".
                    if (saveName.Contains(searchPattern))
                    {
                        Serialization.FileMetaData metaData = new Serialization.FileMetaData();
                        metaData.saveName = saveName;
                        string metaFileName = GetMetaFileNameFromSaveFileName(files[i].FullName);
                        // details is null when no readable meta file exists.
                        metaData.details = TryGetSaveDetails(metaFileName);
                        savenames.Add(metaData);
                    }
                }
            }

            if (Serialization.Instance.onSaveDataSearchFinished != null)
            {
                Serialization.Instance.onSaveDataSearchFinished(savenames);
            }
        }
        else if (Serialization.Instance.onSaveDataSearchFinished != null)
        {
            Serialization.Instance.onSaveDataSearchFinished(new List<Serialization.FileMetaData>());
        }
    }

    private bool DoLoad(string saveName)
    {
        var test = GetLoadFileName(saveName);
        if (File.Exists(test))
        {
            FileStream fs = File.OpenRead(test);
            // The whole file is read into one buffer sized from the stream length.
            byte[] readBuffer = new byte[fs.Length];
            m_loading = true;
            // The callback may run on another thread, so the result is queued for Update rather
            // than delivered directly.
            IAsyncResult reader = fs.BeginRead(readBuffer, 0, (int)fs.Length, asyncResult =>
            {
                int bytesRead = fs.EndRead(asyncResult);
                fs.Dispose();
                QueueEvent(() =>
                {
                    Serialization.Instance.OnSaveDataObtained(saveName,readBuffer);
                });
                // Cleared in the callback, possibly before Update delivers the data, so
                // IsLoadingDone can turn true before OnSaveDataObtained runs.
                m_loading = false;
            }, null);

            return true;
        }
        else
        {
            if (Serialization.Instance.onLoadError != null)
            {
                Serialization.Instance.onLoadError(saveName, Serialization.LoadError.SaveDoesNotExist);
            }
        }

        return false;
    }
    
    private void DoSave(string saveName, byte[] finalData, SaveDetails details)
    {
        if (!Directory.Exists(SaveDirectoryName))
        {
            Directory.CreateDirectory(SaveDirectoryName);
        }

        string filename = GetSaveFileName(saveName);        
        m_saving = true; 

        // FileMode.Create truncates an existing save of the same name.
        // The stream is closed by the write callback, once the asynchronous write has ended.
        FileStream file = new FileStream(filename, FileMode.Create, System.IO.FileAccess.Write, FileShare.None, finalData.Length, true);
        {
            file.BeginWrite(finalData, 0, finalData.Length, (asyncResult) =>
            {
                // The stream comes back through AsyncState, passed as the last BeginWrite
                // argument.
                FileStream f = (FileStream)asyncResult.AsyncState;
                f.EndWrite(asyncResult);
                f.Dispose();
                // Cleared before the saved event is queued, so IsSavingDone can turn true before
                // onSaveDataSaved is raised.
                m_saving = false;
                QueueEvent(() =>
                {
                    if (Serialization.Instance.onSaveDataSaved != null)
                    {
                        Serialization.Instance.onSaveDataSaved(saveName);
                    }
                });
            }, file);
        }

        // The meta JSON is written synchronously right after the data write begins, so it can
        // finish first; any failure is swallowed and the save goes on without details.
        try
        {
            string metaFileName = GetMetaFileName(saveName);
            string json = JsonUtility.ToJson(details);
            File.WriteAllText(metaFileName, json);
        }
        catch (Exception)
        {
        }
    }

    private void DoExists(string saveName)
    {
        // Checks the save folder, not LoadDirectoryName, and reports synchronously.
        string filename = GetSaveFileName(saveName);
        bool stat = File.Exists(filename);
        
        if (Serialization.Instance.onSaveDataExists != null)
        {
            Serialization.Instance.onSaveDataExists(saveName, stat);
        }
    }

    private void DoDelete(string saveName)
    {
        string filename = GetSaveFileName(saveName);
        m_deleting = false;
        if (File.Exists(filename))
        {
            File.Delete(filename);
            // Derived from the save path, so the meta file beside the deleted save is removed.
            string metaFileName = GetMetaFileNameFromSaveFileName(filename);
            if (File.Exists(metaFileName))
            {
                File.Delete(metaFileName);
            }
            // Success depends only on the .sav file; a missing meta file does not change it.
            if (Serialization.Instance.onSaveDataDeleted != null)
            {
                Serialization.Instance.onSaveDataDeleted(saveName, Serialization.DeleteResult.Success);
            }
        }
        else
        {
            if (Serialization.Instance.onSaveDataDeleted != null)
            {
                Serialization.Instance.onSaveDataDeleted(saveName, Serialization.DeleteResult.Failed);
            }
        }
    }

    protected void QueueEvent(Action action)
    {
        // Locked because I/O callbacks may queue from other threads while Update drains the queue.
        lock(m_queueLock)
        {
            m_queuedEvents.Add(action);
        }       
    }

    protected void UpdateActions()
    {
        // Actions are moved under the lock and run outside it, so I/O threads never wait on
        // handlers; anything queued meanwhile runs on the next Update.
        MoveQueuedEventsToExecuting();

        while(m_executingEvents.Count > 0)
        {
            var evnt = m_executingEvents[0];
            m_executingEvents.RemoveAt(0);
            evnt();
        }
    }

    private void MoveQueuedEventsToExecuting()
    {
        lock(m_queueLock)
        {
            while(m_queuedEvents.Count > 0)
            {
                // Taken from the front to keep events in queue order.
                var evnt = m_queuedEvents[0];
                m_executingEvents.Add(evnt);
                m_queuedEvents.RemoveAt(0);
            }
        }
    }

    private object m_queueLock = new object();
    private List<Action> m_queuedEvents = new List<Action>();
    private List<Action> m_executingEvents = new List<Action>();
    /// <summary>
    /// Appended directly to persistentDataPath, so it must start with a separator.
    /// </summary>
    public static string saveDirectory = "/saves";

    /// <summary>
    /// Lower and upper bounds, in seconds, for the Simulate delays.
    /// </summary>
    private static readonly Vector2 SimulationDelay = new Vector2(0.5f, 1.25f);
}
