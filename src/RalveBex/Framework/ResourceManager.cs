using System;
using System.Collections.Generic;
using System.IO;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;

using RalveBex.Framework.UI;

namespace RalveBex.Framework {
	/// <summary>
	/// Controls all loading of data from and unloading of data to memory.
	/// </summary>
	public class ResourceManager {
		/// <summary>
		/// uri is a path fragment that LoadNext* wraps as "/Application/" + uri + extension, so it
		/// must omit both; reference is the key into the loaded dictionaries and the Get* lookups.
		/// </summary>
		struct ResourcePair {
			public string uri;
			public string reference;
		}
		private bool debug;
		
		// Keep track of the name of each load group.
		// This way, all requests can be easily validated.
		private List<string> currLoadGroups;
		
		// Stores lists of textures to load
		private Dictionary<string, List<ResourcePair>>texLoadingGroups;
		
		// Stores lists of sfx to load
		private Dictionary<string,List<ResourcePair>> sfxLoadingGroups;
		
		// Stores lists of bgm to load
		private Dictionary<string,List<ResourcePair>> bgmLoadingGroups;
		
		// Store all of the data loaded into memory.
		// These entries should be removed and deallocated
		// using dispose() whenever assets are unloaded.
		private Dictionary<string, Texture2D> loadedTexs;
		private Dictionary<string, Sound> loadedSfx;
		private Dictionary<string, Bgm> loadedBgm;
		private Dictionary<string,FontMap> loadedFontmaps;
		
		/// <summary>
		/// Shared by all instances: objects queued here are not deconstructed until DestroyObjects
		/// runs.
		/// </summary>
		private static List<GameState>destructObjs = new List<GameState>();
		
		/// <summary>
		/// Created lazily on the first GetInstance call; every caller shares this one instance and
		/// its loaded assets.
		/// </summary>
		static private ResourceManager singleton;
		private ResourceManager() {
			currLoadGroups = new List<string>();
			texLoadingGroups = new Dictionary<string,List<ResourcePair>>();
			sfxLoadingGroups = new Dictionary<string,List<ResourcePair>>();
			bgmLoadingGroups = new Dictionary<string, List<ResourcePair>>();
			
			loadedTexs= new Dictionary<string, Texture2D>();
			loadedSfx = new Dictionary<string, Sound>();
			loadedBgm = new Dictionary<string, Bgm>();
			loadedFontmaps = new Dictionary<string, FontMap>();
			
			debug = true;
		}
		static public ResourceManager GetInstance() {
			if(singleton == null) {
				singleton = new ResourceManager();
			}
			return singleton;
		}
		
		public static void AddObjectToDestroy(GameState gs) {
			destructObjs.Add(gs);
		}
		
		/// <summary>
		/// Calls Deconstruct on every queued object, then empties the queue so each one is
		/// deconstructed once.
		/// </summary>
		public static void DestroyObjects() {
			foreach(GameState t in destructObjs) {
				t.Deconstruct();
			}
			destructObjs.Clear();
		}
		
		public void AddTexture(string loadGroup, string uri, string reference) {
			// The three group dictionaries are always filled together, so a group name is a key in
			// all of them or in none; checking one is enough.
			if(!texLoadingGroups.ContainsKey(loadGroup)) {
				Console.WriteLine("Adding new loading group '"+loadGroup+"'.");
				texLoadingGroups.Add(loadGroup, new List<ResourcePair>());
				sfxLoadingGroups.Add(loadGroup, new List<ResourcePair>());
				bgmLoadingGroups.Add(loadGroup, new List<ResourcePair>());
			}
			
			if(debug)
				Console.WriteLine("DEBUG: Defined texture '"+uri+"' as '"+reference+"' successfully.");
			ResourcePair temp = new ResourcePair();
			temp.uri = uri;
			temp.reference = reference;
			
			texLoadingGroups[loadGroup].Add (temp);
		}
		
