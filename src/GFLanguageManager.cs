/*
 * Keeps the game's localized texts in static tables. It scans StreamingAssets/language for
 * language_<id>.xml files and picks a language id from the Steam game language, the files found
 * and allow_<id>.ini permission files. It then parses that file's Key and Actor elements into a
 * text table and an actor-name table. Lookups by integer id return formatted text, or a marker
 * string for unknown ids, and call Initialize lazily while nothing is loaded. ChangeLanguage
 * clears every table before reloading, so a failed load leaves empty tables and initialized false.
 */
using FullSerializer;
using Steamworks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;

public static class GFLanguageManager
{
	/// <summary>
	/// One parsed Key element; value keeps the raw %s and %d markers, which GetTextValue converts
	/// on every read.
	/// </summary>
	public class TranslatedObject 
	{
		public int id;
		public string value = string.Empty;
        /// <summary>
        /// Stays 0 when the actor attribute is missing or not an integer; GetActorTextValue uses it
        /// as a text id, GetActorNameValue as a key into the actor table.
        /// </summary>
        public int actorId;
        /// <summary>
        /// Read verbatim from the vofile attribute, and empty when that attribute is absent.
        /// </summary>
        public string voiceOverFile;
    }

    /// <summary>
    /// Named text ids. The ids of these texts are not in the sources, so they are placeholders
    /// that no text table entry has; GetText shows them as missing keys.
    /// </summary>
    public static class RID
    {
        public const int RESTRICTED_DIALOGUE_SKIP = -2;
    }

    /// <summary>
    /// Named text ids; placeholders as in RID.
    /// </summary>
    public static class TextId
    {
        public const int Skipper_Skip = -3;
    }

    private static string SuperSecret = "YOUR_API_SECRET";

    /// <summary>
    /// Three-letter ids that also appear in file names such as language_eng.xml. Chinese and
    /// ChineseTraditional share zho, and languages missing here, such as Italian, can never be
    /// picked from the system language.
    /// </summary>
    public readonly static Dictionary<SystemLanguage, string> LanguageIDs = new Dictionary<SystemLanguage, string>
    {
        { SystemLanguage.English, "eng" },
        { SystemLanguage.German, "deu" },
        { SystemLanguage.French, "fra" },
        { SystemLanguage.Spanish, "spa" },
        { SystemLanguage.Russian, "rus" },
        { SystemLanguage.ChineseSimplified, "zhs" },
        { SystemLanguage.Korean, "kor" },
        { SystemLanguage.Chinese, "zho" },
        { SystemLanguage.ChineseTraditional, "zho" },
        { SystemLanguage.Japanese, "jpn" },
    };

    /// <summary>
    /// Filled with a language id; the mere existence of allow_&lt;id&gt;.ini in the ini folder
    /// permits that language.
    /// </summary>
    public static readonly string AllowedLanguagesFile = "allow_{0}.ini";

    /// <summary>
    /// Only appended to, by GetAllowedLanguages; Initialize forces English when the chosen id is
    /// not in it, including when it is empty.
    /// </summary>
    private static List<string> AllowedLanguages = new List<string>();

    public static string languageFileDirectory = "language";

    /// <summary>
    /// Prefix of the string returned for unknown keys, e.g. key 5 gives "&lt;ik&gt; [5]".
    /// </summary>
    private static string InvalidKeyText = "<ik>";
    private static string _language = string.Empty;
    /// <summary>
    /// Exposed only through defaultLanguage; Initialize takes its English fallback from LanguageIDs
    /// instead.
    /// </summary>
    private static string _defaultLanguage = "eng";

    /// <summary>
    /// First is id, second is text itself.
    /// </summary>
    private static SortedDictionary<int, TranslatedObject> textDataBase = new SortedDictionary<int, TranslatedObject>();

    /// <summary>
    /// Actor id to display name; an Actor element repeating an id overwrites the earlier name.
    /// </summary>
    private static Dictionary<int, string> actorDataBase = new Dictionary<int, string>();

    private static bool initialized = false;

    private static string actualCategory = string.Empty, actualSection = string.Empty;

    public readonly static List<string> availableCategories = new List<string>();

    public static MultiMap<string, string> availableSections = new MultiMap<string, string>();

