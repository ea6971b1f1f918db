// Stand-in for the PlayStation Mobile SDK (Sce.PlayStation.HighLevel.GameEngine2D): the node
// tree, scenes, sprites and labels that this project calls, and the Director that runs frames of
// 1/60 s. Nothing is drawn: after a "screen" command (see Input.cs), Render prints the screen as
// text, a line for each node it would draw that is visible and at least partly on the screen:
//   sprite <texture file under /Application> <x> <y> <w> <h> <alpha> [tile <i> <j>]
//   label "<text>" <x> <y> <alpha>
// x and y place the lower-left corner on the screen, w and h are the drawn size.
using System;
using System.Collections.Generic;
using System.Globalization;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace Sce.PlayStation.HighLevel.GameEngine2D.Base
{
	public struct Vector2i
	{
		public int X;
		public int Y;

		public Vector2i(int x, int y)
		{
			X = x;
			Y = y;
		}
	}

	public struct TRS
	{
		public Vector2 T;
		public Vector2 S;
	}

	public struct Bounds2
	{
		public Vector2 Min;
		public Vector2 Max;
	}

	public class FontMap
	{
		public Sce.PlayStation.Core.Imaging.Font Font { get; private set; }

		public FontMap(Sce.PlayStation.Core.Imaging.Font font, int bufferSize)
		{
			Font = font;
		}
	}

	public class GraphicsContextAlpha
	{
		public GraphicsContext Context { get; private set; }

		public GraphicsContextAlpha(GraphicsContext context)
		{
			Context = context;
		}
	}
}

namespace Sce.PlayStation.HighLevel.GameEngine2D
{
	// A 2D affine transform: x' = A x + C y + E, y' = B x + D y + F.
	internal struct Transform
	{
		public float A, B, C, D, E, F;

		public static readonly Transform Identity = new Transform { A = 1, D = 1 };

		public Transform Then(Node node)
		{
			float cos = (float)Math.Cos(node.angle), sin = (float)Math.Sin(node.angle);
			float a = cos * node.Scale.X, b = sin * node.Scale.X, c = -sin * node.Scale.Y, d = cos * node.Scale.Y;
			Transform r;
			r.A = A * a + C * b;
			r.B = B * a + D * b;
			r.C = A * c + C * d;
			r.D = B * c + D * d;
			r.E = A * node.Position.X + C * node.Position.Y + E;
			r.F = B * node.Position.X + D * node.Position.Y + F;
			return r;
		}

		public Vector2 Apply(float x, float y)
		{
			return new Vector2(A * x + C * y + E, B * x + D * y + F);
		}
	}

	public class Node
	{
		private List<Node> children = new List<Node>();
		private int order;
		internal float angle;

		public string Name;
		public Vector2 Position { get; set; }
		public Vector2 Scale { get; set; } = new Vector2(1, 1);
		public Node Parent { get; private set; }
		public List<Node> Children { get { return children; } }

		public virtual void Update(float dt)
		{
		}

		public void ScheduleUpdate()
		{
			Director.scheduled.Add(this);
		}

		public void Rotate(float angle)
		{
			this.angle += angle;
		}

		public void AddChild(Node child)
		{
			AddChild(child, 0);
		}

		public void AddChild(Node child, int order)
		{
			if (child.Parent != null)
				child.Parent.RemoveChild(child, false);
			child.order = order;
			child.Parent = this;
			int i = children.Count;
			while (i > 0 && children[i - 1].order > order)
				i--;
			children.Insert(i, child);
		}

		/// <summary>
		/// doCleanup is ignored: in GameEngine2D, true also unschedules the node and stops its
		/// actions, while here the node stays in the scheduled list and Director.Update only skips
		/// it while its root is not the current scene.
		/// </summary>
		public void RemoveChild(Node child, bool doCleanup)
		{
			if (children.Remove(child))
				child.Parent = null;
		}

		public virtual void GetContentWorldBounds(ref Bounds2 bounds)
		{
			bounds.Min = WorldTransform().Apply(0, 0);
			bounds.Max = bounds.Min;
		}

		internal Transform WorldTransform()
		{
			return Parent == null ? Transform.Identity.Then(this) : Parent.WorldTransform().Then(this);
		}

		internal Node Root()
		{
			return Parent == null ? this : Parent.Root();
		}

		internal void Draw(Transform parent, List<string> lines)
		{
			Transform world = parent.Then(this);
			DrawSelf(world, lines);
			foreach (Node child in children)
				child.Draw(world, lines);
		}

		internal virtual void DrawSelf(Transform world, List<string> lines)
		{
		}

		// The lower-left corner and size on screen of a box drawn under a transform.
		internal static float[] ScreenBox(Transform world, float x, float y, float w, float h)
		{
			Vector2[] corners = { world.Apply(x, y), world.Apply(x + w, y), world.Apply(x, y + h), world.Apply(x + w, y + h) };
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			foreach (Vector2 c in corners)
			{
				minX = Math.Min(minX, c.X);
				minY = Math.Min(minY, c.Y);
				maxX = Math.Max(maxX, c.X);
				maxY = Math.Max(maxY, c.Y);
			}
			if (maxX <= 0 || maxY <= 0 || minX >= 960 || minY >= 544)
				return null;
			return new float[] { minX, minY, maxX - minX, maxY - minY };
		}

		internal static string Number(float value)
		{
			return ((int)Math.Round(value)).ToString(CultureInfo.InvariantCulture);
		}

		internal static string Alpha(float value)
		{
			return value.ToString("0.00", CultureInfo.InvariantCulture);
		}
	}

	public class Camera2D
	{
		public Vector2 Center { get; set; }

