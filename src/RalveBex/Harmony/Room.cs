/*
 * Describes one hotel room: its name, wall and floor image names, colour, width in tiles, the
 * objects drawn in it and the monsters currently inside. Objects are stored across four parallel
 * lists (position, image name, frame grid, animation delay) that AddObject appends to together, so
 * one index addresses the same object in each list. The per-index getters log and return a default
 * instead of reading past the end. Monsters are kept as a list without duplicates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sce.PlayStation.Core;

namespace RalveBex.Harmony
{
	public class Room
	{
		protected string roomName;
		protected string wallImageName;
		protected string floorImageName;
		protected MH_COLOUR colour;
		/// <summary>
		/// Width in room tiles; UiRoom multiplies it by Hotel.RoomWidth and Hotel uses it to
		/// advance slot counts.
		/// </summary>
		protected int tilesOccupied;
		/// <summary>
		/// Parallel to objectImages, objectFrames and objectAnimDelay; every AddObject overload
		/// adds one entry to each so they stay the same length.
		/// </summary>
		protected List<Vector3> objectPositions;
		protected List<Vector2> objectFrames;
		protected List<float> objectAnimDelay;
		protected List<string> objectImages;
		protected List<Monster> monsters;

		public Room(string roomName, string wallImageName, string floorImageName, MH_COLOUR colour, int tilesOccupied)
		{
			this.roomName = roomName;
			this.wallImageName = wallImageName;
			this.floorImageName = floorImageName;
			this.colour = colour;
			this.tilesOccupied = tilesOccupied;
			objectPositions = new List<Vector3>();
			objectImages = new List<string>();
			objectFrames = new List<Vector2>();
			objectAnimDelay = new List<float>();
			monsters = new List<Monster>();
		}

		public void AddObject(string imageName, float x, float y, float z)
		{
			objectPositions.Add(new Vector3(x,y,z));
			objectImages.Add(imageName);
			// A 1x1 frame grid marks the object as a still image in UiRoom.
			objectFrames.Add(new Vector2(1,1));
			objectAnimDelay.Add(1);
		}

		/// <summary>
		/// tilesX and tilesY give the animation frame grid; e.g. 3 by 2 yields six frames.
		/// </summary>
		public void AddObject(string imageName, float x, float y, float z, int tilesX, int tilesY, float animDelay)
		{
			objectPositions.Add(new Vector3(x,y,z));
			objectImages.Add(imageName);
			objectFrames.Add(new Vector2(tilesX,tilesY));
			objectAnimDelay.Add(animDelay);
		}

		public string GetName()
		{
			return roomName;
		}

		public string GetWallImageName()
		{
			return wallImageName;
		}

		public string GetFloorImageName()
		{
			return floorImageName;
		}

		public MH_COLOUR GetColour()
		{
			return colour;
		}

		public int GetTilesOccupied()
		{
			return tilesOccupied;
		}

		public int GetTotalObjects()
		{
			return objectImages.Count;
		}

		/// <summary>
		/// Strips everything from the first dot in each image name and drops duplicates, so "Lamp",
		/// "Lamp.Red" and "Lamp.Blue" give one entry "Lamp".
		/// </summary>
		public List<string> GetUniqueObjects()
		{
			List<string> found = new List<string>();
			foreach(string s in objectImages)
			{
				if(!s.Contains("."))
				{
					if(!found.Contains(s))
						found.Add(s);
				}
				else
				{
					if(!found.Contains(s.Split('.')[0]))
						found.Add(s.Split('.')[0]);
				}
			}
			return found;
		}

		public string GetObjectImageName(int index)
		{
			// Only an index at or past the end is caught; it logs and returns the string "ERROR".
			if(index >= objectImages.Count)
			{
				Console.WriteLine("ERROR: Unable to find object at index "+index+" when attempting to obtain image name.");
				return "ERROR";
			}
			else
				return objectImages[index];
		}

		public Vector3 GetObjectOffset(int index)
		{
			if(index >= objectPositions.Count)
			{
				Console.WriteLine("ERROR: Unable to find object at index "+index+" when attempting to obtain offset.");
				// Fallback offset when the index is past the end.
				return new Vector3(0,0,1);
			}
			else
				return objectPositions[index];
		}

		public int GetObjectFrameX(int index)
		{
			if(index >= objectFrames.Count)
			{
				Console.WriteLine("ERROR: Unable to find object at index "+index+" when attempting to obtain frames.");
				// A fallback of 1 makes UiRoom treat a missing entry as a still image.
				return 1;
			}
			else
				return (int)objectFrames[index].X;
		}

		public int GetObjectFrameY(int index)
		{
			if(index >= objectFrames.Count)
			{
				Console.WriteLine("ERROR: Unable to find object at index "+index+" when attempting to obtain frames.");
				return 1;
			}
			else
				return (int)objectFrames[index].Y;
		}

		public float GetObjectAnimDelay(int index)
		{
			if(index >= objectAnimDelay.Count)
			{
				Console.WriteLine("ERROR: Unable to find object at index "+index+" when attempting to obtain animation delay.");
				return 1f;
			}
			else
				return objectAnimDelay[index];
		}

		/// <summary>
		/// Matches against the dot-stripped names from GetUniqueObjects, so the type "Lamp" also
		/// matches "Lamp.Red".
		/// </summary>
		public bool ContainsObjectType(string objectType)
		{
			foreach(string obj in GetUniqueObjects())
			{
				if(objectType == obj)
					return true;
			}
			return false;
		}

		public void AddMonster(Monster monster)
		{
			// Adding the same monster twice leaves only one entry.
			if(!monsters.Contains(monster))
				monsters.Add(monster);
		}

		public void RemoveMonster(Monster monster)
		{
			if(monsters.Contains(monster))
			{
				monsters.Remove(monster);
			}
		}

		public bool ContainsMonsterType(string monsterType)
		{
			foreach(Monster m in monsters)
			{
				if(m.GetMonsterType() == monsterType)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the live list, so callers that change it change this room's monsters.
		/// </summary>
		public List<Monster> GetMonsters()
		{
			return monsters;
		}
	}
}
