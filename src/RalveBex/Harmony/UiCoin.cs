/*
 * Shows a coin sprite that adds itself to the given parent, drifts upward at 45 units per second
 * and fades over 1.2 seconds. Once IsDead reports the time used up, Update leaves the coin
 * unchanged.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
    public class UiCoin : Node
    {
        private float speed;
        private float duration;
        private Sprite image;

        public UiCoin(Node parent, float x, float y)
        {
            parent.AddChild(this);

            speed = 45.0f;
            duration = 1.2f;
            image = new Sprite("UI.Score.Coin");
            image.X = x;
            image.Y = y;


            AddChild(image, 1);
        }

        ~UiCoin()
        {
            RemoveChild(image, true);
        }

        override public void Update(float dt)
        {
            if (!IsDead())
            {
                duration -= dt;
                image.Y += dt * speed;
                // Divides by the already reduced duration, so the fade per frame grows as time
                // runs out; for example, dt = 0.1 on the first frame lowers alpha by 0.1 / 1.1 /
                // 2, about 0.045.
                image.Color.A -= dt / duration / 2f;
            }
        }

        public bool IsDead()
        {
            if (duration <= 0.0f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