		public void SetViewFromWidthAndBottomLeft(float width, Vector2 bottomLeft)
		{
			Center = new Vector2(bottomLeft.X + width / 2, bottomLeft.Y + width * 544f / 960f / 2);
		}
	}

	public class Scene : Node
	{
		public Camera2D Camera2D { get; private set; }

		public Scene()
		{
			Camera2D = new Camera2D();
			Camera2D.Center = new Vector2(480, 272);
		}
	}

	public class TextureInfo
	{
		public Texture2D Texture { get; set; }
		public Vector2i NumTiles { get; private set; }

		public Vector2 TextureSizef
		{
			get { return new Vector2(Texture.Width, Texture.Height); }
		}

		public TextureInfo()
		{
			NumTiles = new Vector2i(1, 1);
		}

		public TextureInfo(Texture2D texture) : this(texture, new Vector2i(1, 1))
		{
		}

		public TextureInfo(Texture2D texture, Vector2i numTiles)
		{
			Texture = texture;
			NumTiles = numTiles;
		}
	}

	public abstract class SpriteBase : Node
	{
		public TRS Quad;
		public Vector4 Color = new Vector4(1, 1, 1, 1);
		/// <summary>
		/// FlipU is never read here, so the printed line is the same flipped or not; in
		/// GameEngine2D it mirrors the texture horizontally.
		/// </summary>
		public bool FlipU;
		public TextureInfo TextureInfo { get; set; }

		public void CenterSprite()
		{
			Quad.T = new Vector2(-Quad.S.X / 2, -Quad.S.Y / 2);
		}

		internal override void DrawSelf(Transform world, List<string> lines)
		{
			float[] box = ScreenBox(world, Quad.T.X, Quad.T.Y, Quad.S.X, Quad.S.Y);
			if (Color.A <= 0 || box == null)
				return;
			string file = TextureInfo == null || TextureInfo.Texture == null || TextureInfo.Texture.FileName == null
				? "-" : TextureInfo.Texture.FileName.Replace("/Application/", "");
			lines.Add("sprite " + file + " " + Number(box[0]) + " " + Number(box[1]) + " " + Number(box[2]) + " " + Number(box[3]) + " " + Alpha(Color.A) + Tile());
		}

		internal virtual string Tile()
		{
			return "";
		}
	}

	public class SpriteUV : SpriteBase
	{
		public TRS UV;

		public SpriteUV()
		{
			UV.S = new Vector2(1, 1);
		}
	}

	public class SpriteTile : SpriteBase
	{
		public Vector2i TileIndex2D;

		internal override string Tile()
		{
			return " tile " + TileIndex2D.X + " " + TileIndex2D.Y;
		}
	}

	public class Label : Node
	{
		public string Text = "";
		public FontMap FontMap;
		public Vector4 Color = new Vector4(1, 1, 1, 1);

		// The text's size: half the font's size a character, the font's size a line.
		private Vector2 ContentSize()
		{
			int size = FontMap == null ? 16 : FontMap.Font.Size;
			string[] textLines = (Text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in textLines)
				longest = Math.Max(longest, line.Length);
			return new Vector2(longest * size / 2f, textLines.Length * size);
		}

		public override void GetContentWorldBounds(ref Bounds2 bounds)
		{
			Vector2 size = ContentSize();
			Transform world = WorldTransform();
			bounds.Min = world.Apply(0, 0);
			bounds.Max = world.Apply(size.X, size.Y);
		}

		internal override void DrawSelf(Transform world, List<string> lines)
		{
			Vector2 size = ContentSize();
			float[] box = ScreenBox(world, 0, 0, Math.Max(size.X, 1), size.Y);
			if (Color.A <= 0 || box == null)
				return;
			lines.Add("label \"" + (Text ?? "").Replace("\n", "\\n") + "\" " + Number(box[0]) + " " + Number(box[1]) + " " + Alpha(Color.A));
		}
	}

	public class Director
	{
		internal static List<Node> scheduled = new List<Node>();

		public static Director Instance { get; private set; }
		public GraphicsContextAlpha GL { get; private set; }
		public Scene CurrentScene { get; private set; }

		/// <summary>
		/// Both capacities are ignored here; in GameEngine2D they size the buffers of the sprite
		/// renderer and the draw helpers.
		/// </summary>
		public static void Initialize(uint spritesCapacity, uint drawHelpersCapacity, GraphicsContext context)
		{
			Instance = new Director();
			Instance.GL = new GraphicsContextAlpha(context);
		}

		public static void Terminate()
		{
			Instance = null;
		}

		/// <summary>
		/// manualLoop is ignored and the call always returns at once; in GameEngine2D, false makes
		/// this call run the frame loop itself.
		/// </summary>
		public void RunWithScene(Scene scene, bool manualLoop)
		{
			CurrentScene = scene;
		}

		// The scene left behind stops its updates.
		public void ReplaceScene(Scene scene)
		{
			scheduled.RemoveAll(node => node.Root() == CurrentScene);
			CurrentScene = scene;
		}

		// One frame of 1/60 s.
		public void Update()
		{
			foreach (Node node in new List<Node>(scheduled))
			{
				if (CurrentScene != null && node.Root() == CurrentScene)
					node.Update(1f / 60f);
			}
		}

		public void Render()
		{
			if (!SystemEvents.screenRequested || CurrentScene == null)
				return;
			SystemEvents.screenRequested = false;

			Vector2 center = CurrentScene.Camera2D.Center;
			Transform camera = Transform.Identity;
			camera.E = 480 - center.X;
			camera.F = 272 - center.Y;

			List<string> lines = new List<string>();
			CurrentScene.Draw(camera, lines);
			Console.WriteLine("screen " + CurrentScene.GetType().Name);
			foreach (string line in lines)
				Console.WriteLine(line);
		}

		public void PostSwap()
		{
		}
	}
}
