// Stand-in for the Unity engine's runtime services (not Unity's code): time, log, application,
// screen, resources, sprites, audio and the camera, with only the members that the game and its
// host call. Nothing is drawn or heard: audio keeps the time a clip plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
    public static class Time {
        /// <summary>Game time: each frame is a fixed step, so runs repeat.</summary>
        public static float time => (float)Engine.frameCount / Engine.FramesPerSecond;
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application {
        public static bool runInBackground { get; set; }
        public static void Quit() => Engine.quitRequested = true;
    }

    public static class Screen {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Resources {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// A GameObject is the prefab registered under path; a Sprite or an AudioClip is the file of
        /// that path, any extension, under the Resources folder beside the program.
        /// </summary>
        public static T Load<T>(string path) where T : Object {
            if (typeof(T) == typeof(GameObject)) return prefabs.TryGetValue(path, out GameObject prefab) ? prefab as T : null;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (typeof(T) == typeof(AudioClip)) return new AudioClip(file) as T;
            return new Sprite { name = Path.GetFileNameWithoutExtension(file) } as T;
        }
    }

    public class Sprite : Object { }

    public class AudioClip : Object {
        /// <summary>Reads the clip's length in seconds from its WAV header.</summary>
        internal AudioClip(string file) {
            name = Path.GetFileNameWithoutExtension(file);
            byte[] data = File.ReadAllBytes(file);
            int bytesPerSecond = 0;
            for (int chunk = 12; chunk + 8 <= data.Length; chunk += 8 + BitConverter.ToInt32(data, chunk + 4)) {
                string id = System.Text.Encoding.ASCII.GetString(data, chunk, 4);
                if (id == "fmt ") bytesPerSecond = BitConverter.ToInt32(data, chunk + 16);
                if (id == "data") length = (float)BitConverter.ToInt32(data, chunk + 4) / bytesPerSecond;
            }
        }

        public float length { get; }
    }

    public class SpriteRenderer : Component {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }

    public class AudioSource : Component {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        bool playingLoop;
        float clipEnd, oneShotEnd;

        /// <summary>True while a looping clip plays, or until the clip or one-shot last played has run out.</summary>
        public bool isPlaying => playingLoop || Time.time < Math.Max(clipEnd, oneShotEnd);

        public void Play() {
            playingLoop = clip != null && loop;
            clipEnd = clip != null ? Time.time + clip.length : 0;
        }

        public void PlayOneShot(AudioClip oneShot) {
            if (oneShot != null) oneShotEnd = Math.Max(oneShotEnd, Time.time + oneShot.length);
        }
    }

    /// <summary>An orthographic camera looking along z, its view centred on its position.</summary>
    public class Camera : Component {
        public float orthographicSize = 5;

        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.inScene).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float halfWidth => orthographicSize * Screen.width / Screen.height;

        public Vector3 ScreenToViewportPoint(Vector3 point) => new Vector3(point.x / Screen.width, point.y / Screen.height, point.z);

        public Vector3 WorldToScreenPoint(Vector3 point) => new Vector3(
            (point.x - transform.position.x + halfWidth) / (2 * halfWidth) * Screen.width,
            (point.y - transform.position.y + orthographicSize) / (2 * orthographicSize) * Screen.height);

        internal Vector3 ScreenToWorldPoint(Vector3 point) => new Vector3(
            transform.position.x + (point.x / Screen.width * 2 - 1) * halfWidth,
            transform.position.y + (point.y / Screen.height * 2 - 1) * orthographicSize);
    }
}
