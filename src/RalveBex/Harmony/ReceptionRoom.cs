/*
 * Sets up the reception room with fixed wall and floor images, no colour and a single overlay at
 * the origin.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
    public class ReceptionRoom : Room
    {
        private static string MH_RECEPTION_WALL = "Reception";
        private static string MH_RECEPTION_FLOOR = "Reception";
        private static string MH_RECEPTION_OVERLAY = "Reception";

        /// <summary>
        /// SaveManager.IsRoomUnlocked always reports the "reception" key as unlocked.
        /// </summary>
        public ReceptionRoom() : base("reception", MH_RECEPTION_WALL, MH_RECEPTION_FLOOR, MH_COLOUR.NONE, 2)
        {
            AddObject(MH_RECEPTION_OVERLAY, 0.0f, 0.0f, 1f);
        }
    }
}
