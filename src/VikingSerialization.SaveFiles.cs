using System;
using System.Collections.Generic;
using System.Globalization;

public static partial class VikingSerialization
{
    /// <summary>
    /// What a save's file name tells: profile, slot, format version, when it was made, the text id
    /// of its map's name and the party mask. The name is "save_p0_s2_v1_t{ticks}_d{id}_u{mask}".
    /// </summary>
    public class SaveFileInfo
    {
        /// <summary>The save format this build writes.</summary>
        public const int APP_VERSION = 1;

        public string name;
        public int profileIndex;
        public int slotIndex;
        public int fileVersion;
        /// <summary>Text id of the map's display name (Scenes.GetSceneDisplayName); 0 when none.</summary>
        public int displayName;
        /// <summary>The party mask (Utils.GeneratePlayersMask) at saving time.</summary>
        public int userData;
        /// <summary>UTC ticks of the moment the save was made.</summary>
        public long timeCreated;

        public DateTime GetTimeCreated()
        {
            return new DateTime(timeCreated, DateTimeKind.Utc).ToLocalTime();
        }

        /// <summary>Reads the name; null when it is not a save name of this game.</summary>
        public static SaveFileInfo GetFromSaveName(string saveName)
        {
            if (string.IsNullOrEmpty(saveName))
            {
                return null;
            }
            string[] parts = saveName.Split('_');
            if (parts.Length != 7 || parts[0] != "save")
            {
                return null;
            }
            SaveFileInfo info = new SaveFileInfo();
            info.name = saveName;
            if (!ReadPart(parts[1], 'p', out info.profileIndex)
                || !ReadPart(parts[2], 's', out info.slotIndex)
                || !ReadPart(parts[3], 'v', out info.fileVersion)
                || !ReadPart(parts[5], 'd', out info.displayName)
                || !ReadPart(parts[6], 'u', out info.userData))
            {
                return null;
            }
            if (parts[4].Length < 2 || parts[4][0] != 't'
                || !long.TryParse(parts[4].Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out info.timeCreated)
                || info.timeCreated < DateTime.MinValue.Ticks || info.timeCreated > DateTime.MaxValue.Ticks)
            {
                return null;
            }
            return info;
        }

        internal static string MakeName(int profileIndex, int slotIndex, long ticks, int displayName, int userData)
        {
            return string.Format(CultureInfo.InvariantCulture, "save_p{0}_s{1}_v{2}_t{3}_d{4}_u{5}",
                profileIndex, slotIndex, APP_VERSION, ticks, displayName, userData);
        }

        private static bool ReadPart(string part, char key, out int value)
        {
            value = 0;
            return part.Length >= 2 && part[0] == key
                && int.TryParse(part.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        }
    }

    /// <summary>The saves known from the last search, kept up to date by saving and deleting.</summary>
    public class SaveFiles
    {
        internal readonly List<SaveFileInfo> m_files = new List<SaveFileInfo>();

        /// <summary>The known save of that name; null when there is no such file.</summary>
        public SaveFileInfo GetSaveInfo(string saveName)
        {
            for (int i = 0; i < m_files.Count; i++)
            {
                if (m_files[i].name == saveName)
                {
                    return m_files[i];
                }
            }
            return null;
        }

        /// <summary>The profile's newest save of any slot; null when it has none.</summary>
        public SaveFileInfo GetLastSavedInfo(int profileIndex)
        {
            return Newest(profileIndex, -1);
        }

        /// <summary>The profile's newest quick save; null when it has none.</summary>
        public SaveFileInfo GetQuickSavedInfo(int profileIndex)
        {
            return Newest(profileIndex, (int)SaveSlot.QuickSave);
        }

        /// <summary>The profile's saves, newest first (an empty list when none).</summary>
        public List<SaveFileInfo> GetSaveFilesForProfile(int profileIndex)
        {
            List<SaveFileInfo> result = new List<SaveFileInfo>();
            for (int i = 0; i < m_files.Count; i++)
            {
                if (m_files[i].profileIndex == profileIndex)
                {
                    result.Add(m_files[i]);
                }
            }
            result.Sort((a, b) => b.timeCreated.CompareTo(a.timeCreated));
            return result;
        }

        internal SaveFileInfo Newest(int profileIndex, int slotIndex)
        {
            SaveFileInfo newest = null;
            for (int i = 0; i < m_files.Count; i++)
            {
                SaveFileInfo info = m_files[i];
                if (info.profileIndex != profileIndex || (slotIndex >= 0 && info.slotIndex != slotIndex))
                {
                    continue;
                }
                if (newest == null || info.timeCreated > newest.timeCreated)
                {
                    newest = info;
                }
            }
            return newest;
        }

        internal void Add(SaveFileInfo info)
        {
            Remove(info.name);
            m_files.Add(info);
        }

        internal void Remove(string saveName)
        {
            m_files.RemoveAll(f => f.name == saveName);
        }
    }
}
