// Stand-in for GoKit: a working replacement of GoTweenConfig, written for this project.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class GoTweenConfig
{
	// Each property, given the target, reads its start value and gives the setter for an eased time (0 start, 1 end).
	internal List<Func<object, Action<float>>> properties = new List<Func<object, Action<float>>>();
	internal GoEaseType easeType = GoEaseType.Linear;
	internal float delay;
	internal int iterations = 1;
	internal GoLoopType loopType = GoLoopType.RestartFromBeginning;
	internal Action<AbstractGoTween> onBeginHandler, onCompleteHandler;

	public GoTweenConfig colorProp( string name, Color endValue, bool isRelative = false )
	{
		return add( target => {
			var member = findMember( target, name );
			if( member == null )
				return null;
			var from = (Color)member.get();
			var to = isRelative ? new Color( from.r + endValue.r, from.g + endValue.g, from.b + endValue.b, from.a + endValue.a ) : endValue;
			return t => member.set( lerp( from, to, t ) );
		} );
	}

	public GoTweenConfig floatProp( string name, float endValue, bool isRelative = false )
	{
		return add( target => {
			var member = findMember( target, name );
			if( member == null )
				return null;
			var from = Convert.ToSingle( member.get() );
			var to = isRelative ? from + endValue : endValue;
			return t => member.set( from + ( to - from ) * t );
		} );
	}

	public GoTweenConfig scale( float endValue, bool isRelative = false )
	{
		return scale( new Vector3( endValue, endValue, endValue ), isRelative );
	}

	public GoTweenConfig scale( Vector3 endValue, bool isRelative = false )
	{
		return vector( tr => tr.localScale, ( tr, v ) => tr.localScale = v, endValue, isRelative );
	}

	public GoTweenConfig position( Vector3 endValue, bool isRelative = false )
	{
		return vector( tr => tr.localPosition, ( tr, v ) => tr.localPosition = v, endValue, isRelative );
	}

	public GoTweenConfig eulerAngles( Vector3 endValue, bool isRelative = false )
	{
		return vector( tr => tr.eulerAngles, ( tr, v ) => tr.eulerAngles = v, endValue, isRelative );
	}

	public GoTweenConfig materialColor( Color endValue )
	{
		return add( target => {
			var tr = transformOf( target );
			if( tr == null || tr.renderer == null )
				return null;
			var material = tr.renderer.material;
			var from = material.color;
			return t => material.color = lerp( from, endValue, t );
		} );
	}

	// Moves along the path (relative: its points are offsets from the start position), optionally looking at lookTarget.
	public GoTweenConfig positionPath( GoSpline path, bool isRelative, GoLookAtType lookAtType, Transform lookTarget )
	{
		return add( target => {
			var tr = transformOf( target );
			if( tr == null )
				return null;
			var offset = isRelative ? tr.localPosition : Vector3.zero;
			return t => {
				tr.localPosition = offset + path.getPoint( t );
				if( lookAtType == GoLookAtType.TargetTransform && lookTarget )
					tr.LookAt( lookTarget );
			};
		} );
	}

	public GoTweenConfig setEaseType( GoEaseType easeType )
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig setDelay( float seconds )
	{
		delay = seconds;
		return this;
	}

	public GoTweenConfig setIterations( int count, GoLoopType loopType = GoLoopType.RestartFromBeginning )
	{
		iterations = count;
		this.loopType = loopType;
		return this;
	}

	public GoTweenConfig onBegin( Action<AbstractGoTween> handler )
	{
		onBeginHandler = handler;
		return this;
	}

	public GoTweenConfig onComplete( Action<AbstractGoTween> handler )
	{
		onCompleteHandler = handler;
		return this;
	}

	GoTweenConfig add( Func<object, Action<float>> property )
	{
		properties.Add( property );
		return this;
	}

	GoTweenConfig vector( Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 endValue, bool isRelative )
	{
		return add( target => {
			var tr = transformOf( target );
			if( tr == null )
				return null;
			var from = get( tr );
			var to = isRelative ? from + endValue : endValue;
			return t => set( tr, from + ( to - from ) * t );
		} );
	}

	static Color lerp( Color a, Color b, float t )
	{
		return new Color( a.r + ( b.r - a.r ) * t, a.g + ( b.g - a.g ) * t, a.b + ( b.b - a.b ) * t, a.a + ( b.a - a.a ) * t );
	}

	static Transform transformOf( object target )
	{
		if( target is Component c )
			return c.transform;
		if( target is GameObject go )
			return go.transform;
		return null;
	}

	class Member
	{
		public Func<object> get;
		public Action<object> set;
	}

	// The property or field of that name on the target, searched from its own type up.
	static Member findMember( object target, string name )
	{
		const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
		for( var type = target.GetType(); type != null; type = type.BaseType )
		{
			var p = type.GetProperty( name, flags );
			if( p != null && p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 )
				return new Member { get = () => p.GetValue( target ), set = v => p.SetValue( target, v ) };
			var f = type.GetField( name, flags );
			if( f != null )
				return new Member { get = () => f.GetValue( target ), set = v => f.SetValue( target, v ) };
		}
		Debug.LogError( "GoKit: " + target.GetType().Name + " has no property " + name );
		return null;
	}
}
