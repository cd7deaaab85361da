// Stand-in for GoKit: a working replacement of its tweens, chains and flows, written for this project.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class AbstractGoTween
{
	internal bool destroyed;
	protected int iterations = 1;
	protected int passes;
	protected Action<AbstractGoTween> onCompleteHandler;

	// Stops the tween; its complete handler is not called.
	public void destroy()
	{
		destroyed = true;
	}

	public void setOnCompleteHandler( Action<AbstractGoTween> handler )
	{
		onCompleteHandler = handler;
	}

	// Advances by dt seconds; true once the tween has ended.
	internal abstract bool update( float dt );

	// Puts the tween back before its start, to be played again.
	internal abstract void reset();

	// One pass of a chain or flow has ended: it plays again while iterations remain, else completes.
	protected bool endPass()
	{
		passes++;
		if( iterations < 0 || passes < iterations )
		{
			reset();
			return false;
		}
		return complete();
	}

	protected bool complete()
	{
		if( onCompleteHandler != null )
			onCompleteHandler( this );
		return true;
	}
}

public class GoTween : AbstractGoTween
{
	object target;
	float duration;
	GoTweenConfig config;
	Action<AbstractGoTween> onBeginHandler;
	float elapsed;
	bool began;
	List<Action<float>> setters = new List<Action<float>>();

	// Made without starting: Go.to or a chain/flow plays it.
	public GoTween( object target, float duration, GoTweenConfig config )
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		iterations = config.iterations;
		onBeginHandler = config.onBeginHandler;
		onCompleteHandler = config.onCompleteHandler;
	}

	internal override void reset()
	{
		elapsed = 0;
		began = false;
		setters.Clear();
	}

	internal override bool update( float dt )
	{
		if( destroyed || Go.isDead( target ) )
			return true;
		elapsed += dt;
		if( !began )
		{
			if( elapsed < config.delay )
				return false;
			began = true;
			foreach( var property in config.properties )
			{
				var setter = property( target );
				if( setter != null )
					setters.Add( setter );
			}
			if( onBeginHandler != null )
				onBeginHandler( this );
			if( destroyed || Go.isDead( target ) )
				return true;
		}

		float time = elapsed - config.delay;
		int count = iterations == 0 ? 1 : iterations;
		int pass = duration > 0 ? (int)( time / duration ) : count;
		bool done = count > 0 && pass >= count;
		float p;
		if( done )
		{
			pass = count - 1;
			p = 1;
		}
		else
			p = ( time - pass * duration ) / duration;
		if( config.loopType == GoLoopType.PingPong && pass % 2 == 1 )
			p = 1 - p;
		float eased = GoEase.apply( config.easeType, p );
		foreach( var setter in setters )
			setter( eased );
		return done && complete();
	}
}

public class GoTweenCollectionConfig
{
	internal int iterations = 1;

	public GoTweenCollectionConfig setIterations( int count )
	{
		iterations = count;
		return this;
	}
}

// Plays its tweens one after another; started when made.
public class GoTweenChain : AbstractGoTween
{
	List<AbstractGoTween> items = new List<AbstractGoTween>();
	int index;

	public GoTweenChain( GoTweenCollectionConfig config )
	{
		iterations = config.iterations;
		Go.addTween( this );
	}

	public GoTweenChain append( AbstractGoTween tween )
	{
		items.Add( tween );
		return this;
	}

	internal override void reset()
	{
		index = 0;
		foreach( var item in items )
			item.reset();
	}

	internal override bool update( float dt )
	{
		if( destroyed )
			return true;
		if( index < items.Count && items[index].update( dt ) )
			index++;
		if( index < items.Count )
			return false;
		return endPass();
	}
}

// Starts each of its tweens at its own time; started when made.
public class GoTweenFlow : AbstractGoTween
{
	List<AbstractGoTween> items = new List<AbstractGoTween>();
	List<float> times = new List<float>();
	List<bool> ended = new List<bool>();
	float elapsed;

	public GoTweenFlow( GoTweenCollectionConfig config )
	{
		iterations = config.iterations;
		Go.addTween( this );
	}

	public GoTweenFlow insert( float startTime, AbstractGoTween tween )
	{
		items.Add( tween );
		times.Add( startTime );
		ended.Add( false );
		return this;
	}

	internal override void reset()
	{
		elapsed = 0;
		for( int i = 0; i < items.Count; i++ )
		{
			ended[i] = false;
			items[i].reset();
		}
	}

	internal override bool update( float dt )
	{
		if( destroyed )
			return true;
		float before = elapsed;
		elapsed += dt;
		bool all = true;
		// In order of insertion, so a tween that ends this step leaves its values before the next one reads them.
		for( int i = 0; i < items.Count; i++ )
		{
			if( ended[i] )
				continue;
			if( elapsed < times[i] )
			{
				all = false;
				continue;
			}
			float step = before < times[i] ? elapsed - times[i] : dt;
			if( items[i].update( step ) )
				ended[i] = true;
			else
				all = false;
		}
		if( !all )
			return false;
		return endPass();
	}
}
