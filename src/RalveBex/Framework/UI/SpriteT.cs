using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;

namespace RalveBex.Framework.UI {
	/**
	 * Tile-able sprite
	 */
	public class SpriteT : SpriteTile {
		/// <summary>
		/// Last tile set through SetTile, with the row already flipped. ChangeTexture restores it
		/// when keepTile is true.
		/// </summary>
		private int curTileX = 0;
		private int curTileY = 0;
		
		protected int xTiles = 1;
		protected int yTiles = 1;

		private Vector2 offset = new Vector2();
		private Vector2 pos = new Vector2();
		public float X {
			get {
				return pos.X;
			}
			set {
				// The offset is added on every set, while the getter returns the stored sum. With
				// OffsetX 10, setting X to 5 reads back 15.
				pos.X = value + offset.X;
				Position = pos;
			}
		}
		public float Y {
			get {
				return pos.Y;
			}
			set {
				pos.Y = value + offset.Y;
				Position = pos;
			}
		}
		public int OffsetX {
			get {
				return (int)offset.X;
			}
			set {
				offset.X = value;
			}
		}
		public int OffsetY {
			get {
				return (int)offset.Y;
			}
			set {
				offset.Y = value;
			}
		}
		
		
		public SpriteT(string textureName, int xTiles, int yTiles) : this(ResourceManager.GetInstance().GetTexture(textureName), xTiles, yTiles) {
		}
		
		public SpriteT(Texture2D texture, int xTiles, int yTiles) : base () {
			this.xTiles = xTiles;
			this.yTiles = yTiles;

			this.TextureInfo = new TextureInfo(texture, new Vector2i(xTiles, yTiles) );
			// SpriteTile General: "Sets the size of the sprite, sourced from UVs and the TextureInfo.TextureSize"
			this.Quad.S = this.TextureInfo.TextureSizef;

			//Set initial size based on 1 tile for x and y
			this.Quad.S = new Vector2(Quad.S.X/xTiles, Quad.S.Y/yTiles);

			//Set to first tile
			this.TileIndex2D = new Vector2i(0, 0);

			// Makes Position match the backing field from the start.
			Position = pos;

		}
		
		public void ChangeTexture(string textureName, int xTiles, int yTiles, bool keepTile) {
			this.xTiles = xTiles;
			this.yTiles = yTiles;

			this.TextureInfo = new TextureInfo(ResourceManager.GetInstance().GetTexture(textureName), new Vector2i(xTiles, yTiles) );
			// SpriteTile General: "Sets the size of the sprite, sourced from UVs and the TextureInfo.TextureSize"
			this.Quad.S = this.TextureInfo.TextureSizef;

			//Set initial size based on 1 tile for x and y
			this.Quad.S = new Vector2(Quad.S.X/xTiles, Quad.S.Y/yTiles);
			
			if(keepTile) {
				// The stored tile must still exist in the new grid.
				this.TileIndex2D = new Vector2i(curTileX, curTileY);
			} else {
				this.TileIndex2D = new Vector2i(0, 0);
				this.curTileX = 0;
				this.curTileY = 0;
			}
		}
		
		public void SetTile(int xTile, int yTile) {
			// yTile counts from the top, while TileIndex2D counts from the bottom. With 4 rows,
			// yTile 0 becomes row 3.
			this.TileIndex2D = new Vector2i(xTile, yTiles-1-yTile);
			
			this.curTileX = xTile;
			this.curTileY = yTiles-1-yTile;
		}

		public int GetWidth() {
			return (int)Quad.S.X;
		}
		
		public int GetHeight() {
			return (int)Quad.S.Y;
		}

		~SpriteT() {
		}
	}
}
