using UnityEngine;

public class TweenChainGUI : BaseDemoGUI
{
	public Transform[] cubes;
	
	void Start()
	{
		// One config is shared by every cube: a relative 2, 8 move, a full Y spin and magenta,
		// each played twice as a ping-pong.
		var config = new GoTweenConfig()
			.setEaseType( GoEaseType.BackEaseOut )
			.materialColor( Color.magenta )
			.eulerAngles( new Vector3( 0, 360, 0 ) )
			.position( new Vector3( 2, 8, 0 ), true )
			.setIterations( 2, GoLoopType.PingPong );
			
		// The chain plays its tweens one after another and repeats twice before logging.
		var flow = new GoTweenChain( new GoTweenCollectionConfig()
        .setIterations( 2 ) );
        flow.setOnCompleteHandler( ( c ) => { Debug.Log( "chain complete" ); });
					
		// add our tweens to the flow
		foreach( var t in cubes )
		{
			// Each cube's tween lasts 0.5 s.
			var tween = new GoTween( t, 0.5f, config );
			flow.append( tween );
		}
		
		_tween = flow;
	}
}
