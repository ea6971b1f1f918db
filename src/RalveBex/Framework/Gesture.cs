/*
 * Classifies one touch across frames as a tap, hold or drag. UpdateGesture is called once per
 * frame with the current touch list and reads only the first touch, converting it to screen pixels
 * with y pointing up. While the touch is down it records start, current and per-frame delta
 * positions. Once the touches end, it turns Incomplete into Tap, Hold into HoldComplete and Drag
 * into DragComplete.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;


namespace RalveBex.Framework {
	public class Gesture {
		public enum GestureType {
			Incomplete,
			Tap,
			Hold,
			Drag,
			DragComplete,
			HoldComplete
		}
		private const float HOLDTIME = 0.5f; //Seconds
	
		public bool Expired {
			get { return this.expired; }
			set { this.expired = value; }
		}
		
		public bool Handled {
			get { return this.handled; }
			set { this.handled = value; }
		}
		
		public Vector2 Position {
			get { return this.curPos; }
		}
		
		public Vector2 Delta {
			get { return this.deltaPos; }
		}
		
		public Vector2 StartPosition {
			get { return this.startPos; }
		}
		
		public GestureType Type {
			get { return type; }
		}
		
		private bool expired = false;
		private bool handled = false;
		/// <summary>
		/// An x of -1 means no touch has been seen yet; converted touches fall within 0..960, so
		/// they cannot collide with it.
		/// </summary>
		private Vector2 startPos = new Vector2(-1, -1);
		private Vector2 curPos = new Vector2();
		private Vector2 prevPos = new Vector2();
		private Vector2 deltaPos = new Vector2();
		
		private GestureType type = GestureType.Incomplete;
		
		private float holdTime = 0;
		
		public Gesture() {
		}
		
		public void UpdateGesture(float dt, List<TouchData> data) {
			if(data.Count > 0) {
				if(startPos.X != -1) { //If started, save previous position before copying new position
					prevPos.X = curPos.X;
					prevPos.Y = curPos.Y;
				}
				
				//Touch pad is between (-0.5, 0.5) in x and y
				curPos.X = (float)((data[0].X + 0.5) * Common.Width);
				curPos.Y = (float)(Common.Height - ((data[0].Y + 0.5) * Common.Height));

				if(startPos.X == -1) {
					//If first time touching screen, save starting position
					startPos.X = (float)((data[0].X + 0.5) * Common.Width);
					startPos.Y = (float)(Common.Height - ((data[0].Y + 0.5) * Common.Height));
				} else {
					//Otherwise calc 'delta' movement
					deltaPos.X = curPos.X - prevPos.X;
					// Delta stays zero on the first touched frame, because there is no previous
					// position yet.
					deltaPos.Y = curPos.Y - prevPos.Y;
				}

				
				if(startPos.X != curPos.X || startPos.Y != curPos.Y) {
					// Moving more than 20 pixels from the start makes the gesture a drag, even if
					// it had already become a hold.
					if(Common.DistanceBetweenPoints(startPos, curPos) > 20f)
						type = GestureType.Drag; //If moved away from original start position
				}
				holdTime += dt;
				// Hold time still accumulates during a drag, but a drag is never turned back into
				// a hold.
				if(holdTime > HOLDTIME && type != GestureType.Drag) {
					type = GestureType.Hold;
				}
			} else {
				// A touch that ended before either threshold is a tap; a gesture with no touch
				// ever recorded stays Incomplete.
				if(type == GestureType.Incomplete && startPos.X != -1) {
					type = GestureType.Tap;
				} else if(type == GestureType.Hold) {
					type = GestureType.HoldComplete;
				} else if(type == GestureType.Drag) {
					type = GestureType.DragComplete;
				}
			}
		}
	}
}
