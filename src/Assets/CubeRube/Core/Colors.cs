/*
 * Holds a fixed palette of fourteen colors that callers fetch by position.
 */
using UnityEngine;

namespace Assets.CubeRube.Core
{
    public static class Colors
    {
        private static readonly Color[] Cl =
        {
            Color.black,
            new Color(0f, (41f/255f), (92f/255f)),
            Color.clear,
            Color.cyan,
            Color.gray,
            new Color(0f, (93f/255f), (37f/255f)),
            Color.grey,
            Color.magenta,
            new Color((112f/255f), 0f, (13f/255f)),
            new Color((197f/255f), (197f/255f), (197f/255f)),
            new Color((203f/255f), (167f/255f), 0f),
            new Color((203f/255f), (56f/255f), 0f),
            new Color(0.6f, 0.7f, 0.9f),
            new Color(0f, 0f, 0f, 0.8f)
        };

        /// <summary>
        /// Plain array lookup with no range check: idx must be 0 to 13, or IndexOutOfRangeException
        /// is thrown; entries 4 and 6 are the same Unity gray.
        /// </summary>
        public static Color Get(int idx)
        {
            return Cl[idx];
        }
    }
}