    /// <summary>
    /// Ids of every language_ file found, in the order the directory listing returned them; index 0
    /// is Initialize's last-resort choice.
    /// </summary>
    private static List<string> m_availableLanguages = new List<string>();

    /// <summary>
    /// Subset of the found ids that LanguageIDs knows.
    /// </summary>
    private static List<string> m_availableSupportedLanguages = new List<string>();

    public static List<string> availableLanguages
    {
        get { return m_availableLanguages; }
    }

    public static List<string> availableSupportedLanguages
    {
        get { return m_availableSupportedLanguages; }
    }

    public static bool IsInitialized
    {
        get { return initialized; }
    }

    /// <summary>Picks the best available language and loads it</summary>
    /// <returns>The initialization status</returns>
    public static bool Initialize()
    {
        // A second call returns false even though a language is loaded, so false means failure
        // only on the first call.
        if (initialized)
            return false;

        // Must precede GetAllowedLanguages, which only checks permission files for languages
        // already found on disk.
        GetAvailableLanguages();

        string LangueID = string.Empty;
        GetAllowedLanguages();
        if (LangueID == string.Empty)
        {
            // Try to get native system language
            SystemLanguage language = GetSystemLanguage();

            // Look if the game supports it
            string systemLanguageID = string.Empty;
            // Example: Steam reports german, giving German and deu; deu is kept only if
            // language_deu.xml was found, otherwise eng is used. Italian has no LanguageIDs entry,
            // so TryGetValue fails and eng is chosen.
            if (language != SystemLanguage.Unknown && LanguageIDs.TryGetValue(language, out systemLanguageID) && IsLanguageSupported(systemLanguageID))
            {
                LangueID = systemLanguageID;
            }
            else
            {
                // Set to English
                LangueID = LanguageIDs[SystemLanguage.English];
            }

            // Look if the demo version allow this language
            bool isOk = false;
            // A language without an allow_<id>.ini file is then replaced by English as well.
            foreach (string language2 in AllowedLanguages)
            {
                if (LangueID == language2)
                {
                    isOk = true;
                    break;
                }
            }

            // If it's not ok, force
            if (isOk == false)
            {
                // Set to English
                LangueID = LanguageIDs[SystemLanguage.English];
            }
        }

        // Load all found languages, until one parses, ordered by priority
        foreach (string language in m_availableLanguages)
        {
            // ChangeLanguage can still fail to load the matched file, leaving initialized false
            // for the fallback below.
            if (language == LangueID)
            {
                ChangeLanguage(language);
                break;
            }
        }

        // If it's not found yet, load any language availble if it was not initiazed before
        if (!initialized && m_availableLanguages.Count > 0)
        {
            // Last resort: the first file found, whatever its language, used only if everything
            // before failed.
            ChangeLanguage(m_availableLanguages[0]);
        }

        // Return language initializing status
        return initialized;
    }

