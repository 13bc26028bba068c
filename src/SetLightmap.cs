/*
 * Sets the renderer's lightmap index at Start, in the editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetLightmap : MonoBehaviour
{
    public int lightMapIndex;

	void Start () 
    {
        renderer.lightmapIndex = lightMapIndex;
	}
}
