// Stands in for the Unity engine: materials, renderers, particles, skybox, sprites and the animator. Nothing is
// drawn; the state the scripts set and read is kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>A named placeholder material (the stand-in's own way to make one).</summary>
        public Material(string name) { this.name = name; }

        public Material(Material source)
        {
            name = source.name;
            foreach (KeyValuePair<string, float> f in source.floats) floats[f.Key] = f.Value;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
    }

    public class Renderer : Component
    {
        Material shared;
        bool ownInstance;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; ownInstance = false; }
        }

        /// <summary>
        /// This renderer's own copy, named like the source plus " (Instance)": made on the first read, or on
        /// assignment.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownInstance && shared != null) SetInstance(shared);
                return shared;
            }
            set { SetInstance(value); }
        }

        void SetInstance(Material source)
        {
            shared = new Material(source) { name = source.name + " (Instance)" };
            ownInstance = true;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class TrailRenderer : Renderer { }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class Skybox : Behaviour
    {
        public Material material { get; set; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public class Sprite : Object
    {
        /// <summary>A named placeholder sprite (the stand-in's own way to make one).</summary>
        public Sprite(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }
}
