namespace RalveBex.Harmony
{
	/// <summary>
	/// One step of the tutorial: what ends it, whether monsters may be dragged, its action and Gregory's words.
	/// </summary>
	public class Tutorial
	{
		/// <summary>
		/// TAP steps end on a tap. ACTIONCOMPLETESILENT steps hide the speech bubble and wait for
		/// their action's condition. SATISFYMONSTER steps end when the monster is happy outside
		/// reception.
		/// </summary>
		public enum TutorialType
		{
			TAP,
			ACTIONCOMPLETESILENT,
			SATISFYMONSTER
		}

		public TutorialType Type { get; private set; }
		public bool AllowDrag { get; private set; }
		public TutorialAction Action { get; private set; }
		public string Text { get; private set; }

		/// <summary>
		/// Builds a step with a null Action, so NextTutorial runs no action when the step starts.
		/// </summary>
		public Tutorial(TutorialType type, bool allowDrag, string text)
			: this(type, allowDrag, null, text)
		{
		}

		public Tutorial(TutorialType type, bool allowDrag, TutorialAction action, string text)
		{
			Type = type;
			AllowDrag = allowDrag;
			Action = action;
			Text = text;
		}
	}
}
