namespace RalveBex.Harmony
{
	// Objects that are stored within the memory safe of the system.
	using System;
	using System.Collections.Generic;
	
	public class WantSafe
	{		
		// singleton pattern instance.
	    private static WantSafe singleton = null;
	    
	    // Wants are stored by string key in a dictionary.
		private Dictionary<string, DmWant> allWants;
		
	    
	    // access point to the data safe for wants.
	    public static WantSafe GetInstance()
	    {
	        if(singleton == null)
	        {
	            singleton = new WantSafe();
	        }
	        return singleton;
	    }
		
		// records what the possible wants are	
	    private WantSafe()
	    {
	        allWants = new Dictionary<string, DmWant>(); // initialise the want list
	        
	        // Wants are built once, when the singleton is first requested, so RoomSafe and
	        // MonsterManager must already hold their names by then. Names added later get no
	        // wants.
	        this.GenerateWants(true);
	    }
	    
	    // Retrives specified want, or null otherwise.
		public DmWant GetWantData(string wantName)
		{
			if(!IsValid(wantName)) // invalid want
			{
				Console.WriteLine("ERROR: Invalid want '" + wantName + "' passed to want data get method.");
				return null;
			}
			
			// Safe to index directly because IsValid has just confirmed the key. A null name
			// throws from ContainsKey rather than returning false.
			return allWants[wantName];
		}
		
		// checks if the specified want is valid.
		public bool IsValid(string wantName)
		{
			return allWants.ContainsKey(wantName);
		}
		
