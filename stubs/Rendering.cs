// A stand-in for the Unity engine's renderers, materials and UI, not Unity itself: nothing is drawn; each
// keeps the values the scripts set so that the host and the tests can read them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0, 1);
    }

    /// <summary>
    /// Sprite and Material here are made with a plain new, unlike Unity, where a Sprite comes from
    /// Sprite.Create and a Material needs a shader or another material.
    /// </summary>
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.GetValueOrDefault(name);
    }

    public class MaterialPropertyBlock
    {
        internal Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetFloat(string name, float value) => values[name] = value;

        public void SetColor(string name, Color value) => values[name] = value;

        public float GetFloat(string name) => values.TryGetValue(name, out var value) ? (float)value : 0;
    }

    public class Renderer : Component
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        /// <summary>Keeps a copy of the block's values, as Unity does.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock block) => properties = new Dictionary<string, object>(block.values);

        public void GetPropertyBlock(MaterialPropertyBlock block) => block.values = new Dictionary<string, object>(properties);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        public float startWidth, endWidth;

        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }

        public void SetPosition(int index, Vector3 position) => points[index] = position;

        public Vector3 GetPosition(int index) => points[index];

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class Canvas : Component { }
}

namespace UnityEngine.UI
{
    public class Image : Component { }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
