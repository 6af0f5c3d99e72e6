/*
 * Holds the corner positions for one piece mesh at a grid spacing of 1. Vt lists eight body
 * corners numbered as in the diagram, then four corners for each of six stickers in the order B,
 * L, D, R, U, F, from indices 8–11 through 28–31, and CreateCube picks its quads from this table
 * by index.
 */
using UnityEngine;

namespace Assets.CubeRube.Core
{
    public static class Vertex
    {
        /// <summary>
        /// A body edge of 0.97 on a spacing of 1 leaves a 0.03 gap between neighbouring pieces.
        /// </summary>
        private const float CSize = 0.97f;
        private const float Center = CSize / 2f;
        /// <summary>
        /// Stickers span ±0.388, leaving a 0.097 border of body face around each.
        /// </summary>
        private const float Stick = 0.4f * CSize;
        /// <summary>
        /// The sticker plane at 0.49955 sits 0.01455 outside the 0.485 body face, so it draws in
        /// front of it.
        /// </summary>
        private const float StickUp = 0.515f * CSize;

        //       5------6
        //      /|     /|
        //     4-+----7 |
        //     | 1----|-2
        //     |/     |/
        //     0------3
        public static Vector3[] Vt =
        {
            new Vector3(-Center, -Center, Center),
            new Vector3(Center, -Center, Center),
            new Vector3(Center, -Center, -Center),
            new Vector3(-Center, -Center, -Center),
            new Vector3(-Center, Center, Center),
            new Vector3(Center, Center, Center),
            new Vector3(Center, Center, -Center),
            new Vector3(-Center, Center, -Center),

            // Face B
            new Vector3(Stick, Stick, -StickUp),
            new Vector3(-Stick, Stick, -StickUp),
            new Vector3(-Stick, -Stick, -StickUp),
            new Vector3(Stick, -Stick, -StickUp),
            // Face L
            new Vector3(-StickUp, Stick, -Stick),
            new Vector3(-StickUp, Stick, Stick),
            new Vector3(-StickUp, -Stick, Stick),
            new Vector3(-StickUp, -Stick, -Stick),
            // Face D
            new Vector3(-Stick, -StickUp, Stick),
            new Vector3(Stick, -StickUp, Stick),
            new Vector3(Stick, -StickUp, -Stick),
            new Vector3(-Stick, -StickUp, -Stick),
            // Face R
            new Vector3(StickUp, Stick, Stick),
            new Vector3(StickUp, Stick, -Stick),
            new Vector3(StickUp, -Stick, -Stick),
            new Vector3(StickUp, -Stick, Stick),
            // Face U
            new Vector3(-Stick, StickUp, -Stick),
            new Vector3(Stick, StickUp, -Stick),
            new Vector3(Stick, StickUp, Stick),
            new Vector3(-Stick, StickUp, Stick),
            // Face F
            new Vector3(-Stick, Stick, StickUp),
            new Vector3(Stick, Stick, StickUp),
            new Vector3(Stick, -Stick, StickUp),
            new Vector3(-Stick, -Stick, StickUp)
        };
    }
}
