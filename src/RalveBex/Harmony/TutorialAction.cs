namespace RalveBex.Harmony
{
	/// <summary>
	/// What a tutorial step does to the hotel when it starts.
	/// </summary>
	public class TutorialAction
	{
		public enum ActionType
		{
			SPAWNMONSTER,
			UNHAPPYONRIGHT,
			SETWANT,
			SETUNHAPPYWANT,
			ANGRY,
			SHOWSIGNS,
			HIDESIGNS,
			STARTDECREASEHARMONY,
			GAMEOVER
		}

		public ActionType Type { get; private set; }
		/// <summary>
		/// Holds the monster image name for SPAWNMONSTER and the want name for SETWANT and
		/// SETUNHAPPYWANT; the other types ignore it.
		/// </summary>
		public string Param1 { get; private set; }

		public TutorialAction(ActionType type, string param1)
		{
			Type = type;
			Param1 = param1;
		}
	}
}
