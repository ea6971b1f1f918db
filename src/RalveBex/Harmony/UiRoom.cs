/*
 * Turns one Room into GameEngine2D scene nodes at a given position and keeps it in step with the
 * room's data. The constructor builds a background node (wall, floor, shadow and every room
 * object, with multi-frame objects as looping AnimSprites) and a foreground node (inner walls at
 * both sides and floor boards). Callers attach the two nodes to their own parents through
 * addSpritesToBackNode and addSpritesToForeNode, and must call Update each frame for the
 * background animations to advance. Bounds, derived from the room's tile width, give walk limits
 * and a walk height.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;

using RalveBex.Framework;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
	public class UiRoom
	{
		/// <summary>
		/// Vertical offset above the bottom of the bounds, added in MonsterWalkY.
		/// </summary>
		const float walkY = 10f;

		Room dm;
		Vector2 position;
		Rectangle bnds;
		Node bgNode = new Node();
		Node foreNode = new Node();

		public Room Datamodel
		{
			get{ return dm; }
			set{ dm = value; }
		}

		public Rectangle Bounds
		{
			get{ return bnds; }
		}

		public float LeftX
		{
			get{ return bnds.X; }
		}

		public float RightX
		{
			get{ return bnds.X + bnds.Width; }
		}

		public float MonsterWalkY
		{
			get{ return bnds.Y + walkY; }
		}

		public UiRoom(Vector2 pos, Room rm)
		{
			position = pos;
			dm = rm;

			// Width scales with tiles: a 2-tile room is 2 * 275 = 550 wide and always 244 high.
			bnds = new Rectangle(pos.X, pos.Y, Hotel.RoomWidth * rm.GetTilesOccupied(), Hotel.FloorHeight);

			// Setup background node.
			Sprite spWall = new Sprite("Walls.Base."+rm.GetWallImageName());
			Sprite spFloor = new Sprite("Floors."+rm.GetFloorImageName());
			spWall.Position = new Vector2(pos.X, pos.Y);
			spFloor.Position = new Vector2(pos.X, pos.Y);

			bgNode.AddChild(spWall);
			bgNode.AddChild(spFloor);

			// These stay 0 if the colour is not one of the six listed cases, which would tint the
			// wall black.
			float r = 0f;
			float g = 0f;
			float b = 0f;
			switch(dm.GetColour())
			{
			// All five colours give the same 0.75 grey tint; only NONE leaves the wall at full
			// brightness.
			case MH_COLOUR.RED:		r = 0.75f;	g = 0.75f;	b = 0.75f;	break;
			case MH_COLOUR.GREEN:	r = 0.75f;	g = 0.75f;	b = 0.75f;	break;
			case MH_COLOUR.BLUE:	r = 0.75f;	g = 0.75f;	b = 0.75f;	break;
			case MH_COLOUR.PURPLE:	r = 0.75f;	g = 0.75f;	b = 0.75f;	break;
			case MH_COLOUR.YELLOW:	r = 0.75f;	g = 0.75f;	b = 0.75f;	break;
			case MH_COLOUR.NONE:	r = 1f;		g = 1f;		b = 1f;		break;
			}

			spWall.Color.R = r;
			spWall.Color.G = g;
			spWall.Color.B = b;

			Sprite spShadow;
			// One-tile rooms get the single shadow; every wider room gets the double one.
			if(rm.GetTilesOccupied() == 1)
				spShadow = new Sprite("Shadows.Single");
			else
				spShadow = new Sprite("Shadows.Double");
			spShadow.Position = new Vector2(pos.X, pos.Y);

			bgNode.AddChild(spShadow);

			// Add objects to room.
			for(int i = 0; i < rm.GetTotalObjects(); i++)
			{
				// A 1x1 frame grid is drawn as a plain Sprite; any larger grid becomes an
				// animation.
				if(rm.GetObjectFrameX(i) == 1 && rm.GetObjectFrameY(i) == 1)
				{
					Sprite obj = new Sprite("Objects."+rm.GetObjectImageName(i));
					// Only X and Y of the offset are used; Z is ignored here.
					Vector3 offset = rm.GetObjectOffset(i);
					obj.X = pos.X + offset.X;
					obj.Y = pos.Y + offset.Y;
					bgNode.AddChild(obj);
				}
				else
				{
					AnimSprite objAnim = new AnimSprite("Objects."+rm.GetObjectImageName(i), rm.GetObjectFrameX(i), rm.GetObjectFrameY(i));
					Vector3 offset = rm.GetObjectOffset(i);
					objAnim.X = pos.X + offset.X;
					objAnim.Y = pos.Y + offset.Y;
					// Lists every frame in grid order; a 3x2 grid gives frames 0 to 5, played in a
					// loop named "normal".
					int[] allFrames = new int[rm.GetObjectFrameX(i) * rm.GetObjectFrameY(i)];
					for(int j = 0; j < rm.GetObjectFrameX(i) * rm.GetObjectFrameY(i); j++)
					{
						allFrames[j] = j;
					}
					objAnim.AddAnim("normal", allFrames);
					objAnim.SetAnim("normal");
					objAnim.SetAnimTimer(rm.GetObjectAnimDelay(i));
					bgNode.AddChild(objAnim);
				}
			}

			// Create foreground nodes.
			SpriteT spNearInnerWall = new SpriteT("Walls.Inner", 2, 1);
			spNearInnerWall.SetTile(1, 0);
			spNearInnerWall.X = pos.X;
			spNearInnerWall.Y = pos.Y;

			SpriteT spFarInnerWall = new SpriteT("Walls.Inner", 2, 1);
			spFarInnerWall.SetTile(0, 0);
			// Places the far wall flush with the right edge: the room width minus half the texture
			// width, which is one tile of the 2x1 texture.
			spFarInnerWall.X = pos.X + (Hotel.RoomWidth*rm.GetTilesOccupied()) - (spFarInnerWall.TextureInfo.Texture.Width/2f);
			spFarInnerWall.Y = pos.Y;

			Sprite spFloorBoards = new Sprite("Floors.Board");
			// Boards sit just below the room's Y, offset down by their own texture height.
			spFloorBoards.Position = new Vector2(pos.X, pos.Y - spFloorBoards.TextureInfo.Texture.Height);

			foreNode.AddChild(spNearInnerWall);
			foreNode.AddChild(spFarInnerWall);
			foreNode.AddChild(spFloorBoards);

			// Rooms wider than one tile get just one extra board at RoomWidth, so a 3-tile room
			// has boards under its first two tiles only.
			if(rm.GetTilesOccupied() > 1)
			{
				Sprite spFloorBoards2 = new Sprite("Floors.Board");
				spFloorBoards2.Position = new Vector2(pos.X + Hotel.RoomWidth, pos.Y - spFloorBoards.TextureInfo.Texture.Height);
				foreNode.AddChild(spFloorBoards2);
			}
		}

		public void addSpritesToBackNode(Node parentNd)
		{
			parentNd.AddChild(bgNode);
		}

		public void addSpritesToForeNode(Node parentNd)
		{
			parentNd.AddChild(foreNode);
		}

		/// <summary>
		/// Only the background node is detached here; the foreground node stays on whatever parent
		/// it was added to.
		/// </summary>
		public void removeSpritesFromNode(Node parentNd)
		{
			parentNd.RemoveChild(bgNode,false);
		}

		public void Update(float dt)
		{
			// Update animations.
			foreach(Node n in bgNode.Children)
			{
				// Only AnimSprite children advance; plain sprites in the background node are
				// skipped.
				if(typeof(AnimSprite).IsAssignableFrom(n.GetType()))
				{
					((AnimSprite)n).UpdateAnim(dt);
				}
			}
		}
	}
}
