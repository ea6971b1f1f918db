/*
 * Builds a single bedroom by rolling, once at construction, which optional furniture appears, then
 * placing a bed whose asset matches the room colour. Each Vector4 holds an X and Y position, the
 * third value passed to AddObject, and in W the chance of the item appearing. Each roll compares a
 * fresh Common.Random.NextDouble value against W. Pieces that share a spot (TV or chair, drawers
 * or plant) share one roll, so at most one of each pair is placed. The colour-keyed asset names
 * come from BedroomBaseRoom.
 */
using System;
using RalveBex.Framework;
using Sce.PlayStation.Core;
namespace RalveBex.Harmony
{
	public class BedroomSingle1Room: BedroomBaseRoom
	{
		/// <summary>
		/// W is a spawn threshold, not a coordinate: a roll below 0.1 places this window.
		/// </summary>
		static Vector4 MH_BS1_POS_WINDOW1 = new Vector4(42, 136, 0.1f, 0.4f);
		static Vector4 MH_BS1_POS_WINDOW2 = new Vector4(186, 136, 0.1f, 0.4f);
		static Vector4 MH_BS1_POS_TV1 = new Vector4(182, 60, 0.5f, 0.3f);
		static Vector4 MH_BS1_POS_PLANT1 = new Vector4(94, 60, 0.5f, 0.4f);
		static Vector4 MH_BS1_POS_CHAIR1 = new Vector4(196, 60, 0.5f, 0.2f);
		static Vector4 MH_BS1_POS_DRAWERS1 = new Vector4(118, 60, 0.5f, 0.5f);
		static Vector4 MH_BS1_POS_LAMP1 = new Vector4(102, 82, 1f, 0.7f);
		
		/// <summary>
		/// The bed has no chance value, so SpawnBed places it whenever the colour is one of the
		/// five bed colours.
		/// </summary>
		static Vector3 MH_BS1_POS_BED1 = new Vector3(12, 30, 0.8f);
		
		public BedroomSingle1Room(string wallImageName, MH_COLOUR colour) : base(wallImageName, colour)
		{
			// Optional objects are added before the bed, so the bed is always the last object this
			// constructor adds.
			SpawnObjects();
			SpawnBed();
		}
		