		public void AddMusic(string loadGroup, string uri, string reference) {
			if(!bgmLoadingGroups.ContainsKey(loadGroup)) {
				Console.WriteLine("Adding new loading group '"+loadGroup+"'.");
				texLoadingGroups.Add(loadGroup, new List<ResourcePair>());
				sfxLoadingGroups.Add(loadGroup, new List<ResourcePair>());
				bgmLoadingGroups.Add(loadGroup, new List<ResourcePair>());
			}
			
			if(debug)
				Console.WriteLine("DEBUG: Defined music '"+uri+"' as '"+reference+"' successfully.");
			ResourcePair temp = new ResourcePair();
			temp.uri = uri;
			temp.reference = reference;
			
			bgmLoadingGroups[loadGroup].Add (temp);
		}
		
		public void AddSound(string loadGroup, string uri, string reference) {
			if(!sfxLoadingGroups.ContainsKey(loadGroup)) {
				Console.WriteLine("Adding new loading group '"+loadGroup+"'.");
				texLoadingGroups.Add(loadGroup, new List<ResourcePair>());
				sfxLoadingGroups.Add(loadGroup, new List<ResourcePair>());
				bgmLoadingGroups.Add(loadGroup, new List<ResourcePair>());
			}
			
			if(debug)
				Console.WriteLine("DEBUG: Defined sound '"+uri+"' as '"+reference+"' successfully.");
			ResourcePair temp = new ResourcePair();
			temp.uri = uri;
			temp.reference = reference;
			
			sfxLoadingGroups[loadGroup].Add (temp);
		}
		
		public void AddDefaultFontMap(int fontSize) {
			// Fontmaps are cached by font name and size, for example "PumpDemibold-24" for size
			// 24. A repeated call for the same size reuses the cached entry.
			if(!loadedFontmaps.ContainsKey("PumpDemibold-"+fontSize)) {
				loadedFontmaps.Add ("PumpDemibold-"+fontSize, new FontMap(
					new Font("/Application/Resources/Fonts/PumpDemibold.ttf", fontSize, FontStyle.Bold),
					512
					));
			}
			
			if(debug)
				Console.WriteLine("DEBUG: Defined default fontmap with size '"+fontSize+"' successfully.");
		}
		
		public void AddMenuFontMap(int fontSize) {
			if(!loadedFontmaps.ContainsKey("HVDComicSerif-"+fontSize)) {
				loadedFontmaps.Add ("HVDComicSerif-"+fontSize, new FontMap(
					new Font("/Application/Resources/Fonts/HVDComicSerif.ttf", fontSize, FontStyle.Regular),
					512
					));
			}
			
			if(debug)
				Console.WriteLine("DEBUG: Defined menu fontmap with size '"+fontSize+"' successfully.");
		}
		
		public void AddScoreFontMap(int fontSize) {
			if(!loadedFontmaps.ContainsKey("MonoFonto-"+fontSize)) {
				loadedFontmaps.Add ("MonoFonto-"+fontSize, new FontMap(
					new Font("/Application/Resources/Fonts/monofonto.ttf", fontSize, FontStyle.Regular),
					512
					));
			}
			
			if(debug)
				Console.WriteLine("DEBUG: Defined score fontmap with size '"+fontSize+"' successfully.");
		}
			
		/// <summary>
		/// Returns null for an unknown name with an error logged, and also for a name whose file
		/// was missing at load time, with no new log.
		/// </summary>
		public Texture2D GetTexture(string textureName) {
			Texture2D ret;
			if(loadedTexs.TryGetValue(textureName, out ret)) {
				return ret;	
			}
			Console.WriteLine("ERROR: Request made for texture '"+textureName+"' which hadn't been loaded.");
			return null;
		}
		
		public Bgm GetSong(string soundName) {
			Bgm ret;
			if(loadedBgm.TryGetValue(soundName, out ret)) {
				return ret;	
			}
			Console.WriteLine("ERROR: Request made for music '"+soundName+"' which hadn't been loaded.");
			return null;
		}
		
