/*
 * Image whose material draws only where the stencil value differs, the inverse of a standard UI
 * mask.
 */
using UnityEngine;
using UnityEngine.UI;

public class invertedMask : Image
{
    public override Material materialForRendering
    {
        get
        {
            Material ScreenMaterial = base.materialForRendering;
            ScreenMaterial.SetInt("_StencilComp", (int)UnityEngine.Rendering.CompareFunction.NotEqual);
            return ScreenMaterial;
        }
    }
}
