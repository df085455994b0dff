using System;
using System.Collections.Generic;

public static partial class VikingSerialization
{
    /// <summary>
    /// The data of the current save format: the profile (its name, options and progress flags)
    /// and the game save that menus, maps and the party read (last scene, GameStats, quests,
    /// heroes, per-scene object states). One SaveData is what a ".sav" file holds.
    /// </summary>
    public static class Current
    {
        /// <summary>
        /// The profile's options. Volumes and gamma are steps 0..10; quality and vSync -1 mean
        /// "as the engine has it"; scaleIndex 20 is the unscaled view.
        /// </summary>
        [Serializable]
        public class Settings
        {
            public int master = 10;
            public int sound = 10;
            public int music = 10;
            public int voiceOver = 10;
            public int ambient = 10;
            public int gamma = 5;
            public int quality = -1;
            public int vSync = -1;
            public int framerateIndex = 0;
            public int antiAliasing = 0;
            public int resolution = 0;
            public int monitor = 0;
            public int scaleIndex = 20;
            public bool fullScreenMode = true;
            public bool confineMouseCursorEnabled = false;
            public bool subtitlesEnabled = true;
            public bool hpBarEnabled = true;
            public bool damageNumbersEnabled = true;
            public bool helmDisplayEnabled = true;
            public bool notificatorIconsEnabled = true;
            public bool detailedItemNotificatorEnabled = true;
            public bool swapMouseButtonsEnabled = false;
            public bool instantCastEnabled = false;
            public bool vibrationsEnabled = true;
            public bool halloweenEventEnabled = true;
            public int controllerLayout = 0;
            /// <summary>The key bindings as VInput.SaveBindings writes them; empty for the defaults.</summary>
            public string pcControls = string.Empty;

            public Settings()
            {
            }

            public Settings(Settings other)
            {
                if (other == null)
                {
                    return;
                }
                master = other.master;
                sound = other.sound;
                music = other.music;
                voiceOver = other.voiceOver;
                ambient = other.ambient;
                gamma = other.gamma;
                quality = other.quality;
                vSync = other.vSync;
                framerateIndex = other.framerateIndex;
                antiAliasing = other.antiAliasing;
                resolution = other.resolution;
                monitor = other.monitor;
                scaleIndex = other.scaleIndex;
                fullScreenMode = other.fullScreenMode;
                confineMouseCursorEnabled = other.confineMouseCursorEnabled;
                subtitlesEnabled = other.subtitlesEnabled;
                hpBarEnabled = other.hpBarEnabled;
                damageNumbersEnabled = other.damageNumbersEnabled;
                helmDisplayEnabled = other.helmDisplayEnabled;
                notificatorIconsEnabled = other.notificatorIconsEnabled;
                detailedItemNotificatorEnabled = other.detailedItemNotificatorEnabled;
                swapMouseButtonsEnabled = other.swapMouseButtonsEnabled;
                instantCastEnabled = other.instantCastEnabled;
                vibrationsEnabled = other.vibrationsEnabled;
                halloweenEventEnabled = other.halloweenEventEnabled;
                controllerLayout = other.controllerLayout;
                pcControls = other.pcControls;
            }

            // Volume steps as linear volume 0..1 (step 7 is 0.7).
            public float masterVolume { get { return master / 10f; } }
            public float soundVolume { get { return sound / 10f; } }
            public float musicVolume { get { return music / 10f; } }
            public float voiceOverVolume { get { return voiceOver / 10f; } }
            public float ambientVolume { get { return ambient / 10f; } }

            /// <summary>True when every option is the same; the option screens save only when not.</summary>
            public bool Equals(Settings other)
            {
                if (ReferenceEquals(other, null))
                {
                    return false;
                }
                return master == other.master && sound == other.sound && music == other.music
                    && voiceOver == other.voiceOver && ambient == other.ambient && gamma == other.gamma
                    && quality == other.quality && vSync == other.vSync && framerateIndex == other.framerateIndex
                    && antiAliasing == other.antiAliasing && resolution == other.resolution && monitor == other.monitor
                    && scaleIndex == other.scaleIndex && fullScreenMode == other.fullScreenMode
                    && confineMouseCursorEnabled == other.confineMouseCursorEnabled
                    && subtitlesEnabled == other.subtitlesEnabled && hpBarEnabled == other.hpBarEnabled
                    && damageNumbersEnabled == other.damageNumbersEnabled && helmDisplayEnabled == other.helmDisplayEnabled
                    && notificatorIconsEnabled == other.notificatorIconsEnabled
                    && detailedItemNotificatorEnabled == other.detailedItemNotificatorEnabled
                    && swapMouseButtonsEnabled == other.swapMouseButtonsEnabled
                    && instantCastEnabled == other.instantCastEnabled && vibrationsEnabled == other.vibrationsEnabled
                    && halloweenEventEnabled == other.halloweenEventEnabled && controllerLayout == other.controllerLayout
                    && (pcControls ?? string.Empty) == (other.pcControls ?? string.Empty);
            }

