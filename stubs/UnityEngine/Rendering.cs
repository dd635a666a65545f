// Stand-in for the Unity engine's renderers, sprites, camera, particle systems, GUI and gizmos; nothing is drawn, GUI labels are recorded (stubs/UnityEngine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }
        public Bounds bounds
        {
            get
            {
                var size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0);
                return new Bounds(new Vector3(size.x / 2 - pivot.x / pixelsPerUnit, size.y / 2 - pivot.y / pixelsPerUnit, 0), size);
            }
        }
        Sprite() { }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f) =>
            new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit };
        public static Sprite Blank(string name, float width, float height)
        {
            var s = Create(null, new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f));
            s.name = name;
            return s;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        /// <summary>
        /// Nothing is drawn in this stub, so turning a renderer off changes no other state here.
        /// </summary>
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public int sortingOrder;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                var sb = sprite.bounds; var t = transform;
                var b = new Bounds(t.TransformPoint(sb.min), Vector3.zero);
                b.Encapsulate(t.TransformPoint(new Vector3(sb.max.x, sb.min.y)));
                b.Encapsulate(t.TransformPoint(new Vector3(sb.min.x, sb.max.y)));
                b.Encapsulate(t.TransformPoint(sb.max));
                return b;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 16f / 9f;
        public Color backgroundColor = Color.black;
        static Camera cached;
        public static Camera main
        {
            get
            {
                if (cached != null && cached.isActiveAndEnabled && cached.CompareTag("MainCamera")) return cached;
                foreach (var c in Engine.live) if (c is Camera cam && cam.isActiveAndEnabled && cam.CompareTag("MainCamera")) return cached = cam;
                return null;
            }
        }
    }

    public class ParticleSystem : Component
    {
        [SerializeField] bool m_PlayOnAwake = true, m_Loop = true;
        [SerializeField] float m_Duration = 5, m_StartLifetime = 1;
        bool playing, wasActive;
        float started, aliveUntil;

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public bool playOnAwake { get => ps.m_PlayOnAwake; set => ps.m_PlayOnAwake = value; }
            public bool loop { get => ps.m_Loop; set => ps.m_Loop = value; }
            public float duration { get => ps.m_Duration; set => ps.m_Duration = value; }
            public float startLifetime { get => ps.m_StartLifetime; set => ps.m_StartLifetime = value; }
        }
        public MainModule main => new MainModule(this);

        public bool isPlaying => playing && (m_Loop || Time.time < started + m_Duration);
        public void Play() { if (isPlaying) return; playing = true; started = Time.time; aliveUntil = Math.Max(aliveUntil, started + m_Duration + m_StartLifetime); }
        public void Stop() { if (isPlaying) aliveUntil = Time.time + m_StartLifetime; playing = false; }
        public void Emit(int count) { if (count > 0) aliveUntil = Math.Max(aliveUntil, Time.time + m_StartLifetime); }
        public bool IsAlive() => isPlaying || Time.time < aliveUntil;

        internal override void Sync(bool active)
        {
            if (active && !wasActive && m_PlayOnAwake) Play();
            if (!active && wasActive) { playing = false; aliveUntil = 0; }
            wasActive = active;
        }
    }

    public class GUIStyleState { public Color textColor; }
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }
    public sealed class GUILayoutOption { }
    public static class GUILayout
    {
        internal static readonly List<string> drawn = new List<string>();
        // The labels drawn in the last frame's OnGUI calls.
        public static IReadOnlyList<string> Drawn => drawn;
        /// <summary>
        /// Only the text is recorded, and any style or layout options are ignored. Unity draws the
        /// label on screen.
        /// </summary>
        public static void Label(string text, params GUILayoutOption[] options) => drawn.Add(text);
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => drawn.Add(text);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// The body is empty, so nothing is drawn. Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}
