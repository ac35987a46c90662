// Stands in for the Unity engine: sound (nothing is heard; plays are counted) and the handheld's vibration.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        /// <summary>How many times Play was called (the stand-in's own member).</summary>
        public int PlayCount;

        public void Play() { PlayCount++; }
    }

    public class AudioListener : Behaviour { }

    public class AudioClip : Object
    {
        /// <summary>A named placeholder clip (the stand-in's own way to make one).</summary>
        public AudioClip(string name) { this.name = name; }
    }

    public static class Handheld
    {
        /// <summary>How many times Vibrate was called (the stand-in's own member).</summary>
        public static int VibrateCount;

        public static void Vibrate() { VibrateCount++; }
    }
}
