/*
 * Tracks player progress: XP and rank stored through SaveManager, the current run's coins and
 * elapsed time kept in memory, and three local top-ten leaderboards. At the end of a run,
 * CommitAndSaveStats adds the coins to XP, inserts a leaderboard entry when the score qualifies,
 * and saves. ProcessUnlocks maps the rank to the hotels, monsters and rooms to unlock.
 * LoadLeaderboards must run before any leaderboard method, because the two dictionaries are null
 * until then.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;

namespace RalveBex.Harmony
{	
	// Singleton
	public class StatsManager
	{
		/// <summary>
		/// The instance is created on first access and reused afterwards.
		/// </summary>
		public static StatsManager Instance
		{
			get {
				if(privateInstance == null)
				{
					privateInstance = new StatsManager();
				}
				return privateInstance;
			}
		}
		
		/// <summary>
		/// XP thresholds in ascending order, where reaching RANKn gives rank n. GetRank and
		/// GetXPForNextRank both rely on this order.
		/// </summary>
		public const int RANK0 = 0;
		public const int RANK1 = 10000;
		public const int RANK2 = 20000;
		public const int RANK3 = 40000;
		public const int RANK4 = 75000;
		public const int RANK5 = 120000;
		public const int RANK6 = 170000;
		public const int RANK7 = 230000;
		public const int RANK8 = 340000;
		public const int RANK9 = 450000;
		public const int RANK10 = 600000;
		
		private const string KEY_XP = "xp";
		
		public int XP
		{
			get
			{
				// XP is stored in the save data as text. A missing or unparsable value reads as 0,
				// and the setter writes the value back as a decimal string.
				if (SaveManager.Instance.GetAttr(KEY_XP) != null)
				{
					int result;
					if(int.TryParse(SaveManager.Instance.GetAttr(KEY_XP), out result))
					{
						return result;
					}

				}
				return 0;
			}
			set
			{
				SaveManager.Instance.AddAttr(KEY_XP, "" + value);
			}
		}
		/// <summary>
		/// Coins and time belong only to the current run and are not saved here. ResetStats clears
		/// them and leaves XP untouched.
		/// </summary>
		private int curCoins = 0;
		public int Coins { get { return curCoins; } set { curCoins = value; } }
		private float gameTime = 0.0f;
		public float TimeTaken { get { return gameTime; } }
		
		public void ResetStats()
		{
			gameTime = 0;
			curCoins = 0;
		}
		public void Update(float dt)
		{
			gameTime += dt;
		}
		
		public void ProcessUnlocks()
		{
			int rank = this.GetRank();
			// Every rank from 0 up to the current one is unlocked again on each call, so ranks
			// skipped by a large XP gain are still covered. Rank 0 maps to no unlock.
			for(int i = 0; i <= rank; i++)
			{
				this.PerformUnlockForRank(i);
			}
		}
		
		public bool CommitAndSaveStats()
		{
			bool newHighScore = false;
			// Coins are added to XP before the leaderboard check, and the same Coins value is
			// scored. Calling this twice adds the coins again and may insert a second entry.
			this.XP += this.Coins;
			if(HasHighScore())
			{
				AddHighScore();
				newHighScore = true;
			}
			SaveManager.Instance.SaveData();
			return newHighScore;
		}
		
		public int GetRank() { return GetRank(XP); }
		public int GetRank(int curXP)
		{
			// Example: 45000 XP is not below RANK3 (40000) but is below RANK4 (75000), giving rank
			// 3. From 600000 XP upward the rank is 10.
			if(curXP < RANK1) { return RANK0; }
			else if(curXP < RANK2) { return 1; }
			else if(curXP < RANK3) { return 2; }
			else if(curXP < RANK4) { return 3; }
			else if(curXP < RANK5) { return 4; }
			else if(curXP < RANK6) { return 5; }
			else if(curXP < RANK7) { return 6; }
			else if(curXP < RANK8) { return 7; }
			else if(curXP < RANK9) { return 8; }
			else if(curXP < RANK10) { return 9; }
			else return 10;
		}
		
		public int GetXPForNextRank(int rank)
		{
			// Returns the threshold of the rank above. Rank 10, or any value outside 0 to 9, gives
			// -1.
			switch(rank)
			{
			case 0: return RANK1;
			case 1: return RANK2;
			case 2: return RANK3;
			case 3: return RANK4;
			case 4: return RANK5;
			case 5: return RANK6;
			case 6: return RANK7;
			case 7: return RANK8;
			case 8: return RANK9;
			case 9: return RANK10;
			default: return -1;
			}
		}
		
		public int GetXPToNextUnlock()
		{
			int curXP = this.XP;
			int nextRankXP = GetXPForNextRank(GetRank());
			// At rank 10 there is no next threshold, so -1 is passed through. Otherwise, for
			// example, 45000 XP at rank 3 needs 75000 − 45000 = 30000 more.
			if(nextRankXP < 0) { return -1; }
			return nextRankXP - curXP;
		}
		
		public enum UnlockId
		{
			UNLOCK_HOTEL_MED,
			UNLOCK_HOTEL_LARGE,
			UNLOCK_MONSTER_SUCCUBUS,
			UNLOCK_MONSTER_SHOBLIN,
			UNLOCK_MONSTER_WEREBEAVER,
			UNLOCK_MONSTER_COWBOY,
			UNLOCK_ROOM_DISCO,
			UNLOCK_ROOM_BAR,
			UNLOCK_ROOM_RESTURANT,
			UNLOCK_ROOM_TOILET,
			UNLOCK_TROPHY,
			UNLOCK_NULL
		}
		
		public string GetUnlockName(int rank)
		{
			// Ranks outside 1 to 10 give an empty name.
			switch(this.GetUnlockedId(rank))
			{
			case UnlockId.UNLOCK_HOTEL_MED: return "Medium hotels";
			case UnlockId.UNLOCK_HOTEL_LARGE: return "Large hotels";
			case UnlockId.UNLOCK_MONSTER_SUCCUBUS: return "The Succubus";
			case UnlockId.UNLOCK_MONSTER_SHOBLIN: return "The Shoblin";
			case UnlockId.UNLOCK_MONSTER_WEREBEAVER: return "The WereBeaver";
			case UnlockId.UNLOCK_MONSTER_COWBOY: return "The Beautiful Cowboy";
			case UnlockId.UNLOCK_ROOM_DISCO: return "The Disco";
			case UnlockId.UNLOCK_ROOM_BAR: return "The Bar";
			case UnlockId.UNLOCK_ROOM_RESTURANT: return "The Resturant";
			case UnlockId.UNLOCK_ROOM_TOILET: return "The Toilet";
			default: return "";
			}
		}
		
		public string GetUnlockImage(int rank)
		{
			switch(this.GetUnlockedId(rank))
			{
			case UnlockId.UNLOCK_HOTEL_MED: return  "UI.Unlocks.Medium";
			case UnlockId.UNLOCK_HOTEL_LARGE: return  "UI.Unlocks.Large";
			case UnlockId.UNLOCK_MONSTER_SUCCUBUS: return  "UI.Unlocks.Succubus";
			case UnlockId.UNLOCK_MONSTER_SHOBLIN: return  "UI.Unlocks.Shoblin";
			case UnlockId.UNLOCK_MONSTER_WEREBEAVER:return  "UI.Unlocks.Werebeaver";
			case UnlockId.UNLOCK_MONSTER_COWBOY: return  "UI.Unlocks.Cowboy";
			case UnlockId.UNLOCK_ROOM_DISCO: return "UI.Unlocks.Disco";
			case UnlockId.UNLOCK_ROOM_BAR: return  "UI.Unlocks.Bar";
			case UnlockId.UNLOCK_ROOM_RESTURANT: return "UI.Unlocks.Restaurant";
			case UnlockId.UNLOCK_ROOM_TOILET:return  "UI.Unlocks.Toilet";
			case UnlockId.UNLOCK_TROPHY:return  "UI.Unlocks.Trophy";
			default: return "";
			}
		}
		
		private UnlockId GetUnlockedId(int rank)
		{
			// Table mapping ranks 1 to 10 to one unlock each. GetUnlockName, GetUnlockImage and
			// PerformUnlockForRank all read it, so reordering it changes all three together.
			switch(rank)
			{
			case 1: return UnlockId.UNLOCK_ROOM_BAR;
			case 2: return UnlockId.UNLOCK_MONSTER_SUCCUBUS;
			case 3: return UnlockId.UNLOCK_ROOM_TOILET;
			case 4: return UnlockId.UNLOCK_HOTEL_MED;
			case 5: return UnlockId.UNLOCK_MONSTER_WEREBEAVER;
			case 6: return UnlockId.UNLOCK_ROOM_DISCO;
			case 7: return UnlockId.UNLOCK_MONSTER_SHOBLIN;
			case 8: return UnlockId.UNLOCK_ROOM_RESTURANT;
			case 9: return UnlockId.UNLOCK_HOTEL_LARGE;
			case 10: return UnlockId.UNLOCK_MONSTER_COWBOY;
			default: return UnlockId.UNLOCK_NULL;
			}
		}
		
		public void PerformUnlockForRank(int rank)
		{
			// Passes lowercase keys to the static SaveManager unlock methods. Ranks with no unlock
			// fall to the default and do nothing.
			switch(this.GetUnlockedId(rank))
			{
			case UnlockId.UNLOCK_HOTEL_MED:
				SaveManager.UnlockHotel("medium");
				break;
			case UnlockId.UNLOCK_HOTEL_LARGE:
				SaveManager.UnlockHotel("large");
				break;
			case UnlockId.UNLOCK_MONSTER_SUCCUBUS:
				SaveManager.UnlockMonster("succubus");
				break;
			case UnlockId.UNLOCK_MONSTER_SHOBLIN:
				SaveManager.UnlockMonster("shoblin");
				break;
			case UnlockId.UNLOCK_MONSTER_WEREBEAVER:
				SaveManager.UnlockMonster("werebeaver");
				break;
			case UnlockId.UNLOCK_MONSTER_COWBOY:
				SaveManager.UnlockMonster("cowboy");
				break;
			case UnlockId.UNLOCK_ROOM_DISCO:
				SaveManager.UnlockRoom("disco");
				break;
			case UnlockId.UNLOCK_ROOM_BAR:
				SaveManager.UnlockRoom("bar");
				break;
			case UnlockId.UNLOCK_ROOM_RESTURANT:
				SaveManager.UnlockRoom("restaurant");
				break;
			case UnlockId.UNLOCK_ROOM_TOILET:
				SaveManager.UnlockRoom("toilet");
				break;
			default:
				break;
			}
		}
		
		Dictionary<string, List<string>> leaderboards_names;
		Dictionary<string, List<int>> leaderboards_scores;
		public void LoadLeaderboards()
		{
			// Rebuilds both dictionaries from scratch, so any in-memory entries are replaced by
			// the saved ones.
			leaderboards_names = new Dictionary<string, List<string>>();
			leaderboards_scores = new Dictionary<string, List<int>>();
			
			leaderboards_names.Add("small", new List<string>());
			leaderboards_names.Add("medium", new List<string>());
			leaderboards_names.Add("large", new List<string>());
			leaderboards_scores.Add("small", new List<int>());
			leaderboards_scores.Add("medium", new List<int>());
			leaderboards_scores.Add("large", new List<int>());
			
			// Each board always has exactly ten slots. A name defaults to an empty string and a
			// score to -1, which marks the slot as free. Saved values under "ld.<board>.name.<i>"
			// and "ld.<board>.score.<i>" overwrite these defaults, and a score that fails to parse
			// leaves the slot free.
			for(int i = 0; i < 10; i++)
			{
				leaderboards_names["small"].Add(""); leaderboards_names["medium"].Add(""); leaderboards_names["large"].Add("");
				leaderboards_scores["small"].Add(-1); leaderboards_scores["medium"].Add(-1); leaderboards_scores["large"].Add(-1);
				
				string result = SaveManager.Instance.GetAttr("ld.small.name." + i);
				if(result != null)
				{
					leaderboards_names["small"][i] = result;
				}
				result = SaveManager.Instance.GetAttr("ld.medium.name." + i);
				if(result != null)
				{
					leaderboards_names["medium"][i] = result;
				}
				result = SaveManager.Instance.GetAttr("ld.large.name." + i);
				if(result != null)
				{
					leaderboards_names["large"][i] = result;
				}
				int iResult;
				if(SaveManager.Instance.GetAttr("ld.small.score." + i) != null && int.TryParse(SaveManager.Instance.GetAttr("ld.small.score." + i), out iResult))
				{
					leaderboards_scores["small"][i] = iResult;
				}
				if(SaveManager.Instance.GetAttr("ld.medium.score." + i) != null && int.TryParse(SaveManager.Instance.GetAttr("ld.medium.score." + i), out iResult))
				{
					leaderboards_scores["medium"][i] = iResult;
				}
				if(SaveManager.Instance.GetAttr("ld.large.score." + i) != null && int.TryParse(SaveManager.Instance.GetAttr("ld.large.score." + i), out iResult))
				{
					leaderboards_scores["large"][i] = iResult;
				}
			}
		}
		public bool HasHighScore()
		{
			string key = HotelManager.CurrentHotel.Key;
			
			// With fewer than ten entries, any score qualifies, even zero.
			if(GetLocalScoreCount(key) < 10)
			{
				return true;
			}
			
			// Otherwise Coins must be strictly greater than some stored score, so a tie with the
			// lowest entry does not qualify.
			for(int i = 0; i < GetLocalScoreCount(key); i++)
			{
				if(GetLocalUserScore(key, i) < Coins)
				{
					return true;
				}
			}
			return false;
		}
		public void AddHighScore()
		{
			string key = HotelManager.CurrentHotel.Key;
			
			// Entries are kept in descending order, so the first slot with a lower score is where
			// the new entry belongs. A tie stays above the new entry.
			for(int i = 0; i < GetLocalScoreCount(key); i++)
			{
				if(GetLocalUserScore(key, i) < Coins)
				{
					// Shifts slots i to 8 down by one, dropping the old slot 9. Example: scores
					// 500, 300, 100 with 200 coins gives i = 2, so 100 moves to slot 3 and 200
					// lands in slot 2.
					for(int j = 9; j > i; j--)
					{
						SetLocalUserName(key, j, GetLocalUserName(key, j-1));
						SetLocalUserScore(key, j, GetLocalUserScore(key, j-1));
					}
					
					SetLocalUserName(key, i, "You! " + System.DateTime.Now.ToString("MM/dd/yyyy h.mm tt"));
					SetLocalUserScore(key, i, Coins);
					return;
				}
			}
			
			// Reached only when no stored score is lower, so the entry goes into the first free
			// slot. CommitAndSaveStats calls this only after HasHighScore returns true, which in
			// this case guarantees a free slot exists.
			SetLocalUserName(key, GetLocalScoreCount(key), "You! " + System.DateTime.Now.ToString("MM/dd/yyyy h.mm tt"));
			SetLocalUserScore(key, GetLocalScoreCount(key), Coins);
		}
		public int GetLocalScoreCount(string key)
		{
			// Counts filled slots from the top, and the first negative score ends the count. For
			// example, scores 500, 300, -1, ... give a count of 2. An unknown key gives 0.
			if(leaderboards_names.ContainsKey(key))
			{
				for(int i = 0; i < 10; i++)
				{
					if(leaderboards_scores[key][i] < 0)
					{
						return i;
					}
				}
				return leaderboards_names[key].Count;
			}
			else return 0;
		}
		public string GetLocalUserName(string key, int pos)
		{
			// Reads past the filled slots give null, and the score getter gives -1, instead of the
			// slot contents.
			if(GetLocalScoreCount(key) > pos)
			{
				return leaderboards_names[key][pos];
			}
			else return null;
		}
		public void SetLocalUserName(string key, int pos, string val)
		{
			// Each setter updates the in-memory list and the matching save attribute together,
			// keeping them in step. pos must be 0 to 9, or the list index throws.
			leaderboards_names[key][pos] = val;
			SaveManager.Instance.AddAttr("ld." + key + ".name." + pos, val);
		}
		public int GetLocalUserScore(string key, int pos)
		{
			if(GetLocalScoreCount(key) > pos)
			{
				return leaderboards_scores[key][pos];
			}
			else return -1;
		}
		public void SetLocalUserScore(string key, int pos, int val)
		{
			leaderboards_scores[key][pos] = val;
			SaveManager.Instance.AddAttr("ld." + key + ".score." + pos, ""+val);
		}
		
		private static StatsManager privateInstance = null;
	}
		
}
