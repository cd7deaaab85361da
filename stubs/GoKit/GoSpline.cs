// Stand-in for GoKit: a working replacement of GoSpline, reading routes from GoKit/NAME.route beside the app, written for this project.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public class GoSpline
{
	List<Vector3> points = new List<Vector3>();
	List<float> distances = new List<float>();

	// Reads the route of that name: one point "x y z" a line.
	public GoSpline( string name )
	{
		var file = Path.Combine( AppContext.BaseDirectory, "GoKit", name + ".route" );
		if( !File.Exists( file ) )
			throw new FileNotFoundException( "GoSpline: no route " + name, file );
		foreach( var line in File.ReadAllLines( file ) )
		{
			var parts = line.Split( new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries );
			if( parts.Length < 3 || parts[0].StartsWith( "#" ) )
				continue;
			points.Add( new Vector3( parse( parts[0] ), parse( parts[1] ), parse( parts[2] ) ) );
		}
		if( points.Count == 0 )
			points.Add( Vector3.zero );
		float total = 0;
		for( int i = 0; i < points.Count; i++ )
		{
			if( i > 0 )
				total += Vector3.Distance( points[i - 1], points[i] );
			distances.Add( total );
		}
	}

	static float parse( string s )
	{
		return float.Parse( s, CultureInfo.InvariantCulture );
	}

	// The point at fraction t (0 to 1) of the route's length, straight between its points.
	public Vector3 getPoint( float t )
	{
		float length = distances[distances.Count - 1];
		if( points.Count == 1 || length <= 0 )
			return points[0];
		float d = Mathf.Clamp01( t ) * length;
		int i = 1;
		while( i < points.Count - 1 && distances[i] < d )
			i++;
		float span = distances[i] - distances[i - 1];
		float f = span > 0 ? ( d - distances[i - 1] ) / span : 1;
		return points[i - 1] + ( points[i] - points[i - 1] ) * f;
	}
}