		// Takes in a monster, room need, monster need, decor need, colour need, and returns true (can be filled) or false (cannot be filled).
		public bool CanBeSatisfied(string monsterName, DmWant roomWant, DmWant monsterWant, DmWant decorWant, DmWant colourWant)
		{
			// check if needs unlocked. they ARENT at the want generation stage for some reason...
			if(roomWant != null && roomWant.targetItem != "bedroom" && !SaveManager.IsRoomUnlocked(roomWant.targetItem)) return false;
			// These unlock checks run before the null and type checks below, so a null roomWant
			// gets past them and is only rejected there.
			if(monsterWant != null && !SaveManager.IsMonsterUnlocked(monsterWant.targetItem)) return false;
			
		
			List<Room> allRooms = new List<Room>();
			// Floors are indexed from 0 to GetFloors() minus 1, and rooms from every floor are
			// pooled as the starting candidates.
			for(int i = 0; i < HotelManager.CurrentHotel.GetFloors(); i++)
			{
				foreach(Room r in HotelManager.CurrentHotel.GetRoomsOnFloor(i))
				{
					allRooms.Add(r);
				}
			}
										
			// roomWant is required and must be of type "room". The other three wants are optional,
			// and null means no constraint of that kind.
			if(roomWant == null || roomWant.type != "room") { Console.WriteLine("ERROR: Called CanBeSatisfied() with roomWant that was null or had type that wasn't 'room'."); return false; }
			if(monsterWant != null && monsterWant.type != "monster") { Console.WriteLine("ERROR: Called CanBeSatisfied() with monsterWant that wasn't 'monster'."); return false; }
			if(decorWant != null && decorWant.type != "decor") { Console.WriteLine("ERROR: Called CanBeSatisfied() with decorWant that wasn't 'decor'."); return false; }
			if(colourWant != null && colourWant.type != "colour") { Console.WriteLine("ERROR: Called CanBeSatisfied() with colourWant that wasn't 'colour'."); return false; }
			
			
			// Rooms to drop are collected first and removed after each loop, because removing from
			// allRooms inside its own foreach would throw an InvalidOperationException.
			List<Room> toRemove = new List<Room>();
			
			// if positive room want, anything that isn't the wants must be removed.
			// if negative want, then only the wants must be removed.
			foreach(Room r in allRooms)
			{
				// For example, a "bedroomNo" want drops every bedroom, while "bedroomYes" keeps
				// only bedrooms.
				if(roomWant.negative)
				{
					if(r.GetName()==roomWant.targetItem)
					{
						toRemove.Add(r);
					}
				}
				else
				{
					if(r.GetName()!=roomWant.targetItem)
					{
						toRemove.Add(r);
					}
				}
			}
			
			// execute the removal steps
			foreach(Room r in toRemove) allRooms.Remove(r);
			toRemove.Clear();
			// An empty candidate set after any filter means the combination cannot be satisfied.
			if(allRooms.Count == 0) return false; // no more available room candidates. :(
			
			// remove any with bad wants.
			foreach(Room r in allRooms)
			{
				foreach(Monster m in r.GetMonsters())
				{
					if(!m.WillShareWith(monsterName))
					{
						Console.WriteLine("REMOVE THIS! Monster '" + m.GetMonsterType() + "' won't share with a '" + monsterName +"' in the '" + r.GetName() + "'."); 
						toRemove.Add(r);
						// One refusing resident is enough to drop the room. Stopping here also
						// keeps the room from being queued more than once.
						break;
					}
				}
			}
			
			// execute the removal steps
			foreach(Room r in toRemove) allRooms.Remove(r);
			toRemove.Clear();
			
			if(allRooms.Count == 0) { Console.WriteLine("REMOVE THIS! Could not satisfy!"); return false; }// no more available room candidates. :(
			
			// if we wanted a bedroom, check the set for bedrooms with appropriate colours, monsters, and decor.
			if(colourWant != null && roomWant.targetItem == "bedroom" && !roomWant.negative)
			{
				// Colour is only filtered when a bedroom is positively wanted. For any other room
				// want a colourWant is silently ignored, not rejected.
				foreach(Room r in allRooms)
				{
					if(colourWant.negative)
					{
						if(r.GetColour()==RoomSafe.GetInstance().StringToColour(colourWant.targetItem))
						{
							toRemove.Add(r);
						}
					}
					else
					{
						if(r.GetColour()!=RoomSafe.GetInstance().StringToColour(colourWant.targetItem))
						{
							toRemove.Add(r);
						}
					}
				}
				
				// execute the removal steps
				foreach(Room r in toRemove) allRooms.Remove(r);
				toRemove.Clear();
			
				if(allRooms.Count == 0) return false; // no more available room candidates. :(
			}
			
			// Even a negative monster want needs that monster type to already be in the hotel.
			// Without one, the whole combination fails instead of every room passing.
			if(monsterWant != null)
			{
				// check if monster is in the hotel.
				
				if(!MonsterManager.GetInstance().IsMonsterInHotel(monsterWant.targetItem)) // need to find an existing monster!
				{
					Console.WriteLine("REMOVE THIS! Monster '" + monsterWant.targetItem + "' not in hotel yet!"); 
					return false;
				}
				
				foreach(Room r in allRooms)
				{
					if(monsterWant.negative)
					{
						if(r.ContainsMonsterType(monsterWant.targetItem))
						{
							toRemove.Add(r);
						}
					}
					else
					{
						if(!r.ContainsMonsterType(monsterWant.targetItem))
						{
							toRemove.Add(r);
						}
					}
				}
										
				// execute the removal steps
				foreach(Room r in toRemove) allRooms.Remove(r);
				toRemove.Clear();
			
				if(allRooms.Count == 0) return false; // no more available room candidates. :(
			}
			
			// Like colour, decor only narrows the set for a positive bedroom want and is otherwise
			// ignored.
			if(decorWant != null && roomWant.targetItem == "bedroom" && !roomWant.negative)
			{
				// A negative decor want fails outright when the hotel holds no such object at all,
				// even though every room would lack it.
				if(decorWant.negative)
				{
					if(!HotelManager.CurrentHotel.ContainsObject(decorWant.targetItem)) return false; // no point!
				}
				
				foreach(Room r in allRooms)
				{
					if(decorWant.negative)
					{
						if(r.ContainsObjectType(decorWant.targetItem))
						{
							toRemove.Add(r);
						}
					}
					else
					{
						if(!r.ContainsObjectType(decorWant.targetItem))
						{
							toRemove.Add(r);
						}
					}
				}
			
				// execute the removal steps
				foreach(Room r in toRemove) allRooms.Remove(r);
				toRemove.Clear();
			
				if(allRooms.Count == 0) return false; // no more available room candidates. :(
			}
			
			// True means at least one room survived every filter that applied.
			return (true);
		}
		
		// ----------------------------> Private helper methods. <----------------------!
		
