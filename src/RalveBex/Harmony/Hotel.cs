/*
 * Builds and queries a hotel's layout as an array of floors, each floor a list of Room objects in
 * the order they were added. The constructor fixes the floor count and a pixel width from rooms
 * per floor. AddRoomToFloor fills the floors and keeps a running tile total for floor 0. The
 * lookups scan every floor for a room name or, in rooms named "bedroom", for an object name.
 */
using System.Collections.Generic;

using Sce.PlayStation.Core;
using RalveBex.Framework;

namespace RalveBex.Harmony
{
    public class Hotel
	{
		public const float FloorBoardHeight = 25.0f;
		public const float RoomWidth = 275.0f;
		public const float FloorHeight = 244.0f;
		public const float BasementHeight = 80.0f;

		/// <summary>
		/// One list per floor, indexed from 0; the array length is fixed at construction.
		/// </summary>
		List<Room>[] floors;
		float width = 0.0f;
		/// <summary>
		/// Sum of GetTilesOccupied over floor 0 rooms, so it counts tiles, not pixels like width.
		/// </summary>
		float floorWidth = 0.0f;
		string key = HotelManager.MH_HT_SMALL;

		public float Width
		{
			get{ return width; }
		}

		public float FloorWidth
		{
			get{ return floorWidth; }
		}

		public string Key
		{
			get{ return key; }
		}

		public Hotel(string key, int floorCount, int roomsPerFloor)
		{
			this.key = key;
			floors = new List<Room>[floorCount];

			for(int i = 0; i < floorCount; i++)
			{
				floors[i] = new List<Room>();
			}

			// Example: 4 rooms per floor gives 4 * 275 = 1100.
			width = roomsPerFloor * RoomWidth;
		}

		public void AddRoomToFloor(int floorNum, Room room)
		{
			floors[floorNum].Add(room);

			// Only rooms added to floor 0 update floorWidth; rooms on other floors leave it
			// unchanged.
			if(floorNum == 0)
				floorWidth += room.GetTilesOccupied();
		}

		public int GetFloors()
		{
			return floors.Length;
		}

		public List<Room> GetRoomsOnFloor(int floorNum)
		{
			return floors[floorNum];
		}

		public static UiRoom GenerateRoom(Vector2 curPos, Room rm)
		{
			return new UiRoom(curPos, rm);
		}

		public bool HasSpecialRoom(string roomName)
		{
			for(int floor = 0; floor < GetFloors(); floor++)
			{
				foreach(Room rm in GetRoomsOnFloor(floor))
				{
					if(rm.GetName() == roomName)
						return true;
				}
			}
			return false;
		}

		public bool ContainsObject(string objectName)
		{
			for(int floor = 0; floor < GetFloors(); floor++)
			{
				foreach(Room rm in GetRoomsOnFloor(floor))
				{
					// Only rooms whose name is exactly "bedroom" are checked for objects; all
					// other rooms are skipped.
					if(rm.GetName() == "bedroom")
					{
						foreach(string obj in rm.GetUniqueObjects())
						{
							if(objectName == obj)
								return true;
						}
					}
				}
			}
			return false;
		}
	}
}
