/*
 * Creates the hotel used for play and holds it in static state, along with a monster spawn
 * immunity time. CreateHotel generates a random layout through RoomSafe, registers the spawnable
 * monster types with MonsterManager, stores the hotel as CurrentHotel, then spawns the starting
 * monsters. CreateTutorialHotel builds a fixed 2x2 layout and returns it without storing it or
 * touching monsters. Layouts are filled slot by slot: the slot counter starts at 2 after the
 * reception is placed, and each slot maps to a floor by integer division by rooms per floor.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RalveBex.Framework;

namespace RalveBex.Harmony
{
	public class HotelManager
	{
        public const string MH_HT_SMALL = "small";
        public const string MH_HT_MEDIUM = "medium";
		public const string MH_HT_LARGE = "large";
		
		/// <summary>
		/// Static, so the value set through MonsterSpawnImmunityTime is shared by every caller.
		/// </summary>
		static float immunityTime = 5.0f;
		static Hotel currentHotel = null;

		public static float MonsterSpawnImmunityTime
		{
			get { return immunityTime; }
			set { immunityTime = value; }
		}

		public static Hotel CurrentHotel
		{
			get { return currentHotel; }
		}

		public static Hotel CreateHotel(string key, int floors, int roomsPerFloor, int specialRooms, int numInitMonsters)
		{
			Hotel hotel = GenerateHotel(key, floors, roomsPerFloor, specialRooms);

			// Init with 'free' monsters.
			MonsterManager.GetInstance().AddSpawnableMonster("fishosaurus");
            MonsterManager.GetInstance().AddSpawnableMonster("vampire");

			if(SaveManager.IsMonsterUnlocked("succubus")) MonsterManager.GetInstance().AddSpawnableMonster("succubus");
			if(SaveManager.IsMonsterUnlocked("werebeaver")) MonsterManager.GetInstance().AddSpawnableMonster("werebeaver");
			if(SaveManager.IsMonsterUnlocked("shoblin")) MonsterManager.GetInstance().AddSpawnableMonster("shoblin");
			if(SaveManager.IsMonsterUnlocked("cowboy")) MonsterManager.GetInstance().AddSpawnableMonster("cowboy");

			// Stored before the spawn loop, so code that reads CurrentHotel while monsters spawn
			// sees this hotel.
			currentHotel = hotel;

			for(int i = 0; i < numInitMonsters; i++)
			{
				MonsterManager.GetInstance().SpawnMonster();
			}
			return hotel;			
		}

		public static Hotel CreateTutorialHotel()
		{
			int total = 4;
			int curCount = 2;

			// Only generate a 2x2.
			Hotel hotel = new Hotel(MH_HT_SMALL, 2, 2);
			hotel.AddRoomToFloor(0, RoomSafe.GetInstance().GetRoom(RoomSafe.MH_RS_RECEPTION));
			
			// Slots 2 and 3 both map to floor 1 (2/2 and 3/2), so floor 1 holds two bedrooms and
			// floor 0 holds only the reception.
			while(curCount < total)
			{
				hotel.AddRoomToFloor(curCount/2,  RoomSafe.GetInstance().GetBedroom());
				curCount ++;
			}

			return hotel;
		}

		static Hotel GenerateHotel(string key, int floors, int roomsPerFloor, int maxSpecialRooms)
		{
			// Total slots across the hotel; e.g. 3 floors of 4 rooms gives 12.
			int total = floors * roomsPerFloor;
			// Starts at 2, so slots 0 and 1 count as taken by the reception added below.
			int curCount = 2;
			int curSpecialCount = 0;

			Hotel hotel = new Hotel(key, floors, roomsPerFloor);
			hotel.AddRoomToFloor(0, RoomSafe.GetInstance().GetRoom(RoomSafe.MH_RS_RECEPTION));
			
			while(curCount < total)
			{
				// A bedroom is forced once the special room limit is reached or the slot is the
				// last on its floor; e.g. with 4 rooms per floor, slots 3, 7 and 11 are always
				// bedrooms.
				if(curSpecialCount >= maxSpecialRooms || (curCount%roomsPerFloor) == (roomsPerFloor-1))
				{
					// Fill rest with bedrooms.
					hotel.AddRoomToFloor(curCount/roomsPerFloor, RoomSafe.GetInstance().GetBedroom());
					curCount ++;
				}
				else
				{
					float rand = (float)RalveBex.Framework.Common.Random.NextDouble();
					// Roughly a 40% chance per free slot of trying a special room.
					if(rand < 0.4f)
					{
						// Only unlocked rooms, with the reception excluded; an empty list falls
						// back to a bedroom.
						List<string> validRooms = RoomSafe.GetInstance().GetRoomNames(false, false);
						if(validRooms.Count == 0)
						{
							hotel.AddRoomToFloor(curCount/roomsPerFloor, RoomSafe.GetInstance().GetBedroom());
							curCount ++;
						}
						else
						{
							int rm = RalveBex.Framework.Common.Random.Next(validRooms.Count);
							string roomName = validRooms[rm];
							Room room = RoomSafe.GetInstance().GetRoom(roomName);
							hotel.AddRoomToFloor(curCount/roomsPerFloor, room);
							// The counter advances by the room's tile count, so a 2-tile room at
							// slot 5 moves the counter to 7.
							curCount += room.GetTilesOccupied();
							curSpecialCount ++;
						}
					}
					else
					{
						hotel.AddRoomToFloor(curCount/roomsPerFloor, RoomSafe.GetInstance().GetBedroom());
						curCount ++;
					}
				}
			}

			return hotel;
		}
    }
}
