/*
 * Plays sound effects and background music through static state shared by the whole game, fetching
 * clips by reference name from the ResourceManager singleton. Each effect gets one SoundPlayer,
 * created on first play and cached. Only one song player exists at a time; it is replaced when a
 * different song is requested. The music and effect toggles are persisted through SaveManager:
 * loadAttrs reads them back, and the Enable methods save at once. DisposeAll stops and disposes
 * every player and clears both caches.
 */
using System;
using System.Collections.Generic;
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Graphics;
using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.HighLevel.GameEngine2D.Base;
using Sce.PlayStation.HighLevel.GameEngine2D;
using Sce.PlayStation.HighLevel.UI;
using RalveBex.Framework;
using RalveBex.Harmony;


namespace RalveBex.Framework {
	internal class SoundManager {

		private static string ENABLE_MUSIC = "EnableMusic";
		private static string ENABLE_SFX = "EnableSfx";
		
		private static string curSong;
		private static bool musicOn=true;
		private static bool sfxOn=true;
		
		/// <summary>
		/// Names in this list are skipped by PlaySound until ResetSfxPrevents clears it. A sound
		/// played with prevent set to true therefore sounds only once per reset.
		/// </summary>
		private static List<string> preventSfx = new List<string>();
		
		/// <summary>
		/// Keyed by sound reference name, with one player per name, created lazily in PlaySound.
		/// </summary>
		private static Dictionary<string, SoundPlayer> instancedPlayers = new Dictionary<string, SoundPlayer>();
		
		private static BgmPlayer curSongPlayer = null;
		
		
		
		public static bool isMusicEnabled{
			get{return musicOn;}
		}
		
		public static bool isSfxEnabled{
			get{return sfxOn;}
		}
		
		#region PlayingControls
		internal static void PlaySound(string soundName) {
			PlaySound(soundName, false);
		}
		
		internal static void PlaySound(string soundName, bool prevent) {
			if(!sfxOn) return;
			if(preventSfx.Contains(soundName)) return;
			if(prevent) {
				preventSfx.Add (soundName);
			}
			
			
			if(!instancedPlayers.ContainsKey(soundName)) {
				Sound temp = ResourceManager.GetInstance().GetSfx(soundName);
				
				if(temp != null) {
					SoundPlayer player = temp.CreatePlayer();
				
					instancedPlayers.Add(soundName, player);
				
					player.Play();
				} else {
					// GetSfx logs and returns null for a sound that is not loaded. Nothing is
					// cached then, so a later call retries the lookup.
					return;	
				}
			}
			
			instancedPlayers[soundName].Play();
		}
		
		internal static void PlayMusic(string soundName, bool loop) {
			if(!musicOn) return;
			// Requesting the song that is already current does nothing, so its playback is not
			// restarted.
			if(curSong!=null && curSong.Equals(soundName)) return;
			Bgm temp = ResourceManager.GetInstance().GetSong(soundName);
			
			
			if(temp != null) {
				
				// The old player is stopped and disposed before the new one is created, keeping at
				// most one song player alive.
				if(curSongPlayer != null) {
					curSongPlayer.Stop();
					curSongPlayer.Dispose();
				}
				
				curSong=soundName;
				
				curSongPlayer = temp.CreatePlayer();
				
				curSongPlayer.Loop = loop;
				
			  	curSongPlayer.Volume = 0.7f;
			  	curSongPlayer.Play();
			
				
			}
		}
		
		internal static bool IsPlaying(string soundName) {
			if(curSong != null && curSong.Equals(soundName)) {
				// curSong and curSongPlayer are assigned and cleared together, so the player is
				// non-null whenever curSong matches here.
				if(curSongPlayer.Status != BgmStatus.Stopped) {
					return true;
				} else {
					return false;
				}
			}
			else return false;
		}
		
		internal static bool IsCurrMusic(string soundName) {
			if(curSong != null) {
				if(curSong.Equals (soundName)) {
					return true;
				}
			}
			return false;
		}
		
		internal static void StopLoopedMusic() {
			
			if(curSongPlayer != null) {
				curSongPlayer.Stop();
				curSongPlayer.Dispose();
			}
			
			curSongPlayer = null;
			
			curSong = null;
		}
		
		internal static void StopAllSfx() {
			
			foreach(KeyValuePair<string, SoundPlayer> s in instancedPlayers) {
				s.Value.Stop();
			}
			
		}
		
		internal static void DisposeAll() {
			foreach(KeyValuePair<string, SoundPlayer> s in instancedPlayers) {
				s.Value.Stop();
				s.Value.Dispose();
			}
			instancedPlayers.Clear();
			
			if(curSongPlayer != null) {
				curSongPlayer.Stop();
				curSongPlayer.Dispose();
				curSongPlayer=null;	
			}
			curSong = null;
		}
		
		internal static void ResetSfxPrevents() {
			preventSfx.Clear();
		}
		
		internal static void EnableMusic(bool music) {
			musicOn = music;
			// The bool is stored as the text "True" or "False", which loadAttrs reads back with
			// GetBoolAttr.
			SaveManager.Instance.AddAttr(ENABLE_MUSIC, ""+music);
			if(!musicOn) {
				StopLoopedMusic();	
			}
			SaveManager.Instance.SaveData();
		}
		internal static void EnableSfx(bool sfx) {
			sfxOn = sfx;
			SaveManager.Instance.AddAttr(ENABLE_SFX, ""+sfxOn);
			SaveManager.Instance.SaveData();
		}
		
		internal static void StopAll() {
			StopLoopedMusic();
			StopAllSfx();
		}
		#endregion
		
		#region Loading/Saving
		/// <summary>
		/// When a setting is absent, the in-memory default (true unless changed) is added to sm. It
		/// is not saved here.
		/// </summary>
		public static void loadAttrs(SaveManager sm) {
			if(sm.GetAttr(ENABLE_MUSIC) != null) {
				musicOn = sm.GetBoolAttr(ENABLE_MUSIC);
			} else {
				sm.AddAttr(ENABLE_MUSIC, ""+musicOn);
			}
			if(sm.GetAttr(ENABLE_SFX) != null) {
				sfxOn = sm.GetBoolAttr(ENABLE_SFX);
			} else {
				sm.AddAttr(ENABLE_SFX, ""+sfxOn);
			}
		}
		#endregion
	}
}
