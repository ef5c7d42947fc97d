#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class BloomSettings
    {

        //Values the bloom post-process uses

        //Brightness (0 to 1) a pixel must pass before it glows
        public readonly float BloomThreshold;

        //How far the glow spreads, in pixels of the half size glow buffer
        public readonly float BlurAmount;

        //Strength of the glow and of the scene under it (0 to 1)
        public readonly float BloomIntensity;
        public readonly float BaseIntensity;

        public BloomSettings(float bloomThreshold, float blurAmount, float bloomIntensity, float baseIntensity)
        {
            BloomThreshold = bloomThreshold;
            BlurAmount = blurAmount;
            BloomIntensity = bloomIntensity;
            BaseIntensity = baseIntensity;
        }

        //Ready-made settings: default, soft, strong, faint, blurry and subtle

        public static BloomSettings[] PresetSettings =
        {
            new BloomSettings(0.25f, 4, 1, 1),
            new BloomSettings(0, 3, 1, 1),
            new BloomSettings(0.1f, 2, 1, 0.8f),
            new BloomSettings(0.5f, 6, 0.5f, 1),
            new BloomSettings(0, 8, 0.8f, 0.6f),
            new BloomSettings(0.5f, 2, 1, 1),
        };
    }
}
