//
// Stand-in for the GamepadInput add-on: the state of the pads. Pad One is the console's pad, set by
// the start program from typed commands; Any reads it too, and the other pads are idle.
//

using UnityEngine;

namespace GamepadInput
{
	public class GamepadState
	{
		public bool A, B, Y, Up, Down, Left, Right;
	}

	public static class GamePad
	{
		public enum Index { Any, One, Two, Three, Four }
		public enum Axis { LeftStick, RightStick }

		private static GamepadState s_State = new GamepadState();
		private static Vector2 s_LeftStick, s_RightStick;

		public static GamepadState GetState( Index controlIndex, bool raw )
		{
			if( controlIndex != Index.Any && controlIndex != Index.One )
			{
				return new GamepadState();
			}
			return s_State;
		}

		public static Vector2 GetAxis( Axis axis, Index controlIndex )
		{
			if( controlIndex != Index.Any && controlIndex != Index.One )
			{
				return new Vector2( 0.0f, 0.0f );
			}
			return axis == Axis.LeftStick ? s_LeftStick : s_RightStick;
		}

		// The start program's side: the pad's buttons and sticks as they are now.
		public static void Set( GamepadState state, Vector2 leftStick, Vector2 rightStick )
		{
			s_State = state;
			s_LeftStick = leftStick;
			s_RightStick = rightStick;
		}

		public static void Clear()
		{
			Set( new GamepadState(), new Vector2( 0.0f, 0.0f ), new Vector2( 0.0f, 0.0f ) );
		}
	}
}