		public Sound GetSfx(string soundName) {
			Sound ret;
			if(loadedSfx.TryGetValue(soundName, out ret)) {
				return ret;	
			}
			Console.WriteLine("ERROR: Request made for sound '"+soundName+"' which hadn't been loaded.");
			return null;
		}
		
		public FontMap GetDefaultFontmap(int fontSize) {
			FontMap ret;
			if(loadedFontmaps.TryGetValue("PumpDemibold-"+fontSize, out ret)) {
				return ret;	
			}
			Console.WriteLine("ERROR: Request made for fontmap of size '"+fontSize+"' which hadn't been loaded.");
			return null;
		}
		
		public FontMap GetMenuFontmap(int fontSize) {
			FontMap ret;
			if(loadedFontmaps.TryGetValue("HVDComicSerif-"+fontSize, out ret)) {
				return ret;	
			}
			Console.WriteLine("ERROR: Request made for menu fontmap of size '"+fontSize+"' which hadn't been loaded.");
			return null;
		}
		
		public FontMap GetScoreFontmap(int fontSize) {
			FontMap ret;
			if(loadedFontmaps.TryGetValue("MonoFonto-"+fontSize, out ret)) {
				return ret;	
			}
			Console.WriteLine("ERROR: Request made for score fontmap of size '"+fontSize+"' which hadn't been loaded.");
			return null;
		}
		
		/// <summary>
		/// Loads only the next texture for the provided loading group.
		/// This is the recommended method to declare loaded textures.
		/// This facilitates a continuously visible progress bar
		/// as the rest of the game loads while the resoucres are loading.
		/// </summary>
		/// <param name="loadGroupName">Load group identifier to load from</param>
		public void LoadNextTexture(string loadGroupName) {
			// Make sure we've declared the group as in use first
			if(!currLoadGroups.Contains(loadGroupName)) {
				Console.WriteLine("ERROR: Attempted to load texture from '"+loadGroupName+"' without defining it.");
				return;
			}
			List<ResourcePair> group = null;
			if(!texLoadingGroups.TryGetValue(loadGroupName, out group)) {
				Console.WriteLine("ERROR: Failed to load texture group '"+loadGroupName+"'.");
				return;
			}
			// Quick if first to safely pass
			int loaded = GetTexturesLoaded(loadGroupName);
			// Entries load in list order, so the number already loaded is also the index of the
			// next entry. Once the count reaches group.Count this call does nothing.
			if(loaded < group.Count) {
				// Get the uri and upload into a texture
				string uri = "/Application/"+group[loaded].uri+".png";
				if(File.Exists(uri)) {
					// Dictionary.Add throws on a duplicate key, so a reference must not already be
					// loaded, even by another active group.
					loadedTexs.Add(group[loaded].reference, new Texture2D(uri, false));
					if(debug)
						Console.WriteLine("DEBUG: Loaded texture '"+uri+"' successfully.");
				} else {
					// A missing file is stored as null so it still counts as loaded; otherwise the
					// count would stall, LoadGameResources would loop forever and a progress bar
					// would never finish. GetTexture then returns null without logging.
					loadedTexs.Add(group[loaded].reference, null);
					Console.WriteLine("ERROR: Unable to locate texture file '"+uri+"'.");
				}
			}
		}
		
		public void LoadNextSong(string loadGroupName) {
			// Make sure we've declared the group as in use first
			if(!currLoadGroups.Contains(loadGroupName)) {
				Console.WriteLine("ERROR: Attempted to load song from '"+loadGroupName+"' without defining it.");
				return;
			}
			List<ResourcePair> group = null;
			if(!bgmLoadingGroups.TryGetValue(loadGroupName, out group)) {
				Console.WriteLine("ERROR: Failed to load music group '"+loadGroupName+"'.");
				return;
			}
			// Quick if first to safely pass
			int loaded = GetMusicLoaded(loadGroupName);
			if(loaded < group.Count) {
				// Get the uri and load the song
				string uri = "/Application/"+group[loaded].uri+".mp3";
				if(File.Exists(uri)) {
					loadedBgm.Add(group[loaded].reference, new Bgm(uri));
					if(debug)
						Console.WriteLine("DEBUG: Loaded music '"+uri+"' successfully.");
				} else {
					loadedBgm.Add(group[loaded].reference, null);
					Console.WriteLine("ERROR: Unable to locate music file '"+uri+"'.");
				}
			}
		}
		
