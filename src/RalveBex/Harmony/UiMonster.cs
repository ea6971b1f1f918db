/*
 * UiMonster draws a Monster data model and mirrors it. Each Update advances the model, swaps the
 * mood animation when the mood changes, refreshes the WantsDialog when the wants change, and then
 * moves the sprite. Position lives in a container node that X, Y and Bounds read and write, while
 * the wants node and the coins sit under the separate node passed in as aboveHotelNd. A room must
 * be set through PlaceInRoom or Drop before an Update that is neither carried nor spawning, since
 * walking reads the room's edges. Spawn takes the current position as its target, so it follows
 * placement.
 */
using System;
using System.Collections.Generic;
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
	
/// <summary>
/// A monster on screen: it walks about its room, shows its mood and its wants, and is carried by the finger.
/// </summary>
public class UiMonster
{
	/// <summary>
	/// Each mood texture has 4 frames, each shown for 0.2.
	/// </summary>
	const int FRAMES = 4;
	const float ANIM_TIME = 0.2f;
	/// <summary>
	/// Movement is in units per unit of dt: 40 when walking, 150 when walking in from the portal.
	/// </summary>
	const float WALK_SPEED = 40f;
	const float SPAWN_SPEED = 150f;

	/// <summary>
	/// Indexed by (int)MH_MOOD, so this order must match the enum's order.
	/// </summary>
	static readonly string[] moodNames = { "Happy", "Unhappy", "Angry" };

	Monster dm;
	string imageName;
	UiRoom room;
	Node container = new Node();
	AnimSprite sp;
	WantsDialog wantsDlg;
	Node wantsNd;
	Node aboveHotelNd;
	List<UiCoin> coins = new List<UiCoin>();
	MH_MOOD shownMood = MH_MOOD.HAPPY;
	Vector2 portal;
	Vector2 spawnTarget;
	bool spawning;
	bool carried;
	float walkDir = 1f;

	/// <summary>
	/// Chains to the protected constructor with the portal at the GameplayState constants, then
	/// sets the model and the wants dialog. A caller of the protected constructor must call
	/// AddWantsNode itself, since UpdateMovement writes wantsNd.Position.
	/// </summary>
	public UiMonster(string imageName, Monster m, Node aboveHotelNd)
		: this(imageName, aboveHotelNd, new Vector2(GameplayState.PORTAL_X, GameplayState.PORTAL_Y))
	{
		dm = m;
		wantsDlg = new WantsDialog(this);
		AddWantsNode(wantsDlg.GetNode());
	}

	protected UiMonster(string imageName, Node aboveHotelNd, Vector2 portal)
	{
		this.imageName = imageName;
		this.aboveHotelNd = aboveHotelNd;
		this.portal = portal;

		// Starts on the happy texture to match the initial shownMood.
		sp = new AnimSprite(MoodTexture(MH_MOOD.HAPPY), FRAMES);
		sp.InitAnim("all", FRAMES, ANIM_TIME);
		sp.CenterSprite();
		container.AddChild(sp);
	}

	public Monster Datamodel
	{
		get { return dm; }
	}

	public UiRoom Room
	{
		get { return room; }
	}

	public bool Arrived
	{
		get { return room != null && !spawning; }
	}

	public float X
	{
		get { return container.Position.X; }
		set { container.Position = new Vector2(value, container.Position.Y); }
	}

	public float Y
	{
		get { return container.Position.Y; }
		set { container.Position = new Vector2(container.Position.X, value); }
	}

	public Vector2 Position
	{
		get { return container.Position; }
	}

	public float Height
	{
		get { return sp.GetHeight(); }
	}

	/// <summary>
	/// The sprite is centred, so half its width lies either side of X.
	/// </summary>
	public float LeftX
	{
		get { return X - sp.GetWidth() / 2f; }
	}

	public float RightX
	{
		get { return X + sp.GetWidth() / 2f; }
	}

	public Rectangle Bounds
	{
		// Y is the sprite's centre, so the rectangle starts half a height below it.
		get { return new Rectangle(LeftX, Y - Height / 2f, sp.GetWidth(), Height); }
	}

	public Node GetContainer()
	{
		return container;
	}

	public void AddSprites(Node parent)
	{
		parent.AddChild(container);
	}

	public void RemoveSprites(Node parent)
	{
		parent.RemoveChild(container, false);
	}

	public virtual void PlaceInRoom(UiRoom r)
	{
		MoveInto(r);
		dm.Room = r.Datamodel;
	}

	/// <summary>
	/// Appears at the portal and walks into the room it was placed in.
	/// </summary>
	public void Spawn()
	{
		// The current position becomes the walk target. A monster placed at (200, 80) jumps to the
		// portal and walks back to (200, 80).
		spawnTarget = container.Position;
		container.Position = portal;
		spawning = true;
	}

