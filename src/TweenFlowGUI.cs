/*
 * Builds a flow in which each cube's tweens start at fixed times. The whole flow runs twice and
 * then logs.
 */
using UnityEngine;

public class TweenFlowGUI : BaseDemoGUI
{
	public Transform[] cubes;
	
	void Start()
	{
		var config = new GoTweenConfig()
			.setEaseType( GoEaseType.BackEaseOut )
			.materialColor( Color.magenta )
			.eulerAngles( new Vector3( 0, 360, 0 ) )
			.position( new Vector3( 2, 8, 0 ), true )
			.setIterations( 2, GoLoopType.PingPong );
			
		var flow = new GoTweenFlow( new GoTweenCollectionConfig()
        .setIterations( 2 ) );
        flow.setOnCompleteHandler( ( c ) => { Debug.Log( "flow complete" ); });
					
		// add our tweens to the flow
		float delay = 0;
		foreach( var t in cubes )
		{
			var tween = new GoTween( t, 0.5f, config );
			flow.insert( delay, tween );
            
			// Puts the second tween 1 s after the first.
			delay += 1f;
			
			var tween2 = new GoTween( t, 0.5f, config );
			flow.insert( delay, tween2 );
			
			// Starts the next cube 0.25 s after this cube's second tween.
			delay += 0.25f;
		}
		
		_tween = flow;
	}
}
