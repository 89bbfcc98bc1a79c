/*
 * Blurs the camera image by copying it to a smaller temporary texture, passing it through
 * blurMaterial once per iteration, then copying it to the destination; each replaced temporary
 * texture is released, and zero iterations give a plain downscale.
 */
using UnityEngine;

namespace Zaltanix.Core.ImageEffects
{
    public class BlurEffect : MonoBehaviour
    {
        public Material blurMaterial;
        [Range(0, 10)]
        public int iterations;
        [Range(0, 4)]
        public int downResolution;

        void OnRenderImage(RenderTexture src, RenderTexture dst)
        {
            // Each shift step halves the size, so a width of 1920 with downResolution 2 gives 480.
            int width = src.width >> downResolution;
            int height = src.height >> downResolution;
            RenderTexture rt = RenderTexture.GetTemporary(width, height);

            Graphics.Blit(src, rt);

            for(int i = 0; i < iterations; i++)
            {
                var rt2 = RenderTexture.GetTemporary(width, height);
                Graphics.Blit(rt, rt2, blurMaterial);
                RenderTexture.ReleaseTemporary(rt);
                rt = rt2;
            }

            Graphics.Blit(rt, dst);
            RenderTexture.ReleaseTemporary(rt);
        }

    }
}
