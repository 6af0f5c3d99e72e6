/*
 * Advances the puzzle once per frame by calling Cube.Step in LateUpdate.
 */
using Assets.CubeRube.Core;
using UnityEngine;

public class Controller : MonoBehaviour
{
    public Shader[] ShadersLink;

    private void LateUpdate()
    {
        Cube.Step();
    }
}
