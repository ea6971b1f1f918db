/*
 * Sets up the disco room with fixed wall and floor images and no colour. It then places a dance
 * floor, a full-room overlay at the origin and a disco ball, with no random choices.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
    public class DiscoRoom : Room
    {
        private static string MH_DISCO_WALL = "Disco";
        private static string MH_DISCO_FLOOR = "Double";
        private static string MH_DISCO_OVERLAY = "Disco";
        private static string MH_DISCO_BALL = "Disco.Ball";
        private static string MH_DISCO_DANCEFLOOR = "Disco.Floor";

        public DiscoRoom() : base("disco", MH_DISCO_WALL, MH_DISCO_FLOOR, MH_COLOUR.NONE, 2)
        {
            // The dance floor and the ball use the longer AddObject overload; the overlay uses the
            // plain one.
            AddObject(MH_DISCO_DANCEFLOOR, 126.0f, 6.0f, 0.8f, 2, 1, 1f);
            AddObject(MH_DISCO_OVERLAY, 0.0f, 0.0f, 1f);
            AddObject(MH_DISCO_BALL, 144.0f, 90.0f, 1f, 2, 1, 0.5f);
        }
    }
}