	public virtual void Update(float dt)
	{
		dm.Update(dt);
		ShowMood(dm.GetMood());
		if (dm.IsWantsChanged())
		{
			wantsDlg.UpdateWants(dm.GetWantNames());
		}
		UpdateMovement(dt);
	}

	public bool ShouldBeInForeground()
	{
		// Also true while its centre is left of x = 0.
		return carried || X < 0;
	}

	public bool IsNotHappy()
	{
		return dm.GetMood() != MH_MOOD.HAPPY;
	}

	public void UpdateWantVisibility()
	{
		wantsDlg.UpdateWantVisibility();
	}

	public void Pickup()
	{
		carried = true;
		// Cancels spawning, so a monster grabbed during its walk-in stays where it is dropped.
		spawning = false;
		PlaySound("Pickup", Globals.GetInstance().GetPickupSFXTotal(imageName.ToLower()));
	}

	/// <summary>
	/// Dropped on a room it moves into it; dropped on none it goes back to the room it came from.
	/// </summary>
	public void Drop(UiRoom r)
	{
		carried = false;
		PlaySound("Drop", Globals.GetInstance().GetDropSFXTotal(imageName.ToLower()));
		if (r != null)
		{
			PlaceInRoom(r);
		}
		else
		{
			// With no target room, the position is clamped back inside the room it came from.
			MoveInto(room);
		}
	}

	public virtual int GenerateScore()
	{
		int score = dm.GenerateScore();
		// A coin rises only for a positive score.
		if (score > 0)
		{
			RaiseCoin();
		}
		return score;
	}

	protected void AddWantsNode(Node nd)
	{
		wantsNd = nd;
		aboveHotelNd.AddChild(wantsNd);
	}

	protected void MoveInto(UiRoom r)
	{
		room = r;
		float half = sp.GetWidth() / 2f;
		// Clamps the centre so the whole sprite fits in the room. For a room from 100 to 300, a
		// width of 40 and X = 290: min(280, 290) = 280, then max(120, 280) = 280.
		X = Math.Max(r.LeftX + half, Math.Min(r.RightX - half, X));
		// Rests the sprite's bottom edge on the room's walk line.
		Y = r.MonsterWalkY + Height / 2f;
	}

	protected void ShowMood(MH_MOOD mood)
	{
		// The texture is replaced only on a change, not every frame.
		if (mood != shownMood)
		{
			shownMood = mood;
			sp.SetAnimImg(MoodTexture(mood), FRAMES, true);
		}
	}

	protected void RaiseCoin()
	{
		// The coin starts at the top of the sprite.
		coins.Add(new UiCoin(aboveHotelNd, X, Y + Height / 2f));
	}

	/// <summary>
	/// Walks in from the portal, then to and fro across its room; keeps its wants above it and its coins rising.
	/// </summary>
	protected void UpdateMovement(float dt)
	{
		sp.UpdateAnim(dt);
		if (spawning)
		{
			float dist = Common.DistanceBetweenPoints(container.Position, spawnTarget);
			// Within one frame's travel it snaps to the target and ends spawning.
			if (dist <= SPAWN_SPEED * dt)
			{
				container.Position = spawnTarget;
				spawning = false;
			}
			else
			{
				// Moves a fraction of the remaining line. With dist 300 and dt 0.1 it moves 15
				// units, a step of 0.05.
				float step = SPAWN_SPEED * dt / dist;
				container.Position = new Vector2(X + (spawnTarget.X - X) * step, Y + (spawnTarget.Y - Y) * step);
			}
		}
		else if (!carried)
		{
			// Direction flips only after an edge is reached, so the sprite can pass an edge by up
			// to one step.
			X += walkDir * WALK_SPEED * dt;
			if (LeftX <= room.LeftX)
			{
				walkDir = 1f;
			}
			else if (RightX >= room.RightX)
			{
				walkDir = -1f;
			}
			// The sprite is mirrored while walking left.
			sp.FlipU = walkDir < 0;
		}
		wantsNd.Position = container.Position;

		// Iterates a copy, so dead coins can be removed from the list inside the loop.
		foreach (UiCoin coin in new List<UiCoin>(coins))
		{
			coin.Update(dt);
			if (coin.IsDead())
			{
				aboveHotelNd.RemoveChild(coin, true);
				coins.Remove(coin);
			}
		}
	}

	void PlaySound(string action, int total)
	{
		// The clip name ends with a number drawn by Common.Random.Next(1, total + 1).
		SoundManager.PlaySound("Sound.Monster." + imageName + "." + action + Common.Random.Next(1, total + 1));
	}

	string MoodTexture(MH_MOOD mood)
	{
		return "Monsters." + imageName + "." + moodNames[(int)mood];
	}
}
}
