// A stand-in for Unity's meshes, materials and textures: they hold what the game gives them, and
// nothing is drawn. A texture keeps its pixels and encodes them as PNG.
using System;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
        public Vector3[] normals { get; set; }

        public void RecalculateBounds()
        {
        }

        /// <summary>
        /// Empty in this stub, so the mesh keeps its own arrays; Unity replaces them with the
        /// merged meshes of combine.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine)
        {
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh => mesh;
    }

    public class MeshRenderer : Component
    {
        public Material material { get; set; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material(Shader shader) => name = shader.name;
        public Texture2D mainTexture { get; set; }
        public int renderQueue { get; set; }

        /// <summary>
        /// The property is dropped here; in Unity, SetFloat and SetColor store the value on the
        /// material.
        /// </summary>
        public void SetFloat(string property, float value)
        {
        }

        public void SetColor(string property, Color value)
        {
        }
    }

    public enum TextureFormat { RGB24 }

    public class Texture2D : Object
    {
        private readonly Color[] _pixels;
        public int width { get; }
        public int height { get; }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            _pixels = new Color[width * height];
        }

        public void SetPixel(int x, int y, Color color) => _pixels[y * width + x] = color;
        public Color GetPixel(int x, int y) => _pixels[y * width + x];

        public void Apply()
        {
        }

        /// <summary>Nothing is drawn, so the screen reads as black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (var y = 0; y < (int)source.height && destY + y < height; y++)
            for (var x = 0; x < (int)source.width && destX + x < width; x++)
                SetPixel(destX + x, destY + y, Color.black);
        }

        public byte[] EncodeToPNG()
        {
            var rgba = new byte[width * height * 4];
            for (var y = 0; y < height; y++)
            for (var x = 0; x < width; x++)
            {
                // PNG rows run top down; texture rows bottom up.
                var c = GetPixel(x, height - 1 - y);
                var i = (y * width + x) * 4;
                rgba[i] = ToByte(c.r);
                rgba[i + 1] = ToByte(c.g);
                rgba[i + 2] = ToByte(c.b);
                rgba[i + 3] = ToByte(c.a);
            }
            using var png = new MemoryStream();
            new ImageWriter().WritePng(rgba, width, height, ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }

        private static byte ToByte(float f) => (byte)Math.Round(Math.Clamp(f, 0f, 1f) * 255f);
    }
}
