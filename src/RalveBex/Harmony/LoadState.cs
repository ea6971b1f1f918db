/*
 * Loading screen state that loads one resource of its group per Update call, textures first, then
 * songs, then sound effects, and widens a progress bar to match. The constructor selects the group
 * and schedules updates. Once every kind is loaded, it loads save data and leaderboards, disposes
 * the bar texture and makes a new MenuState active.
 */
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using RalveBex.Framework;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
	public class LoadState : GameState
	{
		/// <summary>
		/// Bar width reached when the loaded count equals the group's total.
		/// </summary>
		private const float PROGRESS_WIDTH = 130.0f;

		private Vector2 progressPos = new Vector2(10, 20);

		private Rectangle progressBarDest = new Rectangle(10, 20, PROGRESS_WIDTH, 10);

		private Texture2D tex = new Texture2D("/Application/masked_images/progress_bar.dds", false);

		private string loadGroup = "general";

		public List<string> options = new List<string>();

		public LoadState(string loadGroup)
		{
			this.loadGroup = loadGroup;
			ResourceManager.GetInstance().SetLoadGroup(loadGroup, false);
			ScheduleUpdate();
		}

		~LoadState()
		{
			tex.Dispose();
		}

		public override void Update(float dt)
		{
			// Each branch loads a single item, so loading is spread over many frames.
			if (!ResourceManager.GetInstance().IsAllTexturesLoaded(loadGroup))
			{
				ResourceManager.GetInstance().LoadNextTexture(loadGroup);

				// Width is the loaded share of the total scaled to 130, counting the item just
				// loaded; for example, 5 of 20 gives 130 / 20 * 5 = 32.5, truncated to 32.
				progressBarDest.Width = (int)(PROGRESS_WIDTH / ResourceManager.GetInstance().GetTotalItemsToLoad(loadGroup) * (ResourceManager.GetInstance().GetTexturesLoaded(loadGroup) + ResourceManager.GetInstance().GetSoundsLoaded(loadGroup) + ResourceManager.GetInstance().GetMusicLoaded(loadGroup)));
			}
			else if (!ResourceManager.GetInstance().IsAllSongsLoaded(loadGroup))
			{
				ResourceManager.GetInstance().LoadNextSong(loadGroup);

				progressBarDest.Width = (int)(PROGRESS_WIDTH / ResourceManager.GetInstance().GetTotalItemsToLoad(loadGroup) * (ResourceManager.GetInstance().GetTexturesLoaded(loadGroup) + ResourceManager.GetInstance().GetSoundsLoaded(loadGroup) + ResourceManager.GetInstance().GetMusicLoaded(loadGroup)));
			}
			else if (!ResourceManager.GetInstance().IsAllSoundsLoaded(loadGroup))
			{
				ResourceManager.GetInstance().LoadNextSfx(loadGroup);

				progressBarDest.Width = (int)(PROGRESS_WIDTH / ResourceManager.GetInstance().GetTotalItemsToLoad(loadGroup) * (ResourceManager.GetInstance().GetTexturesLoaded(loadGroup) + ResourceManager.GetInstance().GetSoundsLoaded(loadGroup) + ResourceManager.GetInstance().GetMusicLoaded(loadGroup)));
			}
			else
			{
				SaveManager.Instance.LoadData();

				StatsManager.Instance.LoadLeaderboards();

				tex.Dispose();

				Globals.GetInstance().SetActiveState(new MenuState());
			}
		}

		public bool BlocksDraw()
		{
			return false;
		}

		public bool BlocksUpdate()
		{
			return false;
		}
	}
}
