/*
 * Holds the fixed 960x544 screen size and the shared Random, along with geometry helpers. The
 * helpers fit a scene's camera to the device, measure angles and distances between points, test
 * whether a point lies in a rectangle, and find a node's position in world space.
 */
using System;

using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.HighLevel.GameEngine2D;

namespace RalveBex.Framework {
	public class Common {
		public static Random Random = new Random();
		
		public static int Width {
			get { 
				return 960; 
			}
		}
		public static int HalfWidth { 
			get {
				return Width / 2;
			}
		}
		public static int Height {
			get {
				return 544;
			}
		}
		public static int HalfHeight {
			get {
				return Height / 2;
			}
		}
		
		public static float GAME_DESIGNED_WIDTH = 960.0f;
		public static float GAME_DESIGNED_HEIGHT = 544.0f;
		
		public static void TransformForDevice(Scene sc) {
			// t is the screen's height-to-width ratio. On a 960x544 screen, t is about 0.567,
			// scaleX is 544 and scaleY is 1, so the scene is only stretched vertically when the
			// aspect ratio differs.
			float t = (float)GraphicsContext.ScreenSizes[0].Height / (float)GraphicsContext.ScreenSizes[0].Width,
				scaleX = GAME_DESIGNED_WIDTH * t,
				scaleY = (scaleX / GAME_DESIGNED_HEIGHT);
			
			
			sc.Camera2D.SetViewFromWidthAndBottomLeft(GAME_DESIGNED_WIDTH, new Vector2(0.0f, 0.0f));
			sc.Scale = new Vector2(1.0f, scaleY);
		}
		
		/**
		 * Finds the angle of a point to another point
		 */
		internal static double AngleBetween(Vector2 startPos, Vector2 endPos) {
			float dx = endPos.X - startPos.X,
				dy = endPos.Y - startPos.Y;

			// Adding PI/2 puts 0 along -Y. A target straight to the right (dx=1, dy=0) gives PI/2,
			// and one straight up gives PI; the result is then wrapped into [0, 2PI).
			double theta = Math.Atan2(dy, dx) + Math.PI/2.0;

			return Common.NormaliseAngle(theta);
		}

		internal static double AngleBetweenInDegrees(Vector2 startPos, Vector2 endPos) {
			return Common.AngleBetween(startPos, endPos) * (180.0/Math.PI);
		}

		internal static double NormaliseAngle(double angle) {
			while(angle < 0)
				angle += 2 * Math.PI;
			while(angle >= 2 * Math.PI)
				angle -= 2 * Math.PI;
			return angle;
		}
		
		internal static double ToRadians(double angle) {
			return angle * (Math.PI / 180.0);
		}

		internal static float DistanceBetweenPoints(Vector2 posA, Vector2 posB) {
		  return (float)Math.Sqrt( Math.Pow(posA.X-posB.X,2) + Math.Pow(posA.Y-posB.Y,2) );
		}

		public static bool Contains(Rectangle rect, Vector2 vec) {
			// Both edges count as inside, so a point exactly on the right or top border is
			// contained.
			if(vec.X < rect.X || vec.X > rect.X + rect.Width)
				return false;
			if(vec.Y < rect.Y || vec.Y > rect.Y + rect.Height)
				return false;
			return true;
		}

		public static Vector2 GetWorldPos(Node node) {
			Vector2 res = new Vector2();
			
			// Adds the positions of the node and every ancestor; parent rotation and scale are not
			// applied.
			for(Node n = node; n != null; n = n.Parent) {
				res.X += n.Position.X;
				res.Y += n.Position.Y;
			}
			
			return res;
		}
	}
}
