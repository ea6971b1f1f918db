/*
 * Plays named frame sequences on a tiled sprite. Each animation is a list of tile columns plus one
 * tile row. SetAnim selects an animation and shows its current frame through TileIndex2D.
 * UpdateAnim then steps through the frames on a countdown timer, wrapping back to the first frame.
 * An animation must be selected before UpdateAnim runs, because it indexes curAnimFrames.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using RalveBex.Framework;
using RalveBex.Framework.UI;

namespace RalveBex.Framework {
	public class AnimSprite : SpriteT {
		/// <summary>
		/// Maps each animation name to its sequence of tile columns; animRow holds the tile row for
		/// the same name.
		/// </summary>
		Dictionary<string, int[]> animations;
		Dictionary<string, int> animRow;

		private float animTimerCount = 0.1f; //Frame rate of changing animation, in seconds
		/// <summary>
		/// Countdown to the next frame change; UpdateAnim subtracts elapsed time from it and
		/// refills it from animTimerCount.
		/// </summary>
		private float animTimer = 0.1f;

		private string curAnim = ""; //The current animation of the character
		private int[] curAnimFrames;
		protected int curFrame = 0;
		private int curAnimRow = 0;
		private int totalFrames = 1;
		private bool resetIfSame = true;
		
		public bool ResetAnimOnSet { set { resetIfSame = value; } }

		public AnimSprite(string textureName, int xTiles) : this(textureName, xTiles, 1) {
		}
		public AnimSprite(Texture2D texture, int xTiles) : base(texture, xTiles, 1) {
			animations = new Dictionary<string, int[]> ();
			animRow = new Dictionary<string, int>();
		}
		public AnimSprite(string texture, int xTiles, int yTiles) : base(texture, xTiles, yTiles) {
			animations = new Dictionary<string, int[]> ();
			animRow = new Dictionary<string, int>();
		}

		public void InitAnim(string id, int frames, float animTimer) {
			int[] allFrames = new int[frames];
			for(int i = 0; i < frames; i++) allFrames[i] = i;
			// The indexer replaces an existing id, whereas AddAnim uses Dictionary.Add, which
			// throws on a duplicate name.
			animations[id] = allFrames;
			animRow[id] = 0;

			totalFrames = frames;
			this.animTimerCount = animTimer;

			SetAnim(id);
		}
		
		public void SetAnimImg(string id, int frames, bool keepFrame) {
			ChangeTexture(id, frames, 1, keepFrame);
			
			totalFrames = frames;
		}
		
		public void AddAnim(string animationName, int[] frames) {
			AddAnim(animationName, frames, 0);
		}
		
		public void AddAnim(string animationName, int[] frames, int row) {
			animations.Add(animationName, frames);
			animRow.Add(animationName, row);
		}
		
		public void SetAnim(string name) {
			// An unknown name is ignored and the current animation keeps playing.
			if(animations.ContainsKey(name)) {
				// With ResetAnimOnSet false, re-selecting the animation already playing keeps its
				// frame; switching to a different name always restarts at frame 0.
				if(!curAnim.Equals(name) || resetIfSame) {
					this.curFrame = 0;
				}
				this.curAnimFrames = animations[name];
				this.curAnimRow = animRow[name];
				this.curAnim = name;
				this.TileIndex2D = new Vector2i(curAnimFrames[curFrame], curAnimRow);
			}
		}

		public bool HasAnim(string name) {
			return animations.ContainsKey(name);
		}

		public void SetAnimTimer(float animTimer) {
			this.animTimerCount = animTimer;
		}

		public void UpdateAnim(float dt) {
			animTimer -= dt;
			if(animTimer <= 0) {
				// Refilling by whole periods advances only one frame per call, however large dt
				// is. For example, with a period of 0.1, a timer of 0.02 and dt of 0.25, the timer
				// goes to -0.23 and then to 0.07, and curFrame rises by one. The period must be
				// positive for this loop to end.
				while(animTimer <= 0)
					animTimer += animTimerCount;

				curFrame++;
				if(curFrame >= curAnimFrames.Length) {
					curFrame = 0;
				}

				this.TileIndex2D = new Vector2i(curAnimFrames[curFrame], curAnimRow);
			}
		}

		internal int GetWidth() {
			return (int)Quad.S.X;
		}

		internal int GetHeight() {
			return (int)Quad.S.Y;
		}

		internal int GetFrameNum() {
			return curFrame;
		}
	}
}
