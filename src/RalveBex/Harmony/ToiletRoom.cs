/*
 * Sets up the toilet room with fixed wall and floor images, no colour and a single overlay at the
 * origin. Unlike the other fixed rooms, it passes 1 as the last base argument.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
    public class ToiletRoom : Room
    {
        private static string MH_TOILET_WALL = "Toilet";
        private static string MH_TOILET_FLOOR = "Toilet";
        private static string MH_TOILET_OVERLAY = "Toilet";

        public ToiletRoom() : base("toilet", MH_TOILET_WALL, MH_TOILET_FLOOR, MH_COLOUR.NONE, 1)
        {
            AddObject(MH_TOILET_OVERLAY, 0.0f, 0.0f, 1f);
        }
    }
}
