// Stand-in for the Unity engine's built-in components (not Unity itself): nothing is drawn or heard here.
// A sound played prints its clip's name, unless the listener is paused.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>A fixed projection: 100 pixels a world unit, the screen's origin at the world's.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x / 100, position.y / 100, position.z);
    }

    public class Light : Behaviour { }

    public class Canvas : Behaviour { }

    public class AudioClip : Object { }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            if (!AudioListener.pause) Console.WriteLine("sound: " + clip.name);
        }

        public void Stop() { }
    }

    public class Rigidbody : Component
    {
        public bool freezeRotation;
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class SphereCollider : Collider { }

    public class Mesh : Object { }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