		private void SpawnBed()
		{
			// Any other colour, such as MH_COLOUR.NONE, falls through every branch and the room
			// gets no bed.
			if(colour == MH_COLOUR.BLUE)
			{
				AddObject(MH_BBR_BED_BLUE, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
			else if(colour == MH_COLOUR.GREEN)
			{
				AddObject(MH_BBR_BED_GREEN, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
			else if(colour == MH_COLOUR.PURPLE)
			{
				AddObject(MH_BBR_BED_PURPLE, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
			else if(colour == MH_COLOUR.RED)
			{
				AddObject(MH_BBR_BED_RED, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
			else if(colour == MH_COLOUR.YELLOW)
			{
				AddObject(MH_BBR_BED_YELLOW, MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
		}
		
		private void SpawnObjects()
		{
			//Window 1
			float window1 = (float)Common.Random.NextDouble();
			if(window1 < MH_BS1_POS_WINDOW1.W)
			{
				AddObject(MH_BBR_WINDOW, MH_BS1_POS_WINDOW1.X, MH_BS1_POS_WINDOW1.Y, MH_BS1_POS_WINDOW1.Z);
			}
			//Window 2
			float window2 = (float)Common.Random.NextDouble();
			if(window2 < MH_BS1_POS_WINDOW2.W)
			{
				AddObject(MH_BBR_WINDOW, MH_BS1_POS_WINDOW2.X, MH_BS1_POS_WINDOW2.Y, MH_BS1_POS_WINDOW2.Z);
			}
			
			//TV1 ~ chair1
			float tv1 = (float)Common.Random.NextDouble();
			// One roll picks between TV and chair: below 0.3 gives the TV, 0.3 up to 0.5 gives the
			// chair, and 0.5 or above gives neither, which is 30%, 20% and 50% for a uniform roll.
			if(tv1 < MH_BS1_POS_TV1.W)
			{
				AddObject(MH_BBR_TV, MH_BS1_POS_TV1.X, MH_BS1_POS_TV1.Y, MH_BS1_POS_TV1.Z, 2, 1, 0.1f);
			}
			else if(tv1 < MH_BS1_POS_TV1.W + MH_BS1_POS_CHAIR1.W)
			{
				AddObject(MH_BBR_CHAIR, MH_BS1_POS_CHAIR1.X, MH_BS1_POS_CHAIR1.Y, MH_BS1_POS_CHAIR1.Z);
			}
			
			float drawer1 = (float)Common.Random.NextDouble();
			// Same pairing as TV and chair: below 0.5 places drawers, 0.5 up to 0.9 places the
			// plant, and otherwise nothing.
			if(drawer1 < MH_BS1_POS_DRAWERS1.W)
			{
				AddObject(MH_BBR_DRAWERS, MH_BS1_POS_DRAWERS1.X, MH_BS1_POS_DRAWERS1.Y, MH_BS1_POS_DRAWERS1.Z);
			}
			else if(drawer1 < MH_BS1_POS_DRAWERS1.W + MH_BS1_POS_PLANT1.W)
			{
				AddObject(MH_BBR_PLANT, MH_BS1_POS_PLANT1.X, MH_BS1_POS_PLANT1.Y, MH_BS1_POS_PLANT1.Z);
			}
			
			float lamp = (float)Common.Random.NextDouble();
			if(lamp < MH_BS1_POS_LAMP1.W)
			{
				PickLamp();
			}
		}
		
		private void PickLamp()
		{
			float picker = (float)Common.Random.NextDouble();
			string lampName = MH_BBR_LAMP;
			// The roll splits three ways: below 0.7 the lamp matches the room colour, 0.7 up to
			// 0.95 it is the plain lamp, and the top 0.05 picks one of the five coloured lamps at
			// random.
			if(picker < 0.7f)
			{
				//Lamp show colour of bedroom
				if(colour == MH_COLOUR.BLUE)
				{
					lampName = MH_BBR_LAMP_BLUE;
				}
				else if(colour == MH_COLOUR.GREEN)
				{
					lampName = MH_BBR_LAMP_GREEN;
				}
				else if(colour == MH_COLOUR.PURPLE)
				{
					lampName = MH_BBR_LAMP_PURPLE;
				}
				else if(colour == MH_COLOUR.RED)
				{
					lampName = MH_BBR_LAMP_RED;
				}
				else if(colour == MH_COLOUR.YELLOW)
				{
					lampName = MH_BBR_LAMP_YELLOW;
				}
				else
				{
					// A colour outside the five, such as NONE, falls back to the plain lamp.
					lampName = MH_BBR_LAMP;
				}
			}
			else if(picker < 0.95f)
			{
				lampName = MH_BBR_LAMP;
			}
			else
			{
				// Next(5) yields 0 to 4, and the final else covers 4, so each of the five colours
				// gets exactly one value.
				int n = Common.Random.Next(5);
				if(n == 0)
				{
					lampName = MH_BBR_LAMP_BLUE;
				}
				else if(n == 1)
				{
					lampName = MH_BBR_LAMP_GREEN;
				}
				else if(n == 2)
				{
					lampName = MH_BBR_LAMP_PURPLE;
				}
				else if(n == 3)
				{
					lampName = MH_BBR_LAMP_RED;
				}
				else
				{
					lampName = MH_BBR_LAMP_YELLOW;
				}
			}
			
			AddObject(lampName, MH_BS1_POS_LAMP1.X, MH_BS1_POS_LAMP1.Y, MH_BS1_POS_LAMP1.Z);
		}
		
		
	}
}
