using Sce.PlayStation.HighLevel.GameEngine2D;
		
namespace RalveBex.Framework.UI
{
	public abstract class GameState : Scene, GameObj
	{
		public virtual void LoadContent()
		{
		}

		public virtual void UnloadContent()
		{
		}

		public virtual void Deconstruct()
		{

		}
	}
}
