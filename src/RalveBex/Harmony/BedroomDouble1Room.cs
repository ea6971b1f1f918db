/*
 * Builds one double bedroom with randomly chosen furniture in the room's colour scheme. The
 * constructor first rolls the optional furniture and then places the bed that matches the colour.
 * Every placement goes through the base class's AddObject with a texture key and an x, y, z
 * position. Each optional item takes its position and its chance from one of the static Vector4
 * tables at the bottom, where W is the chance, so a layout is tuned by editing only those values.
 */
using System;
using Sce.PlayStation.Core;

namespace RalveBex.Harmony
{
	public class BedroomDouble1Room : BedroomBaseRoom
	{
		/// <summary>
		/// The base constructor stores the colour first. The furniture is then rolled and the bed
		/// is added last.
		/// </summary>
		public BedroomDouble1Room (string wallImageName, MH_COLOUR colour) : base (wallImageName, colour)
		{
			SpawnObjects();
			SpawnBed();
		}
		
		void SpawnBed()
		{
			// One of the five colours picks the bed texture, and all five variants share the
			// MH_BS1_POS_BED1 position. A colour that is none of these five adds no bed at all.
			if(colour == MH_COLOUR.BLUE){
				this.AddObject(BedroomBaseRoom.MH_BBR_BEDDOUBLE_BLUE, 
				MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
			
			else if(colour == MH_COLOUR.GREEN){
				this.AddObject(BedroomBaseRoom.MH_BBR_BEDDOUBLE_GREEN,
				MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
			
			else if(colour == MH_COLOUR.PURPLE){
				this.AddObject(BedroomBaseRoom.MH_BBR_BEDDOUBLE_PURPLE,
				MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
			
			else if(colour == MH_COLOUR.RED){
				this.AddObject(BedroomBaseRoom.MH_BBR_BEDDOUBLE_RED,
				MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
			
			else if(colour == MH_COLOUR.YELLOW){
				this.AddObject(BedroomBaseRoom.MH_BBR_BEDDOUBLE_YELLOW,
				MH_BS1_POS_BED1.X, MH_BS1_POS_BED1.Y, MH_BS1_POS_BED1.Z);
			}
		}
		
		void SpawnObjects()
		{
			// Each roll is compared with the W of a position table, so a W of 0.5 places the item
			// for half of all rolls. The two windows use separate rolls and can both appear.
			float choice = (float)RalveBex.Framework.Common.Random.NextDouble();
			if(choice < MH_BS1_POS_WINDOW1.W)
			{
				this.AddObject(BedroomBaseRoom.MH_BBR_WINDOW, 
					MH_BS1_POS_WINDOW1.X, MH_BS1_POS_WINDOW1.Y, MH_BS1_POS_WINDOW1.Z);
			}
			
			choice = (float)RalveBex.Framework.Common.Random.NextDouble();
			if(choice < MH_BS1_POS_WINDOW2.W)
			{
				this.AddObject(BedroomBaseRoom.MH_BBR_WINDOW, 
					MH_BS1_POS_WINDOW2.X, MH_BS1_POS_WINDOW2.Y, MH_BS1_POS_WINDOW2.Z);
			}
			
			choice = (float)RalveBex.Framework.Common.Random.NextDouble();
			// One roll chooses between drawers and chair using running totals. Below 0.5 gives
			// drawers, 0.5 up to 0.85 gives the chair, and the remaining 0.15 leaves the spot
			// empty. Drawers and chair therefore never appear together.
			if(choice < MH_BS1_POS_DRAWERS1.W)
			{
				this.AddObject(BedroomBaseRoom.MH_BBR_DRAWERS, 
					MH_BS1_POS_DRAWERS1.X, MH_BS1_POS_DRAWERS1.Y, MH_BS1_POS_DRAWERS1.Z);
			}
			else if(choice < MH_BS1_POS_DRAWERS1.W + MH_BS1_POS_CHAIR1.W)
			{
				this.AddObject(BedroomBaseRoom.MH_BBR_CHAIR, 
					MH_BS1_POS_CHAIR1.X, MH_BS1_POS_CHAIR1.Y, MH_BS1_POS_CHAIR1.Z);
			}
			
			choice = (float)RalveBex.Framework.Common.Random.NextDouble();
			// Same running-total scheme over three items: below 0.2 a TV, up to 0.5 a plant, up to
			// 0.9 the second drawers, otherwise nothing. A roll of 0.6, for example, places the
			// drawers.
			if(choice < MH_BS1_POS_TV1.W)
			{
				this.AddObject(BedroomBaseRoom.MH_BBR_TV, 
					MH_BS1_POS_TV1.X, MH_BS1_POS_TV1.Y, MH_BS1_POS_TV1.Z, 2, 1, 0.05f);
			}
			else if(choice < MH_BS1_POS_TV1.W + MH_BS1_POS_PLANT1.W)
			{
				this.AddObject(BedroomBaseRoom.MH_BBR_PLANT, 
					MH_BS1_POS_PLANT1.X, MH_BS1_POS_PLANT1.Y, MH_BS1_POS_PLANT1.Z);
			}
			else if(choice < MH_BS1_POS_TV1.W + MH_BS1_POS_PLANT1.W + MH_BS1_POS_DRAWERS2.W)
			{
				this.AddObject(BedroomBaseRoom.MH_BBR_DRAWERS, 
					MH_BS1_POS_DRAWERS2.X, MH_BS1_POS_DRAWERS2.Y, MH_BS1_POS_DRAWERS2.Z);
			}
			
			choice = (float)RalveBex.Framework.Common.Random.NextDouble();
			// With W at 0.7, a lamp appears in about seven rooms out of ten, and PickLamp then
			// decides its colour.
			if(choice < MH_BS1_POS_LAMP1.W)
			{
				PickLamp();
			}
		}
		void PickLamp()
		{
			// A roll below 0.7 matches the lamp to the room colour. A roll from 0.7 up to 0.95
			// gives the plain lamp. The top 0.05 picks one of five colours at random, whatever the
			// room colour.
			float choice = (float)RalveBex.Framework.Common.Random.NextDouble();
			
			string lampType = BedroomBaseRoom.MH_BBR_LAMP;
			
			if(choice < 0.7f)
			{
				// A room colour outside the five listed falls to the plain lamp here as well.
				if(colour == MH_COLOUR.BLUE){ lampType = BedroomBaseRoom.MH_BBR_LAMP_BLUE; }
			
				else if(colour == MH_COLOUR.GREEN){ lampType = BedroomBaseRoom.MH_BBR_LAMP_GREEN; }
			
				else if(colour == MH_COLOUR.PURPLE){ lampType = BedroomBaseRoom.MH_BBR_LAMP_PURPLE; }
			
				else if(colour == MH_COLOUR.RED){ lampType = BedroomBaseRoom.MH_BBR_LAMP_RED; }
			
				else if(colour == MH_COLOUR.YELLOW){ lampType = BedroomBaseRoom.MH_BBR_LAMP_YELLOW; }
				
				else {lampType = BedroomBaseRoom.MH_BBR_LAMP;}
			}
			else if(choice < 0.95f)
			{
				lampType = BedroomBaseRoom.MH_BBR_LAMP;
			}
			else
			{
				// Values 0 to 3 pick blue, green, purple and red, and any other value falls to
				// yellow.
				int choice2 = RalveBex.Framework.Common.Random.Next(5);
				
				if(choice2 == 0){ lampType = BedroomBaseRoom.MH_BBR_LAMP_BLUE; }
			
				else if(choice2 == 1){ lampType = BedroomBaseRoom.MH_BBR_LAMP_GREEN; }
			
				else if(choice2 == 2){ lampType = BedroomBaseRoom.MH_BBR_LAMP_PURPLE; }
			
				else if(choice2 == 3){ lampType = BedroomBaseRoom.MH_BBR_LAMP_RED; }
			
				else { lampType = BedroomBaseRoom.MH_BBR_LAMP_YELLOW; }
			}
			
			this.AddObject(lampType, MH_BS1_POS_LAMP1.X, MH_BS1_POS_LAMP1.Y, MH_BS1_POS_LAMP1.Z);
		}
		
		
		
		/// <summary>
		/// Static tables shared by every instance. X, Y and Z place the object and W is its spawn
		/// chance. The bed table has no W because the bed is always placed when the colour matches.
		/// </summary>
		private static Vector4 MH_BS1_POS_WINDOW1 = new Vector4 (42.0f, 136.0f, 0.1f, 0.5f); //x,y,z,chance
		private static Vector4 MH_BS1_POS_WINDOW2 = new Vector4 (186.0f, 136.0f, 0.1f, 0.5f);
		private static Vector4 MH_BS1_POS_TV1 = new Vector4 (182.0f, 60.0f, 0.5f, 0.2f);
		private static Vector4 MH_BS1_POS_DRAWERS1 = new Vector4 (20.0f, 60.0f, 0.5f, 0.5f);
		private static Vector4 MH_BS1_POS_CHAIR1 = new Vector4 (28.0f, 60.0f, 0.5f, 0.35f);
		private static Vector4 MH_BS1_POS_DRAWERS2 = new Vector4 (188.0f, 60.0f, 0.5f, 0.4f);
		private static Vector4 MH_BS1_POS_PLANT1 = new Vector4 (172.0f, 60.0f, 0.5f, 0.3f);
		private static Vector4 MH_BS1_POS_LAMP1 = new Vector4 (102.0f, 82.0f, 1.0f, 0.7f);
		private static Vector3 MH_BS1_POS_BED1 = new Vector3 (64.0f, 30.0f, 0.8f);
	}
}