            public override bool Equals(object obj)
            {
                return Equals(obj as Settings);
            }

            public override int GetHashCode()
            {
                return master ^ (sound << 4) ^ (music << 8) ^ (voiceOver << 12) ^ (ambient << 16) ^ (gamma << 20);
            }
        }

        /// <summary>The player's profile: shown name, options, whether a game was started, play time in seconds.</summary>
        [Serializable]
        public class Profile
        {
            public string name = "Player";
            public Settings settings = new Settings();
            public bool hasProgress = false;
            public float playTime = 0f;

            /// <summary>
            /// Forgets the game played on this profile: no progress, no play time, and when it is
            /// the current profile, an empty game save. The options stay.
            /// </summary>
            public void ClearProgress()
            {
                hasProgress = false;
                playTime = 0f;
                if (s_data != null && ReferenceEquals(s_data.profile, this))
                {
                    SaveData empty = new SaveData();
                    empty.profile = this;
                    s_data = empty;
                    ForgetPendingRestores();
                }
            }
        }

        /// <summary>
        /// One save: the profile and the game. GameStats and quests are kept as the lists their own
        /// Serialize methods write; heroes and scene objects likewise, one list each.
        /// </summary>
        [Serializable]
        public class SaveData
        {
            public Profile profile = new Profile();
            public string lastSceneName = string.Empty;
            public SaveList gameStats;
            public SaveList quests;
            public PlayerBlock playerBlock = new PlayerBlock();
            public SceneBlock sceneBlock = new SceneBlock();

            /// <summary>The map the game was last saved in; empty when none was.</summary>
            public string GetLastSceneName()
            {
                return lastSceneName ?? string.Empty;
            }

            /// <summary>Fills what an older or partial file left out.</summary>
            internal void Complete()
            {
                if (profile == null) profile = new Profile();
                if (profile.settings == null) profile.settings = new Settings();
                if (lastSceneName == null) lastSceneName = string.Empty;
                if (playerBlock == null) playerBlock = new PlayerBlock();
                if (playerBlock.players == null) playerBlock.players = new List<PlayerBlock.Player>();
                if (playerBlock.usablePlayers == null) playerBlock.usablePlayers = new string[0];
                if (playerBlock.learnedPlayers == null) playerBlock.learnedPlayers = new string[0];
                if (playerBlock.bannedPlayers == null) playerBlock.bannedPlayers = new string[0];
                if (sceneBlock == null) sceneBlock = new SceneBlock();
                if (sceneBlock.scenes == null) sceneBlock.scenes = new Dictionary<string, Dictionary<string, SaveList>>();
                if (sceneBlock.fogOfWar == null) sceneBlock.fogOfWar = new Dictionary<string, string>();
            }

            /// <summary>The party (PlayerManager's lists) and each hero's own state by unique name.</summary>
            [Serializable]
            public class PlayerBlock
            {
                public string[] usablePlayers = new string[0];
                public string[] learnedPlayers = new string[0];
                public string[] bannedPlayers = new string[0];
                public List<Player> players = new List<Player>();

                [Serializable]
                public class Player
                {
                    public string uniqueName = string.Empty;
                    public bool isDead;
                    /// <summary>What the hero's PlayerController.Serialize wrote.</summary>
                    public SaveList data;
                }

                internal Player Find(string uniqueName)
                {
                    for (int i = 0; i < players.Count; i++)
                    {
                        if (players[i] != null && players[i].uniqueName == uniqueName)
                        {
                            return players[i];
                        }
                    }
                    return null;
                }

                internal Player FindOrAdd(string uniqueName)
                {
                    Player player = Find(uniqueName);
                    if (player == null)
                    {
                        player = new Player();
                        player.uniqueName = uniqueName;
                        players.Add(player);
                    }
                    return player;
                }
            }

            /// <summary>Per scene name: each saved object's state by its guid, and the minimap's fog of war (base64 of its Alpha8 bytes).</summary>
            [Serializable]
            public class SceneBlock
            {
                public Dictionary<string, Dictionary<string, SaveList>> scenes = new Dictionary<string, Dictionary<string, SaveList>>();
                public Dictionary<string, string> fogOfWar = new Dictionary<string, string>();

                /// <summary>
                /// Drops the kept state of a scene, so it starts fresh when next entered. The scene
                /// being played (activeSceneName) keeps its state.
                /// </summary>
                public void RemoveScene(string sceneName, string activeSceneName)
                {
                    if (string.IsNullOrEmpty(sceneName) || sceneName == activeSceneName)
                    {
                        return;
                    }
                    scenes.Remove(sceneName);
                    fogOfWar.Remove(sceneName);
                }

                internal Dictionary<string, SaveList> Get(string sceneName)
                {
                    Dictionary<string, SaveList> objects;
                    scenes.TryGetValue(sceneName ?? string.Empty, out objects);
                    return objects;
                }
            }
        }
    }
}
