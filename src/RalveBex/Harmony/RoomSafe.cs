/*
 * Supplies Room instances from registries of room types, built once in a lazily created singleton.
 * Named rooms are created by reflection from a name-to-type map; bedrooms are picked at random
 * from a type list and created with a wall name and colour chosen together. The constructor fills
 * the wall, floor and object name lists before registering the room and bedroom types, and
 * FullReset drops the instance so the next GetInstance builds a new one. Room name lists are
 * filtered by reception inclusion and SaveManager unlocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sce.PlayStation.Core;

using RalveBex.Framework;

namespace RalveBex.Harmony
{
	public class RoomSafe
	{
		public const string MH_RS_RECEPTION = "reception";
		public const string MH_RS_TOILET = "toilet";
		public const string MH_RS_DISCO = "disco";
		public const string MH_RS_BAR = "bar";
		public const string MH_RS_RESTAURANT = "restaurant";

		static RoomSafe singleton = null;
		
		Dictionary<string, Type> roomClasses;
		List<Type> bedroomClasses;
		List<string> wallImages;
		List<string> floorImages;
		List<string> bedroomObjects;

		public static RoomSafe GetInstance()
		{
			if(singleton == null)
				singleton = new RoomSafe();

			return singleton;
		}

		/// <summary>
		/// After this, the next GetInstance call runs the constructor again and returns a new
		/// registry.
		/// </summary>
		public static void FullReset()
		{
			if(singleton != null)
				singleton = null;

		}
		
		RoomSafe()
		{
			roomClasses = new Dictionary<string, Type>();
			bedroomClasses = new List<Type>();

			PopulateWallImages();
			PopulateFloorImages();
			PopulateValidObjects();
			
			LoadRoomTemplates();
			LoadBedroomTemplates();
		}

		/// <summary>
		/// Each call creates a new instance through the type's parameterless constructor, so rooms
		/// are never shared; an unknown name logs and returns null.
		/// </summary>
		public Room GetRoom(string roomName)
		{
			Type type = null;
			if(!roomClasses.TryGetValue(roomName, out type))
			{
				Console.WriteLine("ERROR: Attempted to create room of type '"+roomName+"' which didn't exist.");
				return null;
			}
			return (Room)Activator.CreateInstance(type);
		}

		public Room GetBedroom()
		{
			// The wall is derived from the colour, so a bedroom's wall image and tint always
			// agree.
			MH_COLOUR colour = PickRandomColour();
			string wall = PickWall(colour);

			int i = RalveBex.Framework.Common.Random.Next(bedroomClasses.Count);

			Type type = bedroomClasses[i];
			// Each bedroom type must have a constructor taking (string wall, MH_COLOUR colour).
			return (Room)Activator.CreateInstance(type, wall, colour);
		}

		public List<string> GetRoomNames(bool includeReception, bool ignoreUnlocks)
		{
			List<string> roomNames = new List<string>();
			foreach(string s in roomClasses.Keys)
			{
				// The reception is never filtered by unlocks: it is either always included or
				// always skipped, depending on includeReception.
				if(!includeReception && s == MH_RS_RECEPTION){}
				else if(includeReception && s == MH_RS_RECEPTION){roomNames.Add(s);}
				else if(ignoreUnlocks || SaveManager.IsRoomUnlocked(s))
				{
					roomNames.Add(s);
				}
			}
			return roomNames;
		}

		public List<string> GetObjectNames()
		{
			// Returns the live list, not a copy.
			return bedroomObjects;
		}

		/// <summary>
		/// Only lowercase names match; anything else logs and returns MH_COLOUR.NONE.
		/// </summary>
		public MH_COLOUR StringToColour(string colourStr)
		{
			if(colourStr == "blue")
				return MH_COLOUR.BLUE;
			else if(colourStr == "green")
				return MH_COLOUR.GREEN;
			else if(colourStr == "red")
				return MH_COLOUR.RED;
			else if(colourStr == "yellow")
				return MH_COLOUR.YELLOW;
			else if(colourStr == "purple")
				return MH_COLOUR.PURPLE;
			else
			{
				Console.WriteLine("ERROR: Unable to convert string '"+colourStr+"' to enumeration.");
				return MH_COLOUR.NONE;
			}
		}

		string PickRandomWall()
		{
			int r = RalveBex.Framework.Common.Random.Next(wallImages.Count);
			return wallImages[r];
		}

		MH_COLOUR PickRandomColour()
		{
			// Each of the five colours has an equal 1-in-5 chance.
			int i = RalveBex.Framework.Common.Random.Next(5);
			if(i == 0)
				return MH_COLOUR.BLUE;
			else if(i == 1)
				return MH_COLOUR.GREEN;
			else if(i == 2)
				return MH_COLOUR.PURPLE;
			else if(i == 3)
				return MH_COLOUR.RED;
			else
				return MH_COLOUR.YELLOW;
		}

		/// <summary>
		/// The five named colours map to fixed wall names; any other value, such as NONE, falls
		/// back to a random entry from wallImages.
		/// </summary>
		string PickWall(MH_COLOUR colour)
		{
			if(colour == MH_COLOUR.RED)
				return "Red";
			else if(colour == MH_COLOUR.BLUE)
				return "Blue";
			else if(colour == MH_COLOUR.GREEN)
				return "Green";
			else if(colour == MH_COLOUR.PURPLE)
				return "Purple";
			else if(colour == MH_COLOUR.YELLOW)
				return "Yellow";
			else
				return PickRandomWall();
		}

		void LoadRoomTemplates()
		{
			roomClasses.Add(MH_RS_RECEPTION, typeof(ReceptionRoom));
			roomClasses.Add(MH_RS_BAR, typeof(BarRoom));
			roomClasses.Add(MH_RS_RESTAURANT, typeof(RestaurantRoom));
			roomClasses.Add(MH_RS_DISCO, typeof(DiscoRoom));
			roomClasses.Add(MH_RS_TOILET, typeof(ToiletRoom));
		}

		void LoadBedroomTemplates()
		{
			bedroomClasses.Add(typeof(BedroomSingle1Room));
			bedroomClasses.Add(typeof(BedroomTwin1Room));
			bedroomClasses.Add(typeof(BedroomSingle2Room));
			bedroomClasses.Add(typeof(BedroomSingle3Room));
			bedroomClasses.Add(typeof(BedroomDouble1Room));
		}

		void PopulateWallImages()
		{
			wallImages = new List<string>();
			wallImages.Add("Small");
		}

		void PopulateFloorImages()
		{
			floorImages = new List<string>();
			floorImages.Add("Single");
		}

		void PopulateValidObjects()
		{
			bedroomObjects = new List<string>();
			bedroomObjects.Add("Window");
			bedroomObjects.Add("TV");
			bedroomObjects.Add("Drawers");
			bedroomObjects.Add("Lamp");
			bedroomObjects.Add("Chair");
			bedroomObjects.Add("Plant");
		}
	}
}
