/*
 * Sets up the restaurant room with fixed wall and floor images, no colour and a single overlay at
 * the origin.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
    public class RestaurantRoom : Room
    {
        private static string MH_RESTAURANT_WALL = "Diner";
        private static string MH_RESTAURANT_FLOOR = "Diner";
        /// <summary>
        /// The overlay name differs from the wall and floor images, which both use "Diner".
        /// </summary>
        private static string MH_RESTAURANT_OVERLAY = "Restaurant";

        public RestaurantRoom() : base("restaurant", MH_RESTAURANT_WALL, MH_RESTAURANT_FLOOR, MH_COLOUR.NONE, 2)
        {
            AddObject(MH_RESTAURANT_OVERLAY, 0.0f, 0.0f, 1f);
        }
    }
}
