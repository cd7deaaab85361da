// Stand-in for GoKit: a working replacement of its Go entry point, written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	static GoDriver driver;
	static List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	// Starts a tween at once and returns it.
	public static GoTween to( object target, float duration, GoTweenConfig config )
	{
		var tween = new GoTween( target, duration, config );
		addTween( tween );
		return tween;
	}

	public static void addTween( AbstractGoTween tween )
	{
		if( !driver )
		{
			var go = new GameObject( "GoKit" );
			UnityEngine.Object.DontDestroyOnLoad( go );
			driver = go.AddComponent<GoDriver>();
		}
		if( !tweens.Contains( tween ) )
			tweens.Add( tween );
	}

	// Advances every running tween; those added during the step run from the next one.
	internal static void update( float dt )
	{
		foreach( var tween in tweens.ToArray() )
		{
			bool done = tween.destroyed;
			if( !done )
			{
				try { done = tween.update( dt ); }
				catch( Exception e ) { Debug.LogException( e ); done = true; }
			}
			if( done || tween.destroyed )
				tweens.Remove( tween );
		}
	}

	// A target that is a destroyed engine object, or a component whose object is destroyed.
	internal static bool isDead( object target )
	{
		if( target is UnityEngine.Object o && !o )
			return true;
		if( target is Component c && !c.gameObject )
			return true;
		return false;
	}
}

// The object Go makes for itself to be called every frame.
public class GoDriver : MonoBehaviour
{
	void Update()
	{
		Go.update( Time.deltaTime );
	}
}
