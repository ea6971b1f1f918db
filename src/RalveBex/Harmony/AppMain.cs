namespace RalveBex.Harmony {
	using Sce.PlayStation.Core;
	using Sce.PlayStation.Core.Environment;
	using Sce.PlayStation.Core.Input;
	using Sce.PlayStation.Core.Graphics;
	using Sce.PlayStation.Core.Audio;
	using Sce.PlayStation.HighLevel.GameEngine2D;
	using Sce.PlayStation.HighLevel.GameEngine2D.Base;
	using Sce.PlayStation.HighLevel.UI;
	using RalveBex.Framework.UI;


	public class AppMain {
		
		/// <summary>
		/// Globals' active state is polled once per frame, and the scene is replaced when a
		/// different object is set.
		/// </summary>
		public static void Main(string[] args) {
			Initialize();
			GameState state = new LoadState("gameplay");
			// true leaves the frame loop to this method rather than the Director.
			Director.Instance.RunWithScene(state, true);
			// Registered after the first scene runs, so the loop's first comparison finds them
			// equal.
			Globals.GetInstance().SetActiveState(state);
			
			// Each frame handles events, updates, renders, swaps, then calls PostSwap, in that
			// order.
			while(Globals.GetInstance().IsRunning()) { 
				if(Globals.GetInstance().GetActiveState() != state) {
					state = Globals.GetInstance().GetActiveState();
					Director.Instance.ReplaceScene(state);
				}
				// Handle Home button and incoming events
				SystemEvents.CheckEvents();
				// Update
				Director.Instance.Update();
				// Draw
				Director.Instance.Render();
				// Present
				Director.Instance.GL.Context.SwapBuffers();
				Director.Instance.PostSwap();
			}
			// Reached only once Globals reports the game is no longer running.
			Director.Terminate();
		}
		
		
		//NOTE: Init must call UISystem.Initialize() to set up the UI
		public static void Initialize() {	
			// Set up the graphics system
			uint spritesCapacity = 500;
			uint drawHelpersCapacity = 400;

			// Initialize 'Director' singleton (only once per application). The Director class manages all 2D framework resources.
			Director.Initialize(spritesCapacity, drawHelpersCapacity, Globals.GetInstance().GetCanvas());

			// Set the color the frame buffer gets cleared to every frame.
			Director.Instance.GL.Context.SetClearColor(Colors.Black);
			
			// Initialize 'UISystem' singleton.
			UISystem.Initialize(Director.Instance.GL.Context);

			// Now you are ready to start creating, rendering and running Scenes, etc.

			Globals.GetInstance().DefineGameplayLoadGroup();
		}
	}

}
