// Stand-in for the standard image effect BloomAndLensFlares: keeps its settings, draws nothing.
using UnityEngine;

public class BloomAndLensFlares : MonoBehaviour
{
    public float bloomIntensity = 1f;
    public float bloomThreshhold = 0.5f;
    public float lensflareIntensity = 1f;
    public Texture2D lensFlareVignetteMask;
    public Shader lensFlareShader;
    public Shader vignetteShader;
    public Shader separableBlurShader;
    public Shader addBrightStuffOneOneShader;
    public Shader screenBlendShader;
    public Shader hollywoodFlaresShader;
    public Shader brightPassFilterShader;
}
