/*
 * Builds two shared materials on first use: specular Mat, used by the combined puzzle mesh, and
 * transparent diffuse Bgmat.
 */
using UnityEngine;

namespace Assets.CubeRube.Core
{
    public static class Materials
    {
        public static Material Mat;
        public static Material Bgmat;

        static Materials()
        {
            Mat = new Material(Shader.Find("Specular"));
            Mat.SetFloat("_Shininess", 1f);
            Mat.SetColor("_SpecColor", new Color(0.25f, 0.25f, 0.25f));

            Bgmat = new Material(Shader.Find("Transparent/Diffuse"));
            Bgmat.SetColor("_Color", new Color(0.0f, 35.0f / 255.0f, 84.0f / 255.0f));
            // Queue 1000 is Unity's Background queue, drawn before opaque geometry.
            Bgmat.renderQueue = 1000;
        }
    }
}
