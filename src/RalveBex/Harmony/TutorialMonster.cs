using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace RalveBex.Harmony
{
	/// <summary>
	/// The tutorial's scripted monster: it moves as a UiMonster does, and its one want and its mood are set by the tutorial.
	/// </summary>
	public class TutorialMonster : UiMonster
	{
		public enum State
		{
			HAPPY,
			UNHAPPY,
			ANGRY
		}

		private TutorialWantsDialog wantsDlg;
		private State state = State.HAPPY;
		private DmWant want;
		private int score;

		public TutorialMonster(string imageName, Node aboveHotelNd)
			: base(imageName, aboveHotelNd, new Vector2(TutorialState.PORTAL_X, TutorialState.PORTAL_Y))
		{
			wantsDlg = new TutorialWantsDialog(this);
			AddWantsNode(wantsDlg.GetNode());
		}

		/// <summary>
		/// Does not call the base Update, so the mood changes only through ForceState or
		/// PlaceInRoom.
		/// </summary>
		public override void Update(float dt)
		{
			UpdateMovement(dt);
		}

		/// <summary>
		/// Moves into the room, and turns happy where the room meets its want.
		/// </summary>
		public override void PlaceInRoom(UiRoom r)
		{
			MoveInto(r);
			// A negative want flips the name test, so any room other than the target satisfies it.
			// With no want set, placing never changes the mood.
			if (want != null && (r.Datamodel.GetName() == want.targetItem) != want.negative)
			{
				ForceState(State.HAPPY);
			}
		}

		public void SetWant(string wantName)
		{
			want = WantSafe.GetInstance().GetWantData(wantName);
			wantsDlg.UpdateWants(new List<string> { wantName });
		}

		public void ForceState(State newState)
		{
			state = newState;
			// The cast needs State's values HAPPY, UNHAPPY and ANGRY to line up with the matching
			// MH_MOOD values.
			ShowMood((MH_MOOD)newState);
		}

		public bool IsHappy()
		{
			return state == State.HAPPY;
		}

		/// <summary>
		/// Only a happy monster earns. Each earning call adds the base score to the running total
		/// and raises a coin.
		/// </summary>
		public override int GenerateScore()
		{
			if (!IsHappy())
			{
				return 0;
			}
			score += MonsterManager.MH_MS_BASESCORE;
			RaiseCoin();
			return MonsterManager.MH_MS_BASESCORE;
		}

		public int GetScore()
		{
			return score;
		}
	}
}
