/*
 * Defines the bar room and the shared base for bedrooms, both built on Room. Each passes a room
 * kind, wall and floor image names, a colour and an integer to the Room constructor. Bedroom
 * variants take their wall image and colour from the caller.
 */
using System;
using Sce.PlayStation.Core;

namespace RalveBex.Harmony
{
	/// <summary>
	/// A bar room with fixed images and no colour; the same "Bar" name serves as its wall, floor
	/// and overlay.
	/// </summary>
	public class BarRoom: Room
	{
		static string MH_BAR_WALL = "Bar";
		static string MH_BAR_FLOOR = "Bar";
		static string MH_BAR_OVERLAY = "Bar";
		
		public BarRoom() : base("bar", MH_BAR_WALL, MH_BAR_FLOOR, MH_COLOUR.NONE, 2)
		{
			// The overlay is added as an object at the origin, with 1 as its third argument.
			AddObject(MH_BAR_OVERLAY, 0, 0, 1);
		}
	}
	
	
	/// <summary>
	/// Holds the asset names that bedroom subclasses pick from by colour.
	/// </summary>
	public class BedroomBaseRoom: Room
	{
		protected static string MH_BBR_BED_RED = "Bed.Red";
		protected static string MH_BBR_BED_BLUE = "Bed.Blue";
		protected static string MH_BBR_BED_GREEN = "Bed.Green";
		protected static string MH_BBR_BED_YELLOW = "Bed.Yellow";
		protected static string MH_BBR_BED_PURPLE = "Bed.Purple";
		protected static string MH_BBR_BEDSIDE_RED = "BedSide.Red";
		protected static string MH_BBR_BEDSIDE_BLUE = "BedSide.Blue";
		protected static string MH_BBR_BEDSIDE_GREEN = "BedSide.Green";
		protected static string MH_BBR_BEDSIDE_YELLOW = "BedSide.Yellow";
		protected static string MH_BBR_BEDSIDE_PURPLE = "BedSide.Purple";
		protected static string MH_BBR_BEDDOUBLE_RED = "BedDouble.Red";
		protected static string MH_BBR_BEDDOUBLE_BLUE = "BedDouble.Blue";
		protected static string MH_BBR_BEDDOUBLE_GREEN = "BedDouble.Green";
		protected static string MH_BBR_BEDDOUBLE_YELLOW = "BedDouble.Yellow";
		protected static string MH_BBR_BEDDOUBLE_PURPLE = "BedDouble.Purple";
		protected static string MH_BBR_WINDOW = "Window";
		protected static string MH_BBR_DRAWERS = "Drawers";
		protected static string MH_BBR_TV  = "TV";
		protected static string MH_BBR_CHAIR  = "Chair";
		protected static string MH_BBR_PLANT  = "Plant";
		protected static string MH_BBR_LAMP  = "Lamp";
		protected static string MH_BBR_LAMP_RED  = "Lamp.Red";
		protected static string MH_BBR_LAMP_BLUE  = "Lamp.Blue";
		protected static string MH_BBR_LAMP_GREEN  = "Lamp.Green";
		protected static string MH_BBR_LAMP_YELLOW  = "Lamp.Yellow";
		protected static string MH_BBR_LAMP_PURPLE  = "Lamp.Purple";
		
		/// <summary>
		/// Fixes the floor to "Single" and passes the caller's wall image and colour through
		/// unchanged.
		/// </summary>
		public BedroomBaseRoom(string wallImageName, MH_COLOUR colour) : base("bedroom", wallImageName, "Single", colour, 1)
		{
		}
	}
}
