using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The engine stand-in is static: no two tests run at once.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test starts from a reset engine with its own prefs file and keeps what the game logs.
/// </summary>
public abstract class TestBase : IDisposable
{
	protected static readonly string GAME_RESOURCES = Path.Combine( AppContext.BaseDirectory, "Resources" );
	protected static readonly string TEST_RESOURCES = Path.Combine( AppContext.BaseDirectory, "Data" );

	protected readonly StringBuilder m_Log = new StringBuilder();
	protected readonly string m_PrefsPath = Path.Combine( Path.GetTempPath(), "prefs_" + Guid.NewGuid() + ".txt" );

	protected TestBase()
	{
		Engine.Reset();
		Engine.ResourcesPath = GAME_RESOURCES;
		Engine.Output = line => m_Log.AppendLine( line );
		Engine.PrefsPath = m_PrefsPath;
	}

	public void Dispose()
	{
		Engine.Reset();
		File.Delete( m_PrefsPath );
	}
}

/// <summary>
/// A test through the start program: its scene, its frames and its commands.
/// </summary>
public abstract class SceneTest : TestBase
{
	protected SceneTest()
	{
		Player.Start( 1, m_PrefsPath );
	}

	protected GameManager Game { get { return GameObject.Find( "GameManager" ).GetComponent<GameManager>(); } }

	// Runs the commands, then answers what the last one said
	protected string Do( params string[] commands )
	{
		int start = 0;
		foreach( string command in commands )
		{
			start = m_Log.Length;
			Player.Execute( command );
		}
		return m_Log.ToString( start, m_Log.Length - start );
	}

	// Quits the program and starts it again on the same prefs file
	protected void Restart()
	{
		Engine.Shutdown();
		Player.Start( 1, m_PrefsPath );
	}
}
