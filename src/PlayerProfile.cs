/*
 * Holds one player's progress and settings in memory and copies them to and from Unity's
 * PlayerPrefs. Each value sits under a key of the form Profile_<index>_<field>, so several
 * profiles can coexist by passing different indices to SaveProfile and LoadProfile. The
 * constructor, CreatyEmptyProfile and Delete all reset to the same defaults: scene Scenery/00,
 * level none, music and sound on, no trophies and zero counters. Only CreatyEmptyProfile takes a
 * name and language.
 */
using System;
using UnityEngine;

	public class PlayerProfile {
		
		private String m_Name;
		private int m_FinishedCorridors;
		private int m_ClickedCorridors;

		private String m_CurrentScene;
		private String m_CurrentLevel;

		private int m_Language;

		private bool m_MusicOn = true;
		private bool m_SoundOn = true;

		/// <summary>
		/// Sixteen trophy flags indexed by trophy id; ids outside 0..15 throw
		/// IndexOutOfRangeException in HasWonTrophy and RegisterTrophyWon.
		/// </summary>
		private bool[] m_TrophiesWon;

		private int m_PuzzlesFinished;

		public PlayerProfile() {
			m_Name = String.Empty;
			m_FinishedCorridors = 0;
			m_ClickedCorridors = 0;

			m_CurrentScene = "Scenery/00";
			m_CurrentLevel = "none";

			m_MusicOn = true;
			m_SoundOn = true;

			m_Language = GlobalDefines.LANGUAGE_ENGLISH;

			m_TrophiesWon = new bool[16];
			for( int i=0; i<16; i++ ) {
				m_TrophiesWon[i] = false;
			}

			m_PuzzlesFinished = 0;
		}

		public void CreatyEmptyProfile( String name, int language ) {
			m_Name = name;
			m_FinishedCorridors = 0;
			m_ClickedCorridors = 0;

			m_CurrentScene = "Scenery/00";
			m_CurrentLevel = "none";

			m_MusicOn = true;
			m_SoundOn = true;

			m_Language = language;

			m_TrophiesWon = new bool[16];
			for( int i=0; i<16; i++ ) {
				m_TrophiesWon[i] = false;
			}

			m_PuzzlesFinished = 0;
		}
		
		// save profile to playerprefs
		public void SaveProfile( int additionalIdx ) {
				
				// PlayerPrefs stores only ints, floats and strings, so booleans are written as 1
				// or 0. Example: index 2 writes the name under Profile_2_Name.
				PlayerPrefs.SetString( "Profile_" + additionalIdx + "_Name", m_Name );
				PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_FinishedCors", m_FinishedCorridors );
				PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_ClickedCors", m_ClickedCorridors );
				
				PlayerPrefs.SetString( "Profile_" + additionalIdx + "_CurScene", m_CurrentScene );
				PlayerPrefs.SetString( "Profile_" + additionalIdx + "_CurLevel", m_CurrentLevel );
				
				if( m_MusicOn ) {
					PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_MusicOn", 1 );
				}
				else {
					PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_MusicOn", 0 );
				}

				if( m_SoundOn ) {
					PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_SoundOn", 1 );
				}
				else {
					PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_SoundOn", 0 );
				}

				PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_Language", m_Language );

				for( int i=0; i<16; i++ ) {
					if( m_TrophiesWon[i] ) {
						PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_Trophy_" + i, 1 );
					}
					else {
						PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_Trophy_" + i, 0 );
					}
				}
				
				PlayerPrefs.SetInt( "Profile_" + additionalIdx + "_Puzzles", m_PuzzlesFinished );
		}
		
		// load profile from playerprefs
		public void LoadProfile( int additionalIdx ) {
				// A missing key leaves the current value unchanged, so loading an index that was
				// never saved keeps whatever this object already held.
				if( PlayerPrefs.HasKey( "Profile_" + additionalIdx + "_Name" ) ) {
					m_Name = PlayerPrefs.GetString( "Profile_" + additionalIdx + "_Name" );
				}

				if( PlayerPrefs.HasKey( "Profile_" + additionalIdx + "_FinishedCors" ) ) {
					m_FinishedCorridors = PlayerPrefs.GetInt( "Profile_" + additionalIdx + "_FinishedCors" );
				}

				if( PlayerPrefs.HasKey( "Profile_" + additionalIdx + "_ClickedCors" ) ) {
					m_ClickedCorridors = PlayerPrefs.GetInt( "Profile_" + additionalIdx + "_ClickedCors" );
				}
				
				// GetString returns an empty string for a missing key, and that case, like an
				// empty saved value, falls back to the default scene.
				m_CurrentScene = PlayerPrefs.GetString( "Profile_" + additionalIdx + "_CurScene" );
				if( m_CurrentScene == String.Empty ) {
					m_CurrentScene = "Scenery/00";
				}
				
				m_CurrentLevel = PlayerPrefs.GetString( "Profile_" + additionalIdx + "_CurLevel" );
				if( m_CurrentLevel == String.Empty ) {
					m_CurrentLevel = "none";
				}
				
				// Any stored value other than 1 reads as off.
				if( PlayerPrefs.HasKey( "Profile_" + additionalIdx + "_MusicOn" ) ) {
					if( PlayerPrefs.GetInt( "Profile_" + additionalIdx + "_MusicOn" ) == 1 ) {
						m_MusicOn = true;
					}
					else {
						m_MusicOn = false;
					}
				}

				if( PlayerPrefs.HasKey( "Profile_" + additionalIdx + "_SoundOn" ) ) {
					if( PlayerPrefs.GetInt( "Profile_" + additionalIdx + "_SoundOn" ) == 1 ) {
						m_SoundOn = true;
					}
					else {
						m_SoundOn = false;
					}
				}

				// A missing key reads as 0, which is replaced by English.
				m_Language = PlayerPrefs.GetInt( "Profile_" + additionalIdx + "_Language" );
				if( m_Language == 0 ) {
					m_Language = GlobalDefines.LANGUAGE_ENGLISH;
				}

				// Trophies and the puzzle count have no HasKey check; missing keys read as 0, so
				// they become false and zero instead of keeping earlier values.
				for( int i=0; i<16; i++ ) {
					if( PlayerPrefs.GetInt( "Profile_" + additionalIdx + "_Trophy_" + i ) == 1 ) {
						m_TrophiesWon[i] = true;
					}
					else {
						m_TrophiesWon[i] = false;
					}
				}
				
				m_PuzzlesFinished = PlayerPrefs.GetInt( "Profile_" + additionalIdx + "_Puzzles" );
		}
		
		public void Delete() {
			m_Name = String.Empty;
			m_FinishedCorridors = 0;
			m_ClickedCorridors = 0;

			m_CurrentScene = "Scenery/00";
			m_CurrentLevel = "none";

			m_MusicOn = true;
			m_SoundOn = true;

			m_Language = GlobalDefines.LANGUAGE_ENGLISH;

			m_TrophiesWon = new bool[16];
			for( int i=0; i<16; i++ ) {
				m_TrophiesWon[i] = false;
			}

			m_PuzzlesFinished = 0;

		}

		public void RegisterNewFinishedPuzzle() {
			m_PuzzlesFinished++;
		}
		public int GetPuzzlesFinished() {
			return m_PuzzlesFinished;
		}
		public void ResetPuzzlesFinished() {
			m_PuzzlesFinished = 0;
		}
		
		public String GetName() {
			return m_Name;
		}

		// trophies
		public bool HasWonTrophy( int trophyId ) {
			return m_TrophiesWon[trophyId];
		}
		public int NumberOfTrophiesWon() {
			int num = 0;
			for( int i=0; i<15; i++ ) {
				if( HasWonTrophy( i ) ){
					num++;
				}
			}
			return num;
		}
		public void RegisterTrophyWon( int trophyId ) {
			m_TrophiesWon[trophyId] = true;
		}

		// currentscene / level
		public String GetCurrentScene() {
			return m_CurrentScene;
		}
		public String GetCurrentLevel() {
			return m_CurrentLevel;
		}
		public void SetCurrentScene( String scene ) {
			// Every scene and level change is logged to the console.
			Debug.Log( "Setting scene to: " + scene );
			m_CurrentScene = scene;
		}
		public void SetCurrentLevel( String level ) {
			Debug.Log( "Setting level to: " + level );
			m_CurrentLevel = level;
		}

		// language
		public int GetLanguage() {
			return m_Language;
		}
		public void SetLanguage( int language ) {
			m_Language = language;
		}

		// sound and music
        public void SwitchMusicState() {
            m_MusicOn = !m_MusicOn;
        }
		public void SwitchSoundState() {
			m_SoundOn = !m_SoundOn;
		}
		public bool GetMusicState() {
			return m_MusicOn;
		}
		public bool GetSoundState() {
			return m_SoundOn;
		}

		// finished / clicked rooms
		public int GetFinishedCorridors() {
			return m_FinishedCorridors;
		}
		public void SetFinishedCorridors( int newFinishedCors ) {
			m_FinishedCorridors = newFinishedCors;
		}
		public int GetClickedCorridors() {
			return m_ClickedCorridors;
		}
		public void SetClickedCorridors( int newClickedCors ) {
			m_ClickedCorridors = newClickedCors;
		}

	}
