namespace RalveBex.Harmony
{
	using System.Xml.Serialization;
	using System.Collections.Generic;
	using System;
	
	/// <summary>
	/// A monster's current set of wants, checked against the room it is in.
	/// </summary>
	public class Want
	{
		private List<DmWant> wants;
		
		public Want(List<DmWant> wants)
		{
			this.wants = wants;
			
			Console.Write("New want: ");
			foreach(DmWant w in wants) Console.Write(w.wantName + ", ");
			Console.WriteLine("");
		}
		
		public List<string> GetWantNames()
		{
			List<string> toReturn = new List<string>();
			foreach(DmWant w in wants) toReturn.Add(w.wantName);
			return toReturn;
		}
			
		/// <summary>
		/// Refuses only when a negative monster want names this monster type.
		/// </summary>
		public bool WillShareWith(string monster)
		{
			foreach(DmWant w in wants)
			{
				if(w.type != "monster") continue; // only concerned with monster wants.
				if(!w.negative) continue; // only concerned with wants about preventing this monster sharing.
				if(w.targetItem == monster) return false;
			}
			return true;
		}
		
		/// <summary>
		/// Every want must hold, and the first failure returns false. An empty list is satisfied as
		/// long as the monster is in a room.
		/// </summary>
		public bool IsSatisfied(Monster parent)
		{
			if(parent.Room == null) return false; // No point being here if we're not in a room.
			
			bool found;
			foreach(DmWant w in wants)
			{
				if(w.type == "colour")
				{
					MH_COLOUR rColour = parent.Room.GetColour();
					MH_COLOUR wColour = RoomSafe.GetInstance().StringToColour(w.targetItem);
					if(w.negative)
					{
						if(rColour == wColour) return false; // FAILED
					}
					else
					{
						if(rColour != wColour) return false; // FAILED
					}			
				}
				else if(w.type == "room")
				{
					if(w.negative)
					{
						if(w.targetItem == parent.Room.GetName())
						{
							return false; // FAILED
						}
					}
					else
					{
						if(w.targetItem != parent.Room.GetName())
						{
							return false; // FAILED
						}
					}
				}
				else if(w.type == "decor")
				{
					if(w.negative)
					{
						// Any matching object in the room fails a negative decor want.
						foreach(string s in parent.Room.GetUniqueObjects())
						{
							if(s == w.targetItem) return false;
						}
					}
					else
					{
						found = false;
						foreach(string s in parent.Room.GetUniqueObjects())
						{
							if(s == w.targetItem)
							{
								found = true;
								break;
							}
						}
						if(!found) return false;
					}
				}
				else if(w.type == "monster")
				{
					if(w.negative)
					{
						if(parent.Room.ContainsMonsterType(w.targetItem)) return false; // FAILED
					}
					else
					{
						if(!parent.Room.ContainsMonsterType(w.targetItem)) return false; // FAILED
					}
				}
				else
				{
					Console.WriteLine("ERROR: Found unknown want type '" + w.type + "'.");
					// An unknown type ends the check as satisfied, so the wants after it are never
					// tested.
					return true;
				}
			}
			return true;
		}
	}
	
	/// <summary>
	/// Read from XML: the name is an attribute, and type, item-name and negative are child
	/// elements.
	/// </summary>
	[XmlRoot(ElementName="want")]
	public class DmWant
	{
		private string m_wantName; // name of the want.
		[XmlAttribute(AttributeName="name")]
		public string wantName { get{return m_wantName;} set{m_wantName = value;} }
		
		private string m_type; // room, monster, decor.
		/// <summary>
		/// IsSatisfied also accepts "colour", matched against the room's colour.
		/// </summary>
		[XmlElement(ElementName="type")]
		public string type { get{return m_type;} set{m_type = value;} }
		
		private string m_targetItem; // name of the target item.
		[XmlElement(ElementName="item-name")]
		public string targetItem { get{return m_targetItem;} set{m_targetItem = value;} }
		
		private bool m_negative; // if true, it is the negation (i need room, i need not-room)
		[XmlElement(ElementName="negative")]
		public bool negative { get{return m_negative;} set{m_negative = value;} }
	}
	
	// Template of a kind of monster: how it behaves and what it may want.
	public class DmMonster
	{
		public string monsterName;
		public string imageName;
		public float angerDelay;
		public float harmonyPeriod;
		public float minHarmony;
		public float maxHarmony;
		public float minWantSwapPeriod;
		public float maxWantSwapPeriod;
		public List<string> roomWants;
		public List<string> monsterWants;
		public List<string> colourWants;
		public List<string> decorWants;
	}
}
