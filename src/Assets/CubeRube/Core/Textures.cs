using UnityEngine;

namespace Assets.CubeRube.Core
{
    /// <summary>
    /// The cube's texture: one solid tile a sticker colour, side by side, drawn from the palette.
    /// </summary>
    public static class Textures
    {
        private const int Tile = 4;
        /// <summary>Palette indexes in Colors, in tile order: Black, White, Green, Red, Yellow, Blue, Orange.</summary>
        private static readonly int[] Palette = { 0, 9, 5, 8, 10, 1, 11 };

        public static readonly Texture2D ColorTiled = Create();

        private static Texture2D Create()
        {
            var texture = new Texture2D(Tile * Palette.Length, Tile, TextureFormat.RGB24, false);
            for (int i = 0; i < Palette.Length; i++)
            for (int x = 0; x < Tile; x++)
            for (int y = 0; y < Tile; y++)
                texture.SetPixel(i * Tile + x, y, Colors.Get(Palette[i]));
            texture.Apply();
            return texture;
        }

        /// <summary>
        /// The uv corners of a tile, one pixel inside its edges so filtering stays in the tile: bottom
        /// right, bottom left, top right, top left, as AddQuad lays them on a face.
        /// </summary>
        public static Vector2[] Corners(int tile)
        {
            float u0 = (tile * Tile + 1f) / (Tile * Palette.Length);
            float u1 = (tile * Tile + Tile - 1f) / (Tile * Palette.Length);
            float v0 = 1f / Tile, v1 = (Tile - 1f) / Tile;
            return new[] { new Vector2(u1, v0), new Vector2(u0, v0), new Vector2(u1, v1), new Vector2(u0, v1) };
        }
    }

    public static class TextureColor
    {
        public static readonly Vector2[] Black = Textures.Corners(0);
        public static readonly Vector2[] White = Textures.Corners(1);
        public static readonly Vector2[] Green = Textures.Corners(2);
        public static readonly Vector2[] Red = Textures.Corners(3);
        public static readonly Vector2[] Yellow = Textures.Corners(4);
        public static readonly Vector2[] Blue = Textures.Corners(5);
        public static readonly Vector2[] Orange = Textures.Corners(6);
    }
}