		public void LoadNextSfx(string loadGroupName) {
			// Make sure we've declared the group as in use first
			if(!currLoadGroups.Contains(loadGroupName)) {
				Console.WriteLine("ERROR: Attempted to load SFX from '"+loadGroupName+"' without defining it.");
				return;
			}
			List<ResourcePair> group = null;
			if(!sfxLoadingGroups.TryGetValue(loadGroupName, out group)) {
				Console.WriteLine("ERROR: Failed to load sound group '"+loadGroupName+"'.");
				return;
			}
			// Quick if first to safely pass
			int loaded = GetSoundsLoaded(loadGroupName);
			if(loaded < group.Count) {
				// Get the uri and load the sound
				string uri = "/Application/"+group[loaded].uri+".wav";
				if(File.Exists(uri)) {
					loadedSfx.Add(group[loaded].reference, new Sound(uri));
					if(debug)
						Console.WriteLine("DEBUG: Loaded sound '"+uri+"' successfully.");
				} else {
					loadedSfx.Add(group[loaded].reference, null);
					Console.WriteLine("ERROR: Unable to locate sound file '"+uri+"'.");
				}
			}
		}
		
		public int GetTotalItemsToLoad(string loadGroup) {
			// Returns 0 until the group is active, so call SetLoadGroup before sizing a progress
			// bar. Example: 3 textures, 1 song and 2 sounds give 6.
			if(!currLoadGroups.Contains(loadGroup) || !texLoadingGroups.ContainsKey(loadGroup) || !bgmLoadingGroups.ContainsKey(loadGroup) || !sfxLoadingGroups.ContainsKey(loadGroup)) {
				Console.WriteLine("ERROR: Tried to get total items to be loaded for group '"+loadGroup+"' which doesn't exist.");
				return 0;
			}
			int ret = texLoadingGroups[loadGroup].Count;
			ret += bgmLoadingGroups[loadGroup].Count;
			ret += sfxLoadingGroups[loadGroup].Count;
			return ret;
		}
		
		public int GetTexturesLoaded(string loadGroup) {
			int ret = 0;
			if(!currLoadGroups.Contains(loadGroup) || !texLoadingGroups.ContainsKey(loadGroup)) {
				Console.WriteLine("ERROR: Tried to get number of loaded textures for group '"+loadGroup+"' which doesn't exist.");
				return 0;
			}
			foreach(ResourcePair rp in texLoadingGroups[loadGroup]) {
				// Counts by reference, so a reference loaded through another group counts here
				// too.
				if(loadedTexs.ContainsKey(rp.reference)) {
					ret++;
				}
			}
			return ret;
		}
		public int GetMusicLoaded(string loadGroup) {
			int ret = 0;
			if(!currLoadGroups.Contains(loadGroup) || !bgmLoadingGroups.ContainsKey(loadGroup)) {
				Console.WriteLine("ERROR: Tried to get number of loaded songs for group '"+loadGroup+"' which doesn't exist.");
				return 0;
			}
			foreach(ResourcePair rp in bgmLoadingGroups[loadGroup]) {
				if(loadedBgm.ContainsKey(rp.reference)) {
					ret++;
				}
			}
			return ret;
		}
		
