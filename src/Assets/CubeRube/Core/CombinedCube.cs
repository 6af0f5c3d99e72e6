/*
 * Owns one scene object whose mesh is merged from every piece mesh listed in Cmb. Cube fills
 * CmbMfs and Cmb in parallel by piece index, refreshes the Cmb matrices as pieces move, and calls
 * Combine to rebuild the merged mesh.
 */
using UnityEngine;

namespace Assets.CubeRube.Core
{
    public static class CombinedCube
    {
        public static MeshFilter CmbMf;
        public static GameObject CmbGo;
        public static MeshRenderer CmbMr;

        public static MeshFilter[] CmbMfs;
        public static CombineInstance[] Cmb;

        static CombinedCube()
        {
            CmbGo = new GameObject("Combined Cube");
            CmbMf = CmbGo.AddComponent<MeshFilter>();
            CmbGo.AddComponent<MeshRenderer>();
            CmbMr = CmbGo.GetComponent<MeshRenderer>();
            CmbMr.material = Materials.Mat;
            CmbMf.mesh = new Mesh();
        }

        public static void Combine()
        {
            CmbMf.mesh.CombineMeshes(Cmb);
        }

        /// <summary>
        /// Resizes both arrays together so they keep the same length and index the same pieces.
        /// </summary>
        public static void Resize(int size)
        {
            System.Array.Resize(ref CmbMfs, size);
            System.Array.Resize(ref Cmb, size);
        }
    }
}