    /// <summary>
    /// Builds each permission path from Application.dataPath plus a fixed
    /// StreamingAssets/language/ini folder rather than from streamingAssetsPath; any exception is
    /// logged and leaves the list as filled so far.
    /// </summary>
    private static void GetAllowedLanguages()
    {
        try
        {
            foreach (string language in m_availableLanguages)
            {
                string filePath = Application.dataPath + "/StreamingAssets/language/ini/" + String.Format(AllowedLanguagesFile, language);
                if (File.Exists(filePath))
                {
                    AllowedLanguages.Add(language);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError("An error occured during reading allowed languages: " + e.ToString());
        }
    }

    /// <summary>
    /// Coroutine that issues a GET and polls once per real-time second until the request completes;
    /// the response is never read.
    /// </summary>
    static IEnumerator _EntryHitAsync(string url)
    {
        var req = UnityEngine.Networking.UnityWebRequest.Get(url);
        req.Send();
        while (!req.isDone)
            yield return new WaitForRealSeconds(1.0f);
    }

    /// <summary>
    /// URL builders for the translation server: each joins the host, an endpoint path and the
    /// language id, plus a since timestamp or entry id where taken, into a slash-terminated path;
    /// fallback appends the query ?fb=1.
    /// </summary>
    static string _BuildDownloadURL(string host, string language, bool fallback = false)
    {
        var superSecret = "YOUR_API_SECRET";
        return "http://" + host + "/api/export/" + superSecret + "/" + language + "/" + (fallback ? "?fb=1" : string.Empty);
    }

    static string _BuildModifiedSinceURL(string host, string language, UInt64 since)
    {
        return "http://" + host + "/api/modified-since/" + SuperSecret + "/" + language + "/" + since + "/";
    }

    static string _BuildExportDeltasURL(string host, string language, UInt64 since, bool fallback)
    {
        return "http://" + host + "/api/export-deltas/" + SuperSecret + "/" + language + "/" + since + "/" + (fallback ? "?fb=1" : string.Empty);
    }

    static string _BuildHeatHitURL(string host, string language, int entryId)
    {
        return "http://" + host + "/api/entry-hit/" + SuperSecret + "/" + language + "/" + entryId + "/";
    }

    static string _DefaultHost()
    {
        return "203.0.113.10:5050";
    }

    /// <summary>
    /// Absolute path of a language file under streamingAssetsPath, ending in
    /// language_&lt;id&gt;.xml; _GenerateUnityPath gives the same file relative to the project
    /// root.
    /// </summary>
    static string _GenerateFilePath(string language)
    {
        var basePath = string.Format("{0}/language_{1}", languageFileDirectory, language);
        return System.IO.Path.Combine(Application.streamingAssetsPath, basePath) + ".xml";
    }

    static string _GenerateUnityPath(string language)
    {
        return string.Format("Assets/StreamingAssets/{0}/language_{1}.xml", languageFileDirectory, language);
    }

    /// <summary>
    /// Expects JSON with an xml field holding base64, decodes it and writes the bytes over the
    /// language file. Input without that field does nothing, and invalid base64 throws
    /// FormatException before the try block.
    /// </summary>
    static void _ReplaceWithNewLanguage(string language, string data)
    {
        fsData serialized = fsJsonParser.Parse(data);
        fsData xmlBlob;
        if (serialized.AsDictionary.TryGetValue("xml", out xmlBlob))
        {
            var b64 = xmlBlob.AsString;
            // decode the base64 blob, write it to disk.
            byte[] binary = Convert.FromBase64String(b64);
            var filePath = _GenerateFilePath(language);
            try
            {
                // Truncate opens only an existing file; if it is missing or cannot be opened, the
                // exception is swallowed and nothing is written.
                System.IO.FileStream writer = System.IO.File.Open(filePath, System.IO.FileMode.Truncate, System.IO.FileAccess.Write);
                writer.Write(binary, 0, binary.Length);
                writer.Close();
            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Example: language_eng.xml and language_eng.xml.meta yield one entry, eng, because .meta
    /// files are skipped and only the last extension is stripped; a file such as language_eng.txt
    /// would also add eng.
    /// </summary>
    static void GetAvailableLanguages()
    {
        m_availableLanguages.Clear();
        m_availableSupportedLanguages.Clear();

        string prefix = "language_";

        DirectoryInfo info = new DirectoryInfo(System.IO.Path.Combine(Application.streamingAssetsPath, languageFileDirectory));
        FileInfo[] fileInfo = info.GetFiles("*.*");

        foreach (FileInfo info2 in fileInfo)
        {
            string extension = info2.Extension;
            if (extension != ".meta")
            {
                string name = Path.GetFileNameWithoutExtension(info2.Name);
                if (name.StartsWith(prefix))
                {
                    string language = name.Substring(prefix.Length);
                    m_availableLanguages.Add(language);

                    if (LanguageIDs.ContainsValue(language))
                    {
                        m_availableSupportedLanguages.Add(language);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears all tables and state before parsing, then marks the manager initialized after
    /// ReadElements even when that method caught a parse error. Empty content leaves initialized
    /// false, and malformed XML throws out of _LoadLanguageXML to the caller.
    /// </summary>
    static void LoadResources()
    {
        // Reset all the values
        initialized = false;
        textDataBase.Clear();
        actorDataBase.Clear();
        actualCategory = string.Empty;
        actualSection = string.Empty;
        availableCategories.Clear();
        availableSections.Clear();

        // Load language
        System.Xml.XmlDocument dataXMLP = _LoadLanguageXML(_language);
        if (dataXMLP == null)
            return;

        // Parse and read the XML structure
        ReadElements(dataXMLP);

        // Initialization complete
        initialized = true;
    }

    static System.Xml.XmlDocument _LoadLanguageXML(string lang)
    {
        var basePath = string.Format("{0}/language_{1}", languageFileDirectory, lang);

        string data = string.Empty;
        var pathXML = "file://" + System.IO.Path.Combine(Application.streamingAssetsPath, basePath) + ".xml";
        var www = new WWW(pathXML);
        while (!www.isDone) { }
        data = www.text;

        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
        xmlDoc.XmlResolver = null;
        TextReader textReader = new StringReader(data);

        // Test the content
        int nextChar = textReader.Peek();
        if (nextChar < 0)
        {
            // Empty file
            return null;
        }
        else if (nextChar == 65279)
        {
            // Skip UTF-8 BOM char as it's been translated to the anti-ASCII, byte-order-mark char).
            textReader.Read();
        }

        System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader(textReader);
        // External resources such as DTDs are resolved neither by the document nor by the reader.
        reader.XmlResolver = null;

        // Load the XML file
        xmlDoc.Load(reader);

        // Return the xml document
        return xmlDoc;
    }

    static void ReadElements(System.Xml.XmlDocument reader)
    {
        try
        {
            // Select all key (id + text)
            System.Xml.XmlNodeList keys = reader.DocumentElement.SelectNodes("//Key");
            // XPath //Key finds Key elements at any depth; a duplicate id makes _ImportKey throw,
            // which ends the whole import, actors included, at the catch below.
            foreach (System.Xml.XmlElement element in keys)
            {
                // Import the key
                _ImportKey(element);
            }

            // Import Actors
            System.Xml.XmlNodeList actors = reader.DocumentElement.SelectNodes("//Actor");
            foreach (System.Xml.XmlElement element in actors)
            {
                // Import the key
                _ImportActor(element);
            }
        }
        catch (System.Exception e)
        {
            // Errors go to Console rather than the Unity log and are not rethrown.
            Console.WriteLine("Parsing XML language resource file: " + e.Message);
        }
    }

    /// <summary>
    /// Walks elements depth-first and imports a child's descendants before the child itself; text,
    /// comments and other tags are passed over.
    /// </summary>
    static void _RecurseIntoNodes(System.Xml.XmlNode node)
    {
        foreach (System.Xml.XmlNode childNode in node.ChildNodes)
        {
            var child = childNode as System.Xml.XmlElement;
            if (child == null)
                continue;

            _RecurseIntoNodes(child);

            if (child.Name == "Key")
            {
                _ImportKey(child);
            }
            else if (child.Name == "Actor")
            {
                _ImportActor(child);
            }
            // silently ignore any other type of tag.
        }
    }

    /// <summary>
    /// Skips elements whose id is not an integer; a missing name attribute stores an empty string,
    /// which GetActorNameValue treats as failure.
    /// </summary>
    static void _ImportActor(System.Xml.XmlElement el)
    {
        string _id = el.GetAttribute("id");
        int id = 0;
        if (!int.TryParse(_id, out id))
            return;

        string name = el.GetAttribute("name");
        actorDataBase[id] = name;
    }

    /// <summary>
    /// Skips Key elements without an integer id; textDataBase.Add throws on a repeated id, unlike
    /// the indexer used for actors.
    /// </summary>
    static void _ImportKey(System.Xml.XmlElement el)
    {
        int id;
        if (!int.TryParse(el.GetAttribute("id"), out id))
            return;

        // Create a translated object class
        TranslatedObject translatedObject = new TranslatedObject();
        translatedObject.id = id;
        // Only trailing line feeds are removed; trimming stops at any other character, such as a
        // carriage return.
        translatedObject.value = el.GetAttribute("text").TrimEnd(new char[] { '\n' });
        int actor = -1;
        if (int.TryParse(el.GetAttribute("actor"), out actor))
        {
            translatedObject.actorId = actor;
        }
        translatedObject.voiceOverFile = el.GetAttribute("vofile");

        // Add it to the header's list
        textDataBase.Add(translatedObject.id, translatedObject);
    }

    /// <summary>
    /// Turns printf markers into numbered .NET placeholders, numbering by marker kind in the fixed
    /// order %s%%, %d%%, %d, %s rather than by position. Example: "%s hits for %d%%" becomes "{1}
    /// hits for {0}", and the literal percent after %d is dropped.
    /// </summary>
    static string GetCSharpFormatedString(string formated)
    {
        int id = -1;
        int idx = -1;

        // %s%% => {"id"}
        while ((idx = formated.IndexOf("%s%%")) != -1)
        {
            formated = formated.Substring(0, idx) + "{" + (++id) + "}" + formated.Substring(idx + 4, formated.Length - (idx + 4));
        }

        // %d%% => {"id"}
        while ((idx = formated.IndexOf("%d%%")) != -1)
        {
            formated = formated.Substring(0, idx) + "{" + (++id) + "}" + formated.Substring(idx + 4, formated.Length - (idx + 4));
        }

        // %d => {"id"}
        while ((idx = formated.IndexOf("%d")) != -1)
        {
            formated = formated.Substring(0, idx) + "{" + (++id) + "}" + formated.Substring(idx + 2, formated.Length - (idx + 2));
        }

        // %s => {"id"}
        while ((idx = formated.IndexOf("%s")) != -1)
        {
            formated = formated.Substring(0, idx) + "{" + (++id) + "}" + formated.Substring(idx + 2, formated.Length - (idx + 2));
        }

        // Return the formated text
        return formated;
    }

    /// <summary>
    /// Checks the ids found on disk, not LanguageIDs.
    /// </summary>
    private static bool IsLanguageSupported(string languageName)
    {
        foreach (string language in m_availableLanguages)
        {
            if (language == languageName)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the SystemLanguage of the first allowed id other than eng that LanguageIDs knows, or
    /// English if there is none.
    /// </summary>
    private static SystemLanguage _GetBasedOnAllowed()
    {
        foreach (var ev in AllowedLanguages)
        {
            if (ev == LanguageIDs[SystemLanguage.English])
                continue;

            foreach (var k in LanguageIDs.Keys)
            {
                if (LanguageIDs[k] == ev)
                {
                    return k;
                }
            }
        }

        return SystemLanguage.English;
    }

    /// <summary>
    /// Falls back to English when Steam is not initialized, reports a language missing from this
    /// switch, or throws; both korean and koreana map to Korean.
    /// </summary>
    private static SystemLanguage GetSystemLanguage()
    {
        try
        {
            // Test if the game supports Steam
            if (SteamNetworkPlatform.Initialized == false)
            {
                return SystemLanguage.English;
            }

            // Select if the game supports the Steam language
            switch (SteamApps.GetCurrentGameLanguage())
            {
                case "english":
                    return SystemLanguage.English;
                case "french":
                    return SystemLanguage.French;
                case "italian":
                    return SystemLanguage.Italian;
                case "german":
                    return SystemLanguage.German;
                case "spanish":
                    return SystemLanguage.Spanish;
                case "russian":
                    return SystemLanguage.Russian;
                case "polish":
                    return SystemLanguage.Polish;
                case "korean":
                    return SystemLanguage.Korean;
                case "koreana":
                    return SystemLanguage.Korean;
                case "schinese":
                    return SystemLanguage.ChineseSimplified;
                case "tchinese":
                    return SystemLanguage.ChineseTraditional;

                // No translation to "chinese" in GC.
                case "chinese":
                    return SystemLanguage.Chinese;
                // also no translation to czech
                case "czech":
                    return SystemLanguage.Czech;
                // also no translation to japanese
                case "japanese":
                    return SystemLanguage.Japanese;

                // If the game does'nt support Steam language
                default:
                    return SystemLanguage.English;
            }
        }
        catch (Exception)
        {
            return SystemLanguage.English;
        }
    }

    /// <summary>
    /// Parse a value integer. Value must have this format: #{ID}
    /// </summary>
    /// <returns>The parsed id.</returns>
    /// <param name="value">Value.</param>
    static int ParseID(string value)
    {
        // Example: "#42" gives 42, "#abc" gives 0 because TryParse zeroes its output on failure,
        // and "42" gives -1.
        if (value.StartsWith("#"))
        {
            // Parse value as int
            value = value.Remove(0, 1);
            int id;
            Int32.TryParse(value, out id);
            return id;
        }

        // No actionid found
        return -1;
    }

    /// <summary>
    /// Gets the text value.
    /// </summary>
    /// <returns>The text value.</returns>
    /// <param name="key">Key.</param>
    public static string GetTextValue(int key)
    {
        // Behaviour: if key is not found first time, try to search current value again after init (just in case)

        TranslatedObject translatedObject;
        // Found ids come back converted by GetCSharpFormatedString, ready for string.Format.
        if (textDataBase.TryGetValue(key, out translatedObject))
        {
            return GetCSharpFormatedString(translatedObject.value);
        }

        // Short-circuits: Initialize runs only while nothing is loaded, and the second lookup only
        // if it reports success.
        if (!initialized && Initialize() && textDataBase.TryGetValue(key, out translatedObject))
        {
            return GetCSharpFormatedString(translatedObject.value);
        }

        // Invalid key
        return string.Format("{0} [{1}]", InvalidKeyText, key);
    }

    public static string GetText(int key)
    {
        return GetTextValue(key);
    }

    /// <summary>
    /// Treats the key's actorId as another text id, so the result is that text, or the invalid-key
    /// marker for the actorId (0 by default) when it is missing.
    /// </summary>
    public static string GetActorTextValue(int key)
    {
        // Behaviour: if key is not found first time, try to search current value again after init (just in case)

        TranslatedObject translatedObject;
        if (textDataBase.TryGetValue(key, out translatedObject))
        {
            return GetTextValue(translatedObject.actorId);
        }

        if (!initialized && Initialize() && textDataBase.TryGetValue(key, out translatedObject))
        {
            return GetTextValue(translatedObject.actorId);
        }

        // Invalid key
        return string.Format("{0} [{1}]", InvalidKeyText, key);
    }

    /// <summary>
    /// Reports success false with an empty name when the key is unknown, its actorId has no actor,
    /// or the stored name is empty.
    /// </summary>
    public static string GetActorNameValue(int key, out bool success)
    {
        // Behaviour: if key is not found first time, try to search current value again after init (just in case)

        TranslatedObject translatedObject;
        textDataBase.TryGetValue(key, out translatedObject);

        if (!initialized && Initialize())
        {
            textDataBase.TryGetValue(key, out translatedObject);
        }

        if (translatedObject == null || !actorDataBase.ContainsKey(translatedObject.actorId))
        {
            success = false;
            return string.Empty;
        }

        string name = actorDataBase[translatedObject.actorId];
        if (String.IsNullOrEmpty(name))
        {
            success = false;
            return string.Empty;
        }

        success = true;
        return name;
    }

    /// <summary>
    /// Returns the stored object itself with its value unconverted, or null; callers that change it
    /// change the table.
    /// </summary>
    public static TranslatedObject GetTranslatedObject(int key)
    {
        TranslatedObject translatedObject;
        if (textDataBase.TryGetValue(key, out translatedObject))
        {
            return translatedObject;
        }

        if (!initialized && Initialize() && textDataBase.TryGetValue(key, out translatedObject))
        {
            return translatedObject;
        }

        // Invalid key => no translated string
        return null;
    }

    /// <summary>
    /// Change the language.
    /// </summary>
    /// <param name="language">Language.</param>
    public static void ChangeLanguage(string language)
    {
        // Sets the id before LoadResources, which reads it to locate the file; the previous
        // language's tables are cleared even if the new one fails to load.
        _language = language;
        LoadResources();
    }

    /// <summary>
    /// Get the SystemLanguage from an LanguageId
    /// for exampe: eng = SystemLanguage.English
    /// </summary>
    /// <param name="langId"></param>
    public static SystemLanguage GetSystemLanguageFromId(string langId)
    {
        // Linear search of LanguageIDs by value; for zho it returns whichever of Chinese and
        // ChineseTraditional the enumeration yields first, and unknown ids give Unknown.
        foreach (var k in LanguageIDs)
        {
            if (k.Value == langId)
            {
                return k.Key;
            }
        }

        return SystemLanguage.Unknown;
    }

    // ########## GETTERS AND SETTERS

    /// <summary>
    /// Gets or sets the language. (Value like "eng", "deu", "spa", ...)
    /// </summary>
    /// <value>The language.</value>
    public static string language
    {
        get { return _language; }
        // Only stores the id; texts stay those of the previously loaded language until
        // ChangeLanguage runs.
        set { _language = value; }
    }

    public static string defaultLanguage
    {
        get { return _defaultLanguage; }
    }

    public static SortedDictionary<int, TranslatedObject> GetTextDataBase()
    {
        // Hands out the live table, not a copy, so callers see every later reload and can alter
        // it.
        return textDataBase;
    }
}
