/*
 * Base scene for game screens, with empty load, unload and teardown hooks that subclasses
 * override.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
		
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

		/// <summary>
		/// Adds a positioned label with the given font to this scene and returns it for later
		/// edits.
		/// </summary>
		protected Label AddLabel(string text, float x, float y, FontMap font)
		{
			Label label = new Label();
			label.Position = new Vector2(x, y);
			label.Text = text;
			label.FontMap = font;
			AddChild(label);
			return label;
		}
	}
}
