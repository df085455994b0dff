/*
 * Plays localized voice lines by instantiating prefabs from Resources at VO/<language>/<name>, and
 * tracks each playing line in a dictionary keyed by that path. A text ID is resolved through
 * GFLanguageManager to a file, trying the current language first and the default language only
 * when the prefab is not found. High priority lines fade out playing Low lines. A High request
 * made while another High line plays is queued, but only when the queue is empty. Low requests are
 * dropped while any Low or High line plays. UpdateVoiceovers must be called every frame: it fades
 * sources, destroys finished ones, rebuilds the priority flags and starts one queued line once no
 * High line remains.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public static class VoiceoverManager
{
	public enum VoiceoverType
	{
		Bark,
		Dialogue
	}

	public enum Priority
	{
		Low,
		Normal,
		High
	}

	private static string VoiceoverPrefabsRoot = Application.dataPath + "/Resources/VO/";
	private static string VoiceoverSourcesRoot = Application.dataPath + "/Shadow/audio/voiceovers/";

	/// <summary>
	/// With volume 1 and a frame time of 1/60 s, each frame removes 1/12 of the volume, so a fading
	/// line is silent after 12 frames.
	/// </summary>
	private static float VoiceoverFadeTime = 0.2f;

	private class VoiceoverInfo
	{
		public AudioSource source;
		public Priority priority;
		public float fadeTime;
		public VoiceoverType voType;
	}

	private enum PlayVoiceoverResult
	{
		AlreadyPlaying,
		FileNotFound,
		MissingAudioSource,
		Ok,
		WillPlayLater,
		Ignored
	};

	private class VoiceoverQueueInfo
	{
		public string file;
		public string language;
		public Priority priority;
		public Vector3 position;
		public VoiceoverType voType;
	}

	/// <summary>
	/// Keyed by resource path, so the same line in the same language cannot play twice at once. The
	/// same line in another language has a different key.
	/// </summary>
	private static Dictionary<string, VoiceoverInfo> s_VoiceOvers = new Dictionary<string, VoiceoverInfo>();
	/// <summary>
	/// First-in first-out, and it holds at most one entry because requests are only enqueued when
	/// it is empty.
	/// </summary>
	private static Queue<VoiceoverQueueInfo> s_VoiceOverStack = new Queue<VoiceoverQueueInfo>();
	/// <summary>
	/// Both flags are set when a line starts and rebuilt from the still-playing sources in
	/// UpdateVoiceovers.
	/// </summary>
	private static bool s_anyLowPriorityPlaying = false;
	private static bool s_anyHighPriorityPlaying = false;

	/// <summary>
	/// Uses the same lookup and fallback as playback, but only loads the clip's audio data. An id
	/// of -1 does nothing.
	/// </summary>
	public static void PreloadVoiceover(int id)
	{
		if (id != -1)
		{
			GFLanguageManager.TranslatedObject translatedObject = GFLanguageManager.GetTranslatedObject(id);
			if (translatedObject == null)
			{
				return;
			}
			if (translatedObject.voiceOverFile == null)
			{
				return;
			}
			if (translatedObject.voiceOverFile.Length == 0)
			{
				return;
			}

			string file = Path.GetFileNameWithoutExtension(translatedObject.voiceOverFile);
			string path = "VO/" + GFLanguageManager.language + "/" + file;
			GameObject original = Resources.Load<GameObject>(path);
			if (original == null)
			{
				path = "VO/" + GFLanguageManager.defaultLanguage + "/" + file;
				original = Resources.Load<GameObject>(path);
			}
			if (original != null)
			{
				var audioSource = original.GetComponent<AudioSource>();
				if (audioSource)
				{
					var clip = audioSource.clip;
					clip.LoadAudioData();
				}
			}
		}
	}

	/// <summary>
	/// Returns the clip length in seconds, or 0 when the id is -1 or any step of the lookup finds
	/// nothing.
	/// </summary>
	public static float GetVoiceoverDuration(int textID)
	{
		if (textID != -1)
		{
			GFLanguageManager.TranslatedObject translatedObject = GFLanguageManager.GetTranslatedObject(textID);
			if (translatedObject == null)
			{
				return 0f;
			}
			if (translatedObject.voiceOverFile == null)
			{
				return 0f;
			}
			if (translatedObject.voiceOverFile.Length == 0)
			{
				return 0f;
			}

			string file = Path.GetFileNameWithoutExtension(translatedObject.voiceOverFile);
			string path = "VO/" + GFLanguageManager.language + "/" + file;
			GameObject original = Resources.Load<GameObject>(path);
			if (original == null)
			{
				path = "VO/" + GFLanguageManager.defaultLanguage + "/" + file;
				original = Resources.Load<GameObject>(path);
			}

			if (original == null)
			{
				return 0f;
			}

			var audioSource = original.GetComponent<AudioSource>();
			if (audioSource && audioSource.clip)
			{
				return audioSource.clip.length;
			}
		}

		return 0f;
	}

	/// <summary>
	/// Starts the line at the parent's position, then attaches it so it follows the parent. Returns
	/// null when nothing started, whether queued, ignored, a duplicate or missing.
	/// </summary>
	public static AudioSource PlayVoiceover(int textID, Transform parent, Priority priority = Priority.Normal, VoiceoverType voType = VoiceoverType.Dialogue)
	{
		var source = PlayVoiceover(textID, parent.position, priority, voType);
		if (source != null)
		{
			source.transform.SetParent(parent);
			source.transform.localPosition = Vector3.zero;
			source.transform.localRotation = Quaternion.identity;
		}
		return source;
	}

	public static AudioSource PlayVoiceover(int textID, Vector3 position, Priority priority = Priority.Normal, VoiceoverType voType = VoiceoverType.Dialogue)
	{
		if (textID != -1)
		{
			GFLanguageManager.TranslatedObject translatedObject = GFLanguageManager.GetTranslatedObject(textID);
			if (translatedObject == null)
			{
				return null;
			}
			if (translatedObject.voiceOverFile == null)
			{
				return null;
			}
			if (translatedObject.voiceOverFile.Length == 0)
			{
				return null;
			}

			PlayVoiceoverResult result;
			var src = _DoPlayVoiceover(translatedObject.voiceOverFile, GFLanguageManager.language, position, out result, priority, voType);
			// Only a missing prefab retries in the default language. AlreadyPlaying, WillPlayLater
			// and Ignored return null without a retry.
			if (result == PlayVoiceoverResult.FileNotFound)
			{
				src = _DoPlayVoiceover(translatedObject.voiceOverFile, GFLanguageManager.defaultLanguage, position, out result, priority, voType);
			}
			return src;
		}

		return null;
	}

	private static AudioSource _DoPlayVoiceover(string file, string language, Vector3 position, out PlayVoiceoverResult result, Priority priority, VoiceoverType voType)
	{
		AudioSource audioSource = null;
		string voiceoverFileName = Path.GetFileNameWithoutExtension(file);

		string path = "VO/" + language + "/" + voiceoverFileName;

		// Duplicates are rejected before any priority handling, so they are neither queued nor
		// faded.
		if (s_VoiceOvers.ContainsKey(path))
		{
			result = PlayVoiceoverResult.AlreadyPlaying;
			return null;
		}

		switch (priority)
		{
			case Priority.High:
				if (s_anyHighPriorityPlaying)
				{
					// A second High request while one is already queued is dropped but still
					// reports WillPlayLater.
					if (s_VoiceOverStack.Count == 0)
					{
						VoiceoverQueueInfo info = new VoiceoverQueueInfo();
						info.file = file;
						info.language = language;
						info.priority = priority;
						info.position = position;
						info.voType = voType;
						s_VoiceOverStack.Enqueue(info);
					}
					result = PlayVoiceoverResult.WillPlayLater;
					return null;
				}
				else
				{
					// Low lines are not stopped here. A nonzero fadeTime makes UpdateVoiceovers
					// fade and then stop them, while this High line starts in the same call.
					if (s_anyLowPriorityPlaying)
					{
						foreach (var voiceoverPair in s_VoiceOvers)
						{
							if (voiceoverPair.Value.source == null)
							{
								continue;
							}

							if (voiceoverPair.Value.priority != Priority.Low)
							{
								continue;
							}

							voiceoverPair.Value.fadeTime = VoiceoverFadeTime;
						}
					}
				}
				break;

			case Priority.Low:
				// Normal has no case, so it always goes ahead whatever else is playing.
				if (s_anyLowPriorityPlaying || s_anyHighPriorityPlaying)
				{
					result = PlayVoiceoverResult.Ignored;
					return null;
				}
				break;
		}

		GameObject original = Resources.Load<GameObject>(path);

		if (original == null)
		{
			result = PlayVoiceoverResult.FileNotFound;
			return null;
		}
		else
		{
			GameObject obj = (GameObject)GameObject.Instantiate(original, position, Quaternion.identity);
			obj.name = voiceoverFileName;
			audioSource = obj.GetComponent<AudioSource>();
			if (audioSource != null)
			{
				// Resets the instance so it starts from the beginning at full volume.
				audioSource.Stop();
				audioSource.volume = 1f;
				if (Script.dialogue.isDialogue || Script.cutscene.isCutscene)
				{
					// A spatialBlend of 0 makes the source 2D, so during dialogue or cutscenes it
					// is heard the same wherever the listener is.
					audioSource.spatialBlend = 0.0f;
				}

				audioSource.Play();

				var audioInfo = new VoiceoverInfo();
				audioInfo.source = audioSource;
				audioInfo.priority = priority;
				audioInfo.fadeTime = 0f;
				audioInfo.voType = voType;
				// Setting the flags right away means later requests in the same frame already see
				// this line.
				s_VoiceOvers.Add(path, audioInfo);

				switch (priority)
				{
					case Priority.High:
						s_anyHighPriorityPlaying = true;
						break;

					case Priority.Low:
						s_anyLowPriorityPlaying = true;
						break;
				}
			}
			else
			{
				// No entry is kept. PlayVoiceover does not fall back to the default language for
				// this result.
				GameObject.Destroy(obj);
				result = PlayVoiceoverResult.MissingAudioSource;
				return null;
			}
		}

		result = PlayVoiceoverResult.Ok;
		return audioSource;
	}

	public static void UpdateVoiceovers()
	{
		// Flags start false and are set again only by sources still playing after this pass.
		s_anyLowPriorityPlaying = false;
		s_anyHighPriorityPlaying = false;
		var keysToRemove = new List<string>();

		foreach (var voiceoverPair in s_VoiceOvers)
		{
			// Unity reports a destroyed object as null, so entries whose object was destroyed
			// elsewhere are dropped here.
			if (voiceoverPair.Value.source == null)
			{
				keysToRemove.Add(voiceoverPair.Key);
				continue;
			}

			AudioSource source = voiceoverPair.Value.source;
			if (source != null)
			{
				if (voiceoverPair.Value.fadeTime > 0f)
				{
					source.volume -= (Time.deltaTime / voiceoverPair.Value.fadeTime);
					if (source.volume <= 0f)
					{
						source.Stop();
					}
				}

				// A source that finished or was faded to silence is destroyed with its object.
				if (!source.isPlaying)
				{
					GameObject.Destroy(voiceoverPair.Value.source.gameObject);
					keysToRemove.Add(voiceoverPair.Key);
				}
				else
				{
					switch (voiceoverPair.Value.priority)
					{
						case Priority.High:
							s_anyHighPriorityPlaying = true;
							break;

						case Priority.Low:
							s_anyLowPriorityPlaying = true;
							break;
					}
				}
			}
		}
		// Removal happens after the loop because a Dictionary cannot be changed while it is
		// enumerated.
		foreach (string key in keysToRemove)
		{
			s_VoiceOvers.Remove(key);
		}
		if (!s_anyHighPriorityPlaying && s_VoiceOverStack.Count > 0)
		{
			var info = s_VoiceOverStack.Dequeue();
			PlayVoiceoverResult result;
			// The stored language is used as is, with no default-language fallback. The result is
			// not checked, so a request that fails again is dropped.
			_DoPlayVoiceover(info.file, info.language, info.position, out result, info.priority, info.voType);
		}
	}

	/// <summary>
	/// Stops every tracked source and forgets it, along with any queued line. The instantiated
	/// objects are not destroyed here.
	/// </summary>
	public static void StopAllVoiceovers()
	{
		foreach (var voiceoverPair in s_VoiceOvers)
		{
			if (voiceoverPair.Value.source == null)
			{
				continue;
			}

			AudioSource source = voiceoverPair.Value.source;
			source.Stop();
		}
		s_VoiceOvers.Clear();
		s_VoiceOverStack.Clear();
		s_anyHighPriorityPlaying = false;
		s_anyLowPriorityPlaying = false;
	}

	/// <summary>
	/// Removes only Bark entries. The priority flags stay as they are until the next
	/// UpdateVoiceovers.
	/// </summary>
	public static void StopAllBarkVoiceovers()
	{
		var keysToRemove = new List<string>();
		foreach (var voiceoverPair in s_VoiceOvers)
		{
			if (voiceoverPair.Value.source == null)
			{
				continue;
			}

			if (voiceoverPair.Value.voType == VoiceoverType.Bark)
			{
				AudioSource source = voiceoverPair.Value.source;
				source.Stop();
				keysToRemove.Add(voiceoverPair.Key);
			}
		}
		for(int i = 0; i < keysToRemove.Count; ++i)
		{
			s_VoiceOvers.Remove(keysToRemove[i]);
		}
	}

	/// <summary>
	/// Clears tracking only. The queue and the priority flags are left as they are.
	/// </summary>
	public static void ClearOnSceneDestroy()
	{
		s_VoiceOvers.Clear();
	}
}
