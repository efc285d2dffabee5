// Stand-in for the Unity engine: textures, meshes, renderers, colliders, rigidbodies and audio.
// Nothing is drawn, simulated or heard; PlayOneShot writes a console line instead.
using System;
using StbImageSharp;

namespace UnityEngine
{
    /// <summary>
    /// A grid of colours; GetPixel's y = 0 is the bottom row, and coordinates wrap around.
    /// </summary>
    public class Texture2D : Object
    {
        private Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) => pixels[y % height * width + x % width];

        /// <summary>
        /// Decodes a PNG (or another format stb_image reads) into this texture.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult image = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha);
            width = image.Width;
            height = image.Height;
            pixels = new Color[width * height];
            for (int i = 0; i < pixels.Length; i++)
            {
                int at = ((height - 1 - i / width) * width + i % width) * 4;
                pixels[i] = new Color(image.Data[at] / 255f, image.Data[at + 1] / 255f, image.Data[at + 2] / 255f, image.Data[at + 3] / 255f);
            }
            return true;
        }
    }

    /// <summary>
    /// What a renderer draws with.
    /// </summary>
    public class Material : Object
    {
        public Texture2D mainTexture;
    }

    /// <summary>
    /// Draws its object when enabled.
    /// </summary>
    public class Renderer : Behaviour
    {
        public Material material = new Material();
    }

    /// <summary>
    /// Draws its object's mesh.
    /// </summary>
    public class MeshRenderer : Renderer { }

    /// <summary>
    /// Mesh data; only the UVs are kept.
    /// </summary>
    public class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }

    /// <summary>
    /// Holds its object's mesh.
    /// </summary>
    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    /// <summary>
    /// A collision shape; the host delivers its contacts with SendMessage.
    /// </summary>
    public class Collider : Behaviour { }

    /// <summary>
    /// What OnCollisionEnter is given: the other object.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) => gameObject = other;
    }

    /// <summary>
    /// A body's velocity; nothing moves it.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 linearVelocity;
        public float maxLinearVelocity = 1e16f;
    }

    /// <summary>
    /// A sound, known by its name.
    /// </summary>
    public class AudioClip : Object { }

    /// <summary>
    /// Plays clips: each one-shot is one console line with the clip and the pitch.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public void PlayOneShot(AudioClip clip) => Console.WriteLine($"[sound] {clip.name} (pitch {pitch})");
    }

    /// <summary>
    /// Muffles the sound while enabled.
    /// </summary>
    public class AudioLowPassFilter : Behaviour { }

    /// <summary>
    /// A data asset.
    /// </summary>
    public class ScriptableObject : Object { }
}
