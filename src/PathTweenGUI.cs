using UnityEngine;

public class PathTweenGUI : BaseDemoGUI
{
	// Fields
	public Transform cube;
	public Transform optionalLookTarget;
	
	void Start()
	{		
		// create our bezier path
		var path = new GoSpline( "demoRoute" );
					
		// tween along the path, optionally looking at lookTarget along the way
		_tween = Go.to( cube, 4, new GoTweenConfig()
			.positionPath( path , true, GoLookAtType.TargetTransform, optionalLookTarget )
			.setIterations( -1, GoLoopType.PingPong ) );
	}
}
