using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using RalveBex.Framework;
using RalveBex.Framework.UI;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace RalveBex.Harmony
{
public enum MH_COLOUR
{
	RED,
	GREEN,
	BLUE,
	YELLOW,
	PURPLE,
	NONE
}

public enum MH_MOOD
{
	HAPPY,
	UNHAPPY,
	ANGRY
}
	
}
