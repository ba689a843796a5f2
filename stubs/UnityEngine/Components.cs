// Stands in for the Unity engine's rendering, animation, sound, UI and events: it keeps what is set and draws or plays nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material { public Color color = Color.white; }
    public class Renderer : Component { public Material material = new Material(); }
    public class SpriteRenderer : Renderer { public bool flipX; }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }

    // Keeps the parameters set, so that they can be read back.
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Prints clip and volume where Unity plays the clip; the tests read this text.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Console.WriteLine("Playing " + clip.name + " at " + volumeScale);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }
}
