// Stand-in for GoKit: its enums and the demos' BaseDemoGUI, written for this project.
using UnityEngine;

public enum GoEaseType { Linear, CubicIn, BackEaseOut, BounceOut }

public enum GoLoopType { RestartFromBeginning, PingPong }

public enum GoLookAtType { None, TargetTransform }

public class BaseDemoGUI : MonoBehaviour
{
	protected AbstractGoTween _tween;
}

public static class GoEase
{
	public static float apply( GoEaseType type, float t )
	{
		switch( type )
		{
			case GoEaseType.CubicIn:
				return t * t * t;
			case GoEaseType.BackEaseOut:
				const float s = 1.70158f;
				t -= 1;
				return t * t * ( ( s + 1 ) * t + s ) + 1;
			case GoEaseType.BounceOut:
				if( t < 1 / 2.75f )
					return 7.5625f * t * t;
				if( t < 2 / 2.75f )
				{
					t -= 1.5f / 2.75f;
					return 7.5625f * t * t + 0.75f;
				}
				if( t < 2.5f / 2.75f )
				{
					t -= 2.25f / 2.75f;
					return 7.5625f * t * t + 0.9375f;
				}
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			default:
				return t;
		}
	}
}
