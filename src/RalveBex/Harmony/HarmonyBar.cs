/*
 * Builds a meter node from three half-scale sprites: a back, a fill and a frame on top.
 * SetProgress sets the fill sprite's source width to a fraction of the back texture's width.
 */
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.Core.Input;
using RalveBex.Framework;
using Sce.PlayStation.Core.Environment;

namespace RalveBex.Harmony
{
    public class HarmonyBar : Node
    {
        public HarmonyBar()
        {
            backSp = new Framework.UI.Sprite("UI.HarmonyBar.Back");
            backSp.Scale = new Vector2(barScale, barScale);

            barSp = new Framework.UI.Sprite("UI.HarmonyBar.Bar");
            barSp.Scale = new Vector2(barScale, barScale);

            frameSp = new Framework.UI.Sprite("UI.HarmonyBar.Frame");
            frameSp.Scale = new Vector2(barScale, barScale);

            // The back and fill sit at the offset (103, 32) times 0.5, so at (51.5, 16), while the
            // frame stays at the node origin.
            backSp.X = barXOffset * barScale;
            backSp.Y = barYOffset * barScale;
            base.AddChild(backSp);
            barSp.X = barXOffset * barScale;
            barSp.Y = barYOffset * barScale;
            base.AddChild(barSp);
            base.AddChild(frameSp);
        }

        public float X 
        {
            get { return Position.X; }
            // The setter shifts left by 100 * 0.5 = 50 but the getter does not, so setting X to
            // 200 stores 150 and reading X then gives 150.
            set { Position = new Vector2(value - (100.0f * barScale), Y); }
        }

        public float Y 
        {
            get { return Position.Y; }
            set { Position = new Vector2(X, value); }
        }

        public float Width
        {
            get { return backSp.TextureInfo.Texture.Width * barScale; }
        }

        const float barXOffset = 103f;
        const float barYOffset = 32f;

        Framework.UI.Sprite backSp;
        Framework.UI.Sprite barSp;
        Framework.UI.Sprite frameSp;
        float barScale = 0.5f;

        public void SetProgress(float percent)
        {
            // Percent is a fraction: 0.5 gives the fill a source width of half the back texture's
            // width.
            barSp.SetSourceWidth(backSp.TextureInfo.Texture.Width * percent);
        }
    }
}
