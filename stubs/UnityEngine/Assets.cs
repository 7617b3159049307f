// Stand-in of the engine's TextAsset, AudioClip, Animation, ParticleSystem, WWW and attributes, written from their callers.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class TextAsset : Object {
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	public enum AnimationPlayMode { Stop, Queue }

	// Every clip plays for ClipLength seconds of game time; queued clips follow one another.
	public class Animation : Behaviour {
		public static float ClipLength = 1f;
		float end;
		[NonSerialized] List<(string clip, float end)> clips = new List<(string, float)>();
		public bool isPlaying { get { return Time.time < end; } }
		// The clip a player would see now, or null.
		public string playing { get { return clips.Find(c => Time.time < c.end).clip; } }
		public void Play(string clip) { Play(clip, AnimationPlayMode.Stop); }
		public void Play(string clip, AnimationPlayMode mode) {
			if (mode != AnimationPlayMode.Queue) Stop();
			end = Math.Max(end, Time.time) + ClipLength;
			clips.Add((clip, end));
		}
		public void Stop() { end = 0f; clips.Clear(); }
	}

	// Alive for Duration seconds of game time after it is created or played.
	public class ParticleSystem : Component {
		public static float Duration = 1f;
		[NonSerialized] float until = Time.time + Duration;
		public bool enableEmission = true;
		public void Play() { until = Time.time + Duration; }
		public void Play(bool withChildren) {
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) p.Play();
		}
		public bool IsAlive() { return Time.time < until; }
		public bool IsAlive(bool withChildren) {
			if (!withChildren) return IsAlive();
			foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) if (p.IsAlive()) return true;
			return false;
		}
	}

	public class WWWForm {
		internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? "")); }
	}

	// Posts the form over HTTP in the background; isDone once the answer (or an error) is in.
	public class WWW {
		static readonly HttpClient http = new HttpClient();
		readonly Task<string> task;
		public WWW(string url, WWWForm form) {
			task = Task.Run(async () => {
				using HttpResponseMessage r = await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
				if (!r.IsSuccessStatusCode) throw new HttpRequestException((int)r.StatusCode + " " + r.ReasonPhrase);
				return await r.Content.ReadAsStringAsync();
			});
		}
		public bool isDone { get { return task.IsCompleted; } }
		public string text { get { return task.IsCompletedSuccessfully ? task.Result : ""; } }
		public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : null; } }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
