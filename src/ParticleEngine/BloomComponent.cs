#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion
namespace ParticleEngine
{
    /// <summary>
    /// The glow post-process: the frame is drawn off-screen, its bright parts are taken out, blurred
    /// and added back over it. Built from render targets, SpriteBatch and blend states (no custom effect).
    /// </summary>
    public class BloomComponent : DrawableGameComponent
    {
        public enum IntermediateBuffer
        {
            ExtractedGlow,
            BlurredGlow,
            FinalResult,
        }

        public BloomSettings Settings = BloomSettings.PresetSettings[0];

        public IntermediateBuffer ShowBuffer = IntermediateBuffer.FinalResult;

        SpriteBatch spriteBatch;
        Texture2D white;
        RenderTarget2D sceneTarget;
        RenderTarget2D glowTarget1;
        RenderTarget2D glowTarget2;

        //dest - source: takes the threshold off the scene
        readonly BlendState subtractBlend = new BlendState
        {
            ColorBlendFunction = BlendFunction.ReverseSubtract,
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
        };

        //dest + source: sums the blur taps and puts the glow over the scene
        readonly BlendState addBlend = new BlendState
        {
            ColorSourceBlend = Blend.One,
            ColorDestinationBlend = Blend.One,
        };

        public BloomComponent(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            white = new Texture2D(GraphicsDevice, 1, 1);
            white.SetData(new[] { Color.White });

            //the scene target is not multisampled: resolving one crashed Mesa's llvmpipe here
            PresentationParameters pp = GraphicsDevice.PresentationParameters;
            sceneTarget = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth, pp.BackBufferHeight, false,
                pp.BackBufferFormat, pp.DepthStencilFormat, 0, RenderTargetUsage.DiscardContents);
            glowTarget1 = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 2, pp.BackBufferHeight / 2);
            glowTarget2 = new RenderTarget2D(GraphicsDevice, pp.BackBufferWidth / 2, pp.BackBufferHeight / 2);
        }

        /// <summary>
        /// Sends the frame's drawing to the off-screen scene target.
        /// </summary>
        public void BeginDraw()
        {
            if (Visible)
                GraphicsDevice.SetRenderTarget(sceneTarget);
        }

        public override void Draw(GameTime gameTime)
        {
            //take the bright parts
            GraphicsDevice.SetRenderTarget(glowTarget1);
            Fill(sceneTarget, BlendState.Opaque, Color.White, Vector2.Zero);
            Fill(white, subtractBlend, Gray(Settings.BloomThreshold), Vector2.Zero);

            //blur them across, then down
            if (ShowBuffer != IntermediateBuffer.ExtractedGlow)
            {
                Blur(glowTarget1, glowTarget2, Vector2.UnitX);
                Blur(glowTarget2, glowTarget1, Vector2.UnitY);
            }

            GraphicsDevice.SetRenderTarget(null);
            if (ShowBuffer == IntermediateBuffer.FinalResult)
            {
                Fill(sceneTarget, BlendState.Opaque, Gray(Settings.BaseIntensity), Vector2.Zero);
                Fill(glowTarget1, addBlend, Gray(Settings.BloomIntensity), Vector2.Zero);
            }
            else
                Fill(glowTarget1, BlendState.Opaque, Color.White, Vector2.Zero);
        }

        void Blur(RenderTarget2D source, RenderTarget2D target, Vector2 step)
        {
            //five equal taps spread over the blur amount
            GraphicsDevice.SetRenderTarget(target);
            GraphicsDevice.Clear(Color.Black);
            for (int i = -2; i <= 2; i++)
                Fill(source, addBlend, Gray(0.2f), step * (i * Settings.BlurAmount / 2));
        }

        //draws the texture over the whole current target, shifted by the offset
        void Fill(Texture2D source, BlendState blend, Color color, Vector2 offset)
        {
            spriteBatch.Begin(SpriteSortMode.Immediate, blend, SamplerState.LinearClamp, null, null);
            Rectangle bounds = GraphicsDevice.Viewport.Bounds;
            bounds.Offset((int)offset.X, (int)offset.Y);
            spriteBatch.Draw(source, bounds, color);
            spriteBatch.End();
        }

        static Color Gray(float value)
        {
            return new Color(value, value, value);
        }

        protected override void Dispose(bool disposing)
        {
            //as XNA did, a disposed component leaves the game's components
            if (disposing)
            {
                Game.Components.Remove(this);
                if (sceneTarget != null)
                {
                    sceneTarget.Dispose();
                    glowTarget1.Dispose();
                    glowTarget2.Dispose();
                    white.Dispose();
                    spriteBatch.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
