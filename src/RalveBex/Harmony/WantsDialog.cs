/*
 * Builds a node that shows up to three want icons over a dialog sprite above a monster, each with
 * an optional negate sprite. UiMonster moves the node each frame. UpdateWants picks tiles by name
 * from a 23-tile tileset, lays out one, two or three icons around x = 0, and records whether each
 * name ends with "No". Visibility is handled only through alpha: SetWantsVisible hides everything,
 * then shows the dialog and the first n icons with their negate marks. The static ShowWants flag
 * is read on each UpdateWants or UpdateWantVisibility call, so changing it takes effect on every
 * dialog's next such call.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.HighLevel.UI;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Input;
using RalveBex.Framework;
using RalveBex.Framework.UI;

namespace RalveBex.Harmony
{
	public class WantsDialog
	{
		private Node nd;
		private Sprite dlgSp;
		private AnimSprite wantSp1;
		private AnimSprite wantSp2;
		private AnimSprite wantSp3;
		private Sprite negateSp1,negateSp2,negateSp3;
		/// <summary>
		/// The flags keep their values across calls. With fewer wants, the higher flags go stale
		/// but are never shown, because those slots stay hidden.
		/// </summary>
		private bool negate1=false,negate2=false,negate3=false;
		/// <summary>
		/// Last want count, reused by UpdateWantVisibility.
		/// </summary>
		private int curWants=0;
		
		/// <summary>
		/// Static, so it is shared by every dialog.
		/// </summary>
		public static bool ShowWants = true;
		
		public WantsDialog(UiMonster parent)
		{
			nd = new Node();
			
			dlgSp = new Sprite("UI.Wants.Dialog");
			dlgSp.CenterSprite();
			// Both sprites are centred, so half the monster's height plus half the dialog's height
			// puts the dialog just above the monster. A 64-high monster and a 48-high dialog give
			// 56.
			dlgSp.Y = (parent.Height + dlgSp.TextureInfo.Texture.Height) / 2;
			nd.AddChild(dlgSp);
			
			SetupWantAnim(out wantSp1);
			SetupWantAnim(out wantSp2);
			SetupWantAnim(out wantSp3);
			// Icons and negate marks sit 8 above the dialog's centre.
			float ySlide = 8;
			wantSp1.Y = ySlide + (parent.Height + dlgSp.TextureInfo.Texture.Height) / 2;
			wantSp2.Y = ySlide + (parent.Height + dlgSp.TextureInfo.Texture.Height) / 2;
			wantSp3.Y = ySlide + (parent.Height + dlgSp.TextureInfo.Texture.Height) / 2;
			nd.AddChild(wantSp1);
			nd.AddChild(wantSp2);
			nd.AddChild(wantSp3);
			
			negateSp1 = new Sprite("UI.Wants.Negate");
			negateSp2 = new Sprite("UI.Wants.Negate");
			negateSp3 = new Sprite("UI.Wants.Negate");
			negateSp1.CenterSprite();
			negateSp2.CenterSprite();
			negateSp3.CenterSprite();
			negateSp1.Y = ySlide + (parent.Height + dlgSp.TextureInfo.Texture.Height) / 2;
			negateSp2.Y = ySlide + (parent.Height + dlgSp.TextureInfo.Texture.Height) / 2;
			negateSp3.Y = ySlide + (parent.Height + dlgSp.TextureInfo.Texture.Height) / 2;
			
			nd.AddChild(negateSp1);
			nd.AddChild(negateSp2);
			nd.AddChild(negateSp3);
			
			// The dialog starts fully hidden.
			SetWantsVisible(0);
			
		}
		
		public float X
		{
			get { return nd.Position.X; }
			set { nd.Position = new Vector2(value,nd.Position.Y); }
		}
		
		public float Y
		{
			get { return nd.Position.Y; }
			set { nd.Position = new Vector2(nd.Position.X,value); }
		}
		
		public Node GetNode()
		{
			return nd;
		}
		
		public void UpdateWants(List<string> wants)
		{
			// An empty list leaves the previous icons as they are.
			if(wants.Count==0)
				return;
				
			curWants=wants.Count;
		
			// Select the sprites
			wantSp1.SetAnim(wants[0]);
			// A name ending in "No" shows the negate sprite over that icon.
			negate1 = wants[0].EndsWith("No");
			
			switch(wants.Count)
			{
			case 1:
				wantSp1.X = 0; 
				break;
			case 2:
				wantSp2.SetAnim(wants[1]);
				negate2 = wants[1].EndsWith("No");
		
				// Two icons sit either side of the centre with a 4-unit gap; a 32-wide tile gives
				// -18 and 18.
				wantSp1.X = -2 - wantSp1.GetWidth()/2;
				wantSp2.X = 2 + wantSp1.GetWidth()/2;
				break;
			case 3:
				wantSp2.SetAnim(wants[1]);
				wantSp3.SetAnim(wants[2]);
				negate2 = wants[1].EndsWith("No");
				negate3 = wants[2].EndsWith("No");
		
				// Three icons use wantSp1's width for every slot, so a 32-wide tile gives -36, 0
				// and 36.
				wantSp1.X = -4 - wantSp1.GetWidth()*1;
				wantSp2.X = 0;
				wantSp3.X = 4 + wantSp1.GetWidth()*1;
				break;
			}
			
			// The negate sprites follow their icons.
			negateSp1.X = wantSp1.X;
			negateSp2.X = wantSp2.X;
			negateSp3.X = wantSp3.X;
			
			if(ShowWants)
				SetWantsVisible( wants.Count );
			else
				SetWantsVisible(0);
				
		}
		public void SetWantsVisible(int numWants)
		{
			wantSp1.Color.A = 0;
			wantSp2.Color.A = 0;
			wantSp3.Color.A = 0;
			negateSp1.Color.A = 0;
			negateSp2.Color.A = 0;
			negateSp3.Color.A = 0;
			// The dialog is shown for any count other than 0.
			dlgSp.Color.A = 1;
			
			switch(numWants)
			{
			case 3:
				wantSp3.Color.A = 1;
				wantSp2.Color.A = 1;
				wantSp1.Color.A = 1;
				if(negate3) negateSp3.Color.A = 1;
				if(negate2) negateSp2.Color.A = 1;
				if(negate1) negateSp1.Color.A = 1;
				break;
			case 2:
				wantSp2.Color.A = 1;
				wantSp1.Color.A = 1;
				if(negate2) negateSp2.Color.A = 1;
				if(negate1) negateSp1.Color.A = 1;
				break;
			case 1:
				wantSp1.Color.A = 1;
				if(negate1) negateSp1.Color.A = 1;
				break;
			case 0:
				dlgSp.Color.A = 0;
				break;
				
			}
		}
		
		public void UpdateWantVisibility()
		{
			if(ShowWants)
				SetWantsVisible(curWants);
			else
				SetWantsVisible(0);
		}
		
		private void SetupWantAnim(out AnimSprite anim)
		{
			// A tileset of 23 frames holds every want tile.
			anim = new AnimSprite("UI.Wants.Tileset",23,1);
			anim.CenterSprite();
			anim.InitAnim("UI.Wants.Tileset",23,1.0f);
			
			// Each name's Yes and No variants share one tile; a No is shown only through the
			// negate sprite.
			anim.AddAnim("redYes", new int[]{0}, 0);
			anim.AddAnim("redNo", new int[]{0}, 0);
			anim.AddAnim("blueYes", new int[]{1}, 0);
			anim.AddAnim("blueNo", new int[]{1}, 0);
			anim.AddAnim("yellowYes", new int[]{2}, 0);
			anim.AddAnim("yellowNo", new int[]{2}, 0);
			anim.AddAnim("greenYes", new int[]{3}, 0);
			anim.AddAnim("greenNo", new int[]{3}, 0);
			anim.AddAnim("purpleYes", new int[]{4}, 0);
			anim.AddAnim("purpleNo", new int[]{4}, 0);
			anim.AddAnim("fishosaurusYes", new int[]{5}, 0);
			anim.AddAnim("fishosaurusNo", new int[]{5}, 0);
			anim.AddAnim("vampireYes", new int[]{6}, 0);
			anim.AddAnim("vampireNo", new int[]{6}, 0);
			anim.AddAnim("succubusYes", new int[]{7}, 0);
			anim.AddAnim("succubusNo", new int[]{7}, 0);
			anim.AddAnim("werebeaverYes", new int[]{8}, 0);
			anim.AddAnim("werebeaverNo", new int[]{8}, 0);
			anim.AddAnim("shoblinYes", new int[]{9}, 0);
			anim.AddAnim("shoblinNo", new int[]{9}, 0);
			anim.AddAnim("cowboyYes", new int[]{10}, 0);
			anim.AddAnim("cowboyNo", new int[]{10}, 0);
			
			
			anim.AddAnim("PlantYes", new int[]{11}, 0);
			anim.AddAnim("PlantNo", new int[]{11}, 0);
			anim.AddAnim("LampYes", new int[]{12}, 0);
			anim.AddAnim("LampNo", new int[]{12}, 0);
			anim.AddAnim("ChairYes", new int[]{13}, 0);
			anim.AddAnim("ChairNo", new int[]{13}, 0);
			anim.AddAnim("DrawersYes", new int[]{14}, 0);
			anim.AddAnim("DrawersNo", new int[]{14}, 0);
			anim.AddAnim("TVYes", new int[]{15}, 0);
			anim.AddAnim("TVNo", new int[]{15}, 0);
			anim.AddAnim("WindowYes", new int[]{16}, 0);
			anim.AddAnim("WindowNo", new int[]{16}, 0);
			anim.AddAnim("bedroomYes", new int[]{17}, 0);
			anim.AddAnim("bedroomNo", new int[]{17}, 0);
			anim.AddAnim("receptionYes", new int[]{18}, 0);
			anim.AddAnim("receptionNo", new int[]{18}, 0);
			anim.AddAnim("barYes", new int[]{19}, 0);
			anim.AddAnim("barNo", new int[]{19}, 0);
			anim.AddAnim("toiletYes", new int[]{20}, 0);
			anim.AddAnim("toiletNo", new int[]{20}, 0);
			anim.AddAnim("restaurantYes", new int[]{21}, 0);
			anim.AddAnim("restaurantNo", new int[]{21}, 0);
			anim.AddAnim("discoYes", new int[]{22}, 0);
			anim.AddAnim("discoNo", new int[]{22}, 0);
			
			// Hidden until SetWantsVisible reveals it.
			anim.Color.A = 0.0f;
		}
	}
}