		// general method for generating wants.
		private void GenerateWants(bool debug)
		{
			// generate want for every room type. (Yes/No)
			foreach(string roomName in RoomSafe.GetInstance().GetRoomNames(true, true))
			{
				// Each name yields a pair of wants, for example a room named "attic" gives
				// "atticYes" (negative false) and "atticNo" (negative true), both targeting
				// "attic".
				DmWant foundWant = new DmWant();
				foundWant.wantName = roomName + "Yes";
				foundWant.negative = false;
				foundWant.targetItem = roomName;
				foundWant.type = "room";
				// Dictionary.Add throws on a duplicate key, so every room, monster, decor and
				// colour name must be distinct across all groups. A room list that already holds
				// "bedroom", or a name equal to a colour, makes the constructor throw.
				allWants.Add(foundWant.wantName, foundWant);
				
				DmWant foundWant2 = new DmWant();
				foundWant2.wantName = roomName + "No";
				foundWant2.negative = true;
				foundWant2.targetItem = roomName;
				foundWant2.type = "room";
				allWants.Add(foundWant2.wantName, foundWant2);
				
				if(debug) Console.WriteLine("INFO: Generated positive/negative room want for '" + roomName + "'.");
			}
			
			// generate want for bedroom. (Yes/No)
			DmWant bedroom = new DmWant();
			bedroom.wantName = "bedroomYes";
			bedroom.negative = false;
			bedroom.targetItem = "bedroom";
			bedroom.type = "room";
			allWants.Add(bedroom.wantName, bedroom);
			
			DmWant bedroom2 = new DmWant();
			bedroom2.wantName = "bedroomNo";
			bedroom2.negative = true;
			bedroom2.targetItem = "bedroom";
			bedroom2.type = "room";
			allWants.Add(bedroom2.wantName, bedroom2);
			
			if(debug) Console.WriteLine("INFO: Generated positive/negative room want for 'bedroom'.");

			
			// generate want for every monster type. (Yes/No)
			foreach(string monsterName in MonsterManager.GetInstance().GetTemplateNames())
			{
				DmWant foundWant = new DmWant();
				foundWant.wantName = monsterName + "Yes";
				foundWant.negative = false;
				foundWant.targetItem = monsterName;
				foundWant.type = "monster";
				allWants.Add(foundWant.wantName, foundWant);
				
				DmWant foundWant2 = new DmWant();
				foundWant2.wantName = monsterName + "No";
				foundWant2.negative = true;
				foundWant2.targetItem = monsterName;
				foundWant2.type = "monster";
				allWants.Add(foundWant2.wantName, foundWant2);
				
				if(debug) Console.WriteLine("INFO: Generated positive/negative monster want for '" + monsterName + "'.");
			
			}
			
			// generate want for every decor item. (Yes/No)
			foreach(string decorName in RoomSafe.GetInstance().GetObjectNames())
			{
				DmWant foundWant = new DmWant();
				foundWant.wantName = decorName + "Yes";
				foundWant.negative = false;
				foundWant.targetItem = decorName;
				foundWant.type = "decor";
				allWants.Add(foundWant.wantName, foundWant);
				
				DmWant foundWant2 = new DmWant();
				foundWant2.wantName = decorName + "No";
				foundWant2.negative = true;
				foundWant2.targetItem = decorName;
				foundWant2.type = "decor";
				allWants.Add(foundWant2.wantName, foundWant2);
				
				if(debug) Console.WriteLine("INFO: Generated positive/negative decor want for '" + decorName + "'.");
			
			}
			
			// generate want for every colour. (Yes/No)
				DmWant red = new DmWant();
				red.wantName = "redYes";
				red.negative = false;
				red.targetItem = "red";
				red.type = "colour";
				allWants.Add(red.wantName, red);
				
				DmWant red2 = new DmWant();
				red2.wantName = "redNo";
				red2.negative = true;
				red2.targetItem = "red";
				red2.type = "colour";
				allWants.Add(red2.wantName, red2);
				
				if(debug) Console.WriteLine("INFO: Generated positive/negative colour want for 'red'.");
			
			
				DmWant blue = new DmWant();
				blue.wantName = "blueYes";
				blue.negative = false;
				blue.targetItem = "blue";
				blue.type = "colour";
				allWants.Add(blue.wantName, blue);
				
				DmWant blue2 = new DmWant();
				blue2.wantName = "blueNo";
				blue2.negative = true;
				blue2.targetItem = "blue";
				blue2.type = "colour";
				allWants.Add(blue2.wantName, blue2);
				
				if(debug) Console.WriteLine("INFO: Generated positive/negative colour want for 'blue'.");
			
				
				DmWant yellow = new DmWant();
				yellow.wantName = "yellowYes";
				yellow.negative = false;
				yellow.targetItem = "yellow";
				yellow.type = "colour";
				allWants.Add(yellow.wantName, yellow);
				
				DmWant yellow2 = new DmWant();
				yellow2.wantName = "yellowNo";
				yellow2.negative = true;
				yellow2.targetItem = "yellow";
				yellow2.type = "colour";
				allWants.Add(yellow2.wantName, yellow2);
				
				if(debug) Console.WriteLine("INFO: Generated positive/negative colour want for 'yellow'.");
			
			
				
				DmWant green = new DmWant();
				green.wantName = "greenYes";
				green.negative = false;
				green.targetItem = "green";
				green.type = "colour";
				allWants.Add(green.wantName, green);
				
				DmWant green2 = new DmWant();
				green2.wantName = "greenNo";
				green2.negative = true;
				green2.targetItem = "green";
				green2.type = "colour";
				allWants.Add(green2.wantName, green2);
				
				if(debug) Console.WriteLine("INFO: Generated positive/negative colour want for 'green'.");
			
				
				DmWant purple = new DmWant();
				purple.wantName = "purpleYes";
				purple.negative = false;
				purple.targetItem = "purple";
				purple.type = "colour";
				allWants.Add(purple.wantName, purple);
				
				DmWant purple2 = new DmWant();
				purple2.wantName = "purpleNo";
				purple2.negative = true;
				purple2.targetItem = "purple";
				purple2.type = "colour";
				allWants.Add(purple2.wantName, purple2);
				
				if(debug) Console.WriteLine("INFO: Generated positive/negative colour want for 'purple'.");
			
		}
		
		
	}
}
