//
// Stand-in for the 2D Toolkit add-on (tk2d): sprites, text meshes and the clipped sprite. There is
// no art: each sprite name gets a stable id the first time it is asked for, and the name behind
// each id is kept so that the start program can show which sprite an object shows.
//

using System.Collections.Generic;
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
	private static readonly List<string> s_SpriteNames = new List<string>() { "none" };

	public Color color = Color.white;
	public int spriteId;

	public int GetSpriteIdByName( string name )
	{
		int id = s_SpriteNames.IndexOf( name );
		if( id < 0 )
		{
			s_SpriteNames.Add( name );
			id = s_SpriteNames.Count - 1;
		}
		return id;
	}

	public static string GetSpriteName( int spriteId )
	{
		return s_SpriteNames[spriteId];
	}
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;

	// What shows: text and colour as they were at the last Commit.
	public string CommittedText = string.Empty;
	public Color CommittedColor = Color.white;

	public void Commit()
	{
		CommittedText = text;
		CommittedColor = color;
	}

	// There is no layout: word wrap changes nothing that shows here.
	public void EnableWordWrap( bool enable ) { }
	public void SetWordWrapWidth( int width ) { }
}

public class tk2dClippedSpriteSample : MonoBehaviour
{
	public Vector2 clipTopRight = new Vector2( 1.0f, 1.0f );
}
