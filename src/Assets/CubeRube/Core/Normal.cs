/*
 * Six world-axis unit vectors that CreateCube passes to AddQuad as face normals; the corner
 * diagram matches the numbering of Vertex.Vt.
 */
using UnityEngine;

namespace Assets.CubeRube.Core
{
    public static class Normal
    {
        //       5------6
        //      /|     /|
        //     4-+----7 |
        //     | 1----|-2
        //     |/     |/
        //     0------3

        public static Vector3 Un = Vector3.up;
        public static Vector3 Dn = Vector3.down;
        public static Vector3 Fn = Vector3.forward;
        public static Vector3 Bn = Vector3.back;
        public static Vector3 Ln = Vector3.left;
        public static Vector3 Rn = Vector3.right;

    }
}