		public int GetSoundsLoaded(string loadGroup) {
			int ret = 0;
			if(!currLoadGroups.Contains(loadGroup) || !sfxLoadingGroups.ContainsKey(loadGroup)) {
				Console.WriteLine("ERROR: Tried to get number of loaded SFX for group '"+loadGroup+"' which doesn't exist.");
				return 0;
			}
			foreach(ResourcePair rp in sfxLoadingGroups[loadGroup]) {
				if(loadedSfx.ContainsKey(rp.reference)) {
					ret++;
				}
			}
			return ret;
		}
		
		/// <summary>
		/// Returns whether all the textures in the loading group have been loaded.
		/// A check is performed to make sure this loading group exists first.
		/// </summary>
		/// <returns>
		/// <c>true</c> if all textures are loaded; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="loadGroupName">Load group to test to.</param>
		public bool IsAllTexturesLoaded(string loadGroupName) {
			// Make sure we've declared the group as in use first
			if(!currLoadGroups.Contains(loadGroupName)) {
				Console.WriteLine("ERROR: Tried to see if textures were loaded for group '"+loadGroupName+"' which had not been defined.");
				// An undefined group reports as fully loaded so that callers' wait loops stop
				// instead of spinning.
				return true;
			}
			
			List<ResourcePair> temp = null;
			if(texLoadingGroups.TryGetValue(loadGroupName, out temp)) {
				if(temp != null) {
					if(temp.Count == GetTexturesLoaded(loadGroupName)) {
						return true;
					} else {
						return false;
					}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Returns whether all the songsn in the loading group have been loaded.
		/// A check is performed to make sure this loading group exists first.
		/// </summary>
		/// <returns>
		/// <c>true</c> if all songs are loaded; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="loadGroupName">Load group to test to.</param>
		public bool IsAllSongsLoaded(string loadGroupName) {
			// Make sure we've declared the group as in use first
			if(!currLoadGroups.Contains(loadGroupName)) {
				Console.WriteLine("ERROR: Tried to see if songs were loaded for group '"+loadGroupName+"' which had not been defined.");
				return true;
			}
			
			List<ResourcePair> temp = null;
			if(bgmLoadingGroups.TryGetValue(loadGroupName, out temp)) {
				if(temp != null) {
					if(temp.Count == GetMusicLoaded(loadGroupName)) {
						return true;
					} else {
						return false;
					}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Returns whether all the SFX in the loading group have been loaded.
		/// A check is performed to make sure this loading group exists first.
		/// </summary>
		/// <returns>
		/// <c>true</c> if all sounds are loaded; otherwise, <c>false</c>.
		/// </returns>
		/// <param name="loadGroupName">Load group to test to.</param>
		public bool IsAllSoundsLoaded(string loadGroupName) {
			// Make sure we've declared the group as in use first
			if(!currLoadGroups.Contains(loadGroupName)) {
				Console.WriteLine("ERROR: Tried to see if SFX were loaded for group '"+loadGroupName+"' which had not been defined.");
				return true;
			}
			
			List<ResourcePair> temp = null;
			if(sfxLoadingGroups.TryGetValue(loadGroupName, out temp)) {
				if(temp != null) {
					if(temp.Count == GetSoundsLoaded(loadGroupName)) {
						return true;
					} else {
						return false;
					}
				}
			}
			
			return true;
		}
		#region Unloading
		/// <summary>
		/// Loads every item of the group in one blocking call. Returns at once if the group is
		/// already active; unloadExisting first releases all active groups.
		/// </summary>
		public void LoadGameResources(string loadGroup, bool unloadExisting) {
			if(currLoadGroups.Contains(loadGroup)) {
				return;	
			}
			if(unloadExisting) {
				UnloadGameResources();
			}
			
			currLoadGroups.Add(loadGroup);
			
			// The group is added to currLoadGroups first because LoadNext* and the counters reject
			// undefined groups, and IsAll* returns true for them, so these loops would end at once
			// with nothing loaded.
			while(!this.IsAllTexturesLoaded(loadGroup)) {
				this.LoadNextTexture(loadGroup);
			}
			while(!this.IsAllSongsLoaded(loadGroup)) {
				this.LoadNextSong(loadGroup);	
			}
			while(!this.IsAllSoundsLoaded(loadGroup)) {
				this.LoadNextSfx(loadGroup);	
			}
		}
		/// <summary>
		/// Activates a group without loading anything, for loading one item per frame through
		/// LoadNext* and showing progress. Does nothing if the group is already active.
		/// </summary>
		public void SetLoadGroup(string loadGroup, bool unloadExisting) {
			if(currLoadGroups.Contains(loadGroup)) {
				return;	
			}
			if(unloadExisting) {
				UnloadGameResources();
			}
			
			currLoadGroups.Add(loadGroup);
		}
		
		/// <summary>
		/// Releases textures, songs and sounds of every group and deactivates all groups. Fontmaps
		/// are never released here and stay cached. Does nothing when no group is active.
		/// </summary>
		public void UnloadGameResources() {
			if(currLoadGroups.Count == 0) {
				return;
			}
			
			if(loadedTexs != null) {
				// Dispose all of the images we loaded
				foreach(string k in new List<string>(loadedTexs.Keys)) {
					if(loadedTexs[k] != null) {
					  	loadedTexs[k].Dispose();
						loadedTexs[k]=null;
					}
				}
				loadedTexs.Clear();	
			}
			
			if(loadedBgm != null) {
				// Dispose all of the songs we loaded
				foreach(string k in new List<string>(loadedBgm.Keys)) {
					if(loadedBgm[k] != null) {
						loadedBgm[k].Dispose();
						loadedBgm[k]=null;
					}
				}
				loadedBgm.Clear();	
			}
			
			if(loadedSfx != null) {
				// Dispose all of the sounds we loaded
				foreach(string k in new List<string>(loadedSfx.Keys)) {
					if(loadedSfx[k] != null) {
					  	loadedSfx[k].Dispose();
						loadedSfx[k]=null;
					}
				}
				loadedSfx.Clear();	
			}
			
			currLoadGroups.Clear();
		}
		
		/// <summary>
		/// Removes only this group's references. A reference shared with another active group is
		/// disposed for both.
		/// </summary>
		public void UnloadGameResources(string loadGroup) {
			
			if(!currLoadGroups.Contains(loadGroup)) {
				Console.WriteLine("WARNING: Attempted to unload resource group '"+loadGroup+"' but it hadn't been loaded.");
				return;
			}
			
			if(loadedTexs != null) {
				if(texLoadingGroups[loadGroup] != null) {
					foreach(ResourcePair rp in texLoadingGroups[loadGroup]) {
						if(loadedTexs.ContainsKey(rp.reference)) {
							if(loadedTexs[rp.reference] != null)
							  	loadedTexs[rp.reference].Dispose();
							loadedTexs[rp.reference]=null;
							loadedTexs.Remove(rp.reference);
						}
					}
				}
			}
			
			if(loadedBgm != null) {
				if(bgmLoadingGroups[loadGroup] != null) {
					foreach(ResourcePair rp in bgmLoadingGroups[loadGroup]) {
						if(loadedBgm.ContainsKey(rp.reference)) {
							if(loadedBgm[rp.reference] != null)
								loadedBgm[rp.reference].Dispose();
							loadedBgm[rp.reference]=null;
							loadedBgm.Remove(rp.reference);
						}
					}
				}
			}
			
			if(loadedSfx != null) {
				if(sfxLoadingGroups[loadGroup] != null) {
					foreach(ResourcePair rp in sfxLoadingGroups[loadGroup]) {
						if(loadedSfx.ContainsKey(rp.reference)) {
							if(loadedSfx[rp.reference] != null)
							  	loadedSfx[rp.reference].Dispose();
							loadedSfx[rp.reference]=null;
							loadedSfx.Remove(rp.reference);
						}
					}
				}
			}
			
			currLoadGroups.Remove(loadGroup);
		}
		
		#endregion
	}
}
