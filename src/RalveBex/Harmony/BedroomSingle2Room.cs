/*
 * Builds a one-bed bedroom from randomly chosen furniture and then a bed in the room colour. The
 * constructor runs SpawnObjects, which makes a separate uniform draw for each furniture slot and
 * calls PickLamp when the lamp draw succeeds, and then runs SpawnBed. Each Vector4 slot holds the
 * X and Y passed to AddObject, a Z passed as its third argument, and in W the chance that the item
 * appears. Slots that share one draw add their chances together.
 */
using System;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using RalveBex.Framework;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
    public class BedroomSingle2Room : BedroomBaseRoom
    {
        private static Vector4 MH_BS1_POS_WINDOW1 = new Vector4(42.0f, 136.0f, 0.1f, 0.4f);
        private static Vector4 MH_BS1_POS_WINDOW2 = new Vector4(186.0f, 136.0f, 0.1f, 0.4f);
        /// <summary>
        /// The TV and the second drawers share one draw: a value below 0.2 places the TV, 0.2 up to
        /// 0.6 places the drawers, and the remaining 40% leaves the slot empty.
        /// </summary>
        private static Vector4 MH_BS1_POS_TV1 = new Vector4(182.0f, 60.0f, 0.5f, 0.2f);
        /// <summary>
        /// The first drawers and the chair share one draw in the same way: below 0.4 places the
        /// drawers, 0.4 up to 0.6 places the chair, and anything else places nothing.
        /// </summary>
        private static Vector4 MH_BS1_POS_DRAWERS1 = new Vector4(20.0f, 60.0f, 0.5f, 0.4f);
        private static Vector4 MH_BS1_POS_CHAIR1 = new Vector4(28.0f, 60.0f, 0.5f, 0.2f);
        private static Vector4 MH_BS1_POS_DRAWERS2 = new Vector4(188.0f, 60.0f, 0.5f, 0.4f);
        private static Vector4 MH_BS1_POS_LAMP1 = new Vector4(102.0f, 82.0f, 1.0f, 0.7f);
        /// <summary>
        /// The bed slot has no chance component because the bed is not rolled; SpawnBed places it
        /// whenever the colour is one of the five it handles.
        /// </summary>
        private static Vector3 MH_BS1_POS_BED1 = new Vector3(82.0f, 30.0f, 0.8f);

        public BedroomSingle2Room(string wallImageName, MH_COLOUR colour) : base(wallImageName, colour)
        {
            SpawnObjects();
            SpawnBed();
        }

        private void SpawnBed()
        {
            // Only BLUE, GREEN, PURPLE, RED and YELLOW get a bed; any other colour, such as NONE,
            // leaves the room without one.
            if (colour == MH_COLOUR.BLUE)
            {
                AddObject(MH_BBR_BED_BLUE, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
            }
            else if (colour == MH_COLOUR.GREEN)
            {
                AddObject(MH_BBR_BED_GREEN, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
            }
            else if (colour == MH_COLOUR.PURPLE)
            {
                AddObject(MH_BBR_BED_PURPLE, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
            }
            else if (colour == MH_COLOUR.RED)
            {
                AddObject(MH_BBR_BED_RED, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
            }
            else if (colour == MH_COLOUR.YELLOW)
            {
                AddObject(MH_BBR_BED_YELLOW, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
            }
        }

        private void SpawnObjects()
        {
            // NextDouble returns a value in [0, 1), so dice < W succeeds with probability W, which
            // gives each window its own 40% chance.
            float dice = (float)Common.Random.NextDouble();
            if (dice < MH_BS1_POS_WINDOW1.W)
            {
                AddObject(MH_BBR_WINDOW, MH_BS1_POS_WINDOW1.X, MH_BS1_POS_WINDOW1.Y, MH_BS1_POS_WINDOW1.Z);
            }

            float dice2 = (float)Common.Random.NextDouble();
            if (dice2 < MH_BS1_POS_WINDOW2.W)
            {
                AddObject(MH_BBR_WINDOW, MH_BS1_POS_WINDOW2.X, MH_BS1_POS_WINDOW2.Y, MH_BS1_POS_WINDOW2.Z);
            }

            float dice3 = (float)Common.Random.NextDouble();
            if (dice3 < MH_BS1_POS_DRAWERS1.W)
            {
                AddObject(MH_BBR_DRAWERS, MH_BS1_POS_DRAWERS1.X, MH_BS1_POS_DRAWERS1.Y, MH_BS1_POS_DRAWERS1.Z);
            }
            else if (dice3 < MH_BS1_POS_DRAWERS1.W + MH_BS1_POS_CHAIR1.W)
            {
                AddObject(MH_BBR_CHAIR, MH_BS1_POS_CHAIR1.X, MH_BS1_POS_CHAIR1.Y, MH_BS1_POS_CHAIR1.Z);
            }

            float dice5 = (float)Common.Random.NextDouble();
            if (dice5 < MH_BS1_POS_TV1.W)
            {
                AddObject(MH_BBR_TV, MH_BS1_POS_TV1.X, MH_BS1_POS_TV1.Y, MH_BS1_POS_TV1.Z, 2, 1, 0.1f);
            }
            else if (dice5 < MH_BS1_POS_TV1.W + MH_BS1_POS_DRAWERS2.W)
            {
                AddObject(MH_BBR_DRAWERS, MH_BS1_POS_DRAWERS2.X, MH_BS1_POS_DRAWERS2.Y, MH_BS1_POS_DRAWERS2.Z);
            }


            float dice4 = (float)Common.Random.NextDouble();
            // The lamp slot is filled 70% of the time, and PickLamp decides which lamp goes there.
            if (dice4 < MH_BS1_POS_LAMP1.W)
            {
                PickLamp();
            }

        }

        /// <summary>
        /// Chooses the lamp image from a fresh draw: below 0.70 gives the lamp matching the room
        /// colour, 0.70 up to 0.95 gives the plain lamp, and the top 5% gives a coloured lamp at
        /// random, about 1% for each colour.
        /// </summary>
        private void PickLamp()
        {
            float dice = (float)Common.Random.NextDouble();
            string lamp = MH_BBR_LAMP;

            if (dice < 0.70f)
            {
                if (colour == MH_COLOUR.BLUE)
                {
                    lamp = MH_BBR_LAMP_BLUE;
                }
                else if (colour == MH_COLOUR.GREEN)
                {
                    lamp = MH_BBR_LAMP_GREEN;
                }
                else if (colour == MH_COLOUR.PURPLE)
                {
                    lamp = MH_BBR_LAMP_PURPLE;
                }
                else if (colour == MH_COLOUR.RED)
                {
                    lamp = MH_BBR_LAMP_RED;
                }
                else if (colour == MH_COLOUR.YELLOW)
                {
                    lamp = MH_BBR_LAMP_YELLOW;
                }
                else
                {
                    // Colours outside the five named ones, such as NONE, fall back to the plain
                    // lamp.
                    lamp = MH_BBR_LAMP;
                }
            }
            else if (dice < 0.95f)
            {
                lamp = MH_BBR_LAMP;
            }
            else
            {
                // Next(5) returns 0 to 4, so the final else covers only 4 and all five colours
                // have equal odds.
                int rand = Common.Random.Next(5);
                if (rand == 0)
                {
                    lamp = MH_BBR_LAMP_BLUE;
                }
                else if (rand == 1)
                {
                    lamp = MH_BBR_LAMP_GREEN;
                }
                else if (rand == 2)
                {
                    lamp = MH_BBR_LAMP_PURPLE;
                }
                else if (rand == 3)
                {
                    lamp = MH_BBR_LAMP_RED;
                }
                else
                {
                    lamp = MH_BBR_LAMP_YELLOW;
                }
            }

            AddObject(lamp, MH_BS1_POS_LAMP1.X, MH_BS1_POS_LAMP1.Y, MH_BS1_POS_LAMP1.Z);
        }
    }
}
