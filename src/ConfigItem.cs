/*
 * Animates one UI Text item: it fades the text in from transparent, enlarges and tints it when
 * selected, and restores it when unselected. Each animation calls an optional callback when its
 * colour tween ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfigItem : MonoBehaviour {
	public int group;
	public delegate void callback( );
	protected AbstractGoTween tween;
	protected Text text;

	public bool bSelected;
	void Awake(){
		// Cached here, so FadeIn, Select and Unselect must not run before Awake.
		text = GetComponent<Text>();
		}
	public void Hide(){
		text.color = new Color(1f,1f,1f,0f);
	}


	public void FadeIn(callback c)
	{
		Hide ();
		Go.to (text, 2f, new GoTweenConfig ().colorProp ("color", new Color (1f, 1f, 1f, 1f)).onComplete(
			new System.Action<AbstractGoTween>(
			(AbstractGoTween abs)=>{
				if(c!=null)
				c();}
			)));
	}

	public void Select(callback c)
	{
		bSelected = true;
		// The scale and colour tweens both last 0.5 s; only the colour tween reports completion.
		Go.to (transform, 0.5f, new GoTweenConfig ().scale (1.35f).setEaseType(GoEaseType.BounceOut));
		Go.to (text, 0.5f, new GoTweenConfig ().colorProp ("color", new Color (125f/255f, 125f/255f, 0f, 1f)).onComplete(
			new System.Action<AbstractGoTween>(
			(AbstractGoTween abs)=>{
				if(c!=null)
				c();}
				)));
	}

	public void Unselect(callback c)
	{
		bSelected = false;
		Go.to (transform, 0.5f, new GoTweenConfig ().scale (1f).setEaseType(GoEaseType.BounceOut));
		Go.to (text, 0.5f, new GoTweenConfig ().colorProp ("color", new Color (1f, 1f, 1f, 1f)).onComplete(
			new System.Action<AbstractGoTween>(
			(AbstractGoTween abs)=>{
				if(c!=null)
				c();}
				)));
	}

}
