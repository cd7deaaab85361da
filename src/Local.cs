/*
 * Shows local media files as a paged 3x3 grid. Awake creates nine hidden slots at fixed offsets.
 * OnEnter grows the back panel, then starts a file scan: each FileInfo found is appended to
 * infoList and passed to Add, which fills a slot only when that file falls on the page being
 * shown. Update acts on a click at the crosshair target: "more" moves to the next page and runs
 * Fill, exit returns to the menu, and a tagged item stores its url in MasterDB and opens play
 * info. OnQuit stops the scan, resets the list and slots, and shrinks the panel.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class Local : VFCinemaUIBase 
{
	public GameObject item_prefab;
	public GameObject go_more;
	public GameObject back_go;
	public GameObject Exit_Go;
	
	protected Coroutine cor;
	
	/// <summary>
	/// Zero-based page index; page p shows infoList entries p*9 through p*9+8.
	/// </summary>
	public int currentpage = 0;
	
	/// <summary>
	/// Nine reusable slots, one per grid cell; index i sits at positions[i].
	/// </summary>
	[HideInInspector]
	public LocalItem[] menu_items = new LocalItem[9];
	
	
	/// <summary>
	/// Local offsets for the grid, row by row from the top-left cell.
	/// </summary>
	[HideInInspector]
	public Vector3[] positions = new Vector3[9];
	
	/// <summary>
	/// Every file reported by the scan, in arrival order; Add and Fill index pages into it.
	/// </summary>
	public List<FileInfo> infoList = new List<FileInfo>();
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		positions[0] = new Vector3(-0.18f,  0.15f);
		positions[1] = new Vector3(0,  0.15f);
		positions[2] = new Vector3(0.18f,  0.15f);
		positions[3] = new Vector3(-0.18f,  0.00f);
		positions[4] = new Vector3(0,  0);
		positions[5] = new Vector3(0.18f,  0.00f);
		positions[6] = new Vector3(-0.18f,  -0.15f);
		positions[7] = new Vector3(0,  -0.15f);
		positions[8] = new Vector3(0.18f,  -0.15f);
		
		// Slots start hidden with an empty name and appear only when Add or Fill assigns a file
		// and calls OnEnter.
		for(int i=0; i<9; i++)
		{
			GameObject go = Instantiate(item_prefab) as GameObject;
			go.transform.parent = this.transform;
			go.transform.localPosition = positions[i];
			
			LocalItem localItem = go.GetComponent<LocalItem>();
			localItem.displayname = string.Empty;
			localItem.Hide();
			
			menu_items[i] = localItem;
		}
		
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		
	}
	
	
	/// <summary>
	/// progressively add file item
	/// </summary>
	void Add()
	{
		int end = infoList.Count;
		// curr is the 1-based slot of the newest file on the current page; e.g. on page 1 with 12
		// files, curr = 12 - 9 = 3, so slot index 2 receives it. Files for other pages stay in
		// infoList but are not shown.
		int curr = end - (currentpage * 9);
		if(curr > 0 && curr <= 9)
		{
			// The more button stays hidden while items keep arriving; each slot's fade-in
			// completion restarts the one-second DelayShowMore timer, so the button returns only
			// after a second passes with no new fade finishing.
			go_more.SetActive(false);
			
			string displayname = infoList[end-1].Name;
			// Strips the extension text, e.g. "clip.mp4" with Extension ".mp4" becomes "clip";
			// Replace removes every occurrence of that text.
			displayname = displayname.Replace(infoList[end-1].Extension, string.Empty);
			menu_items[curr-1].displayname = displayname;
			menu_items[curr-1].url = infoList[end-1].FullName;
			
			menu_items[curr-1].OnEnter(delegate() 
			{
				if(cor != null) 
					{
						StopCoroutine(cor);
						cor = null;
					}
				cor = StartCoroutine(DelayShowMore());
			});
		}
	}
	
	/// <summary>
	/// Delayeds the show more.
	/// 
	/// </summary>
	/// <returns>The show more.</returns>
	IEnumerator DelayShowMore()
	{
		
		// Stopping cor before this second elapses keeps the button hidden.
		yield return new WaitForSeconds(1.0f);
			go_more.SetActive(true);
	}
	
	
	/// <summary>
	/// Fill this instance.
	/// </summary>
	IEnumerator Fill() 
	{
		// Hides each slot and restores its default texture through Clear, one slot per frame.
		foreach(LocalItem item in menu_items)
		{
			item.Hide();
			item.Clear();
			yield return 0;
		}
		
		// The range is inclusive: page 1 with 12 files gives start 9 and end min(17, 11) = 11, so
		// three slots are filled. With no files end is -1 and the loop does nothing.
		int start = currentpage*9;
		int end =  start + 8;
		if(end >= infoList.Count) 
			end = infoList.Count - 1;
		
		for(int i=start; i <= end; i++)
		{
			int curr = i-start;
			
			string displayname = infoList[i].Name;
			displayname = displayname.Replace(infoList[i].Extension, string.Empty);
			
			menu_items[curr].url = infoList[i].FullName;
			menu_items[curr].displayname = displayname;
			
			// Only the page's last slot shows the more button when its fade-in completes; earlier
			// slots pass an empty callback.
			if(i != end)
			{
				menu_items[curr].OnEnter(delegate() {
				});
			}
			else
			{
				menu_items[curr].OnEnter(delegate() 
				{
					go_more.SetActive(true);
				});
			}
			
			// Slots fade in 0.3 seconds apart.
			yield return new WaitForSeconds(0.3f);
		}
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		
		if(VFCrossHair.rayHitObject == null)
		{
			return;
		}
		else
		{
		
			if(VFCrossHair.rayHitObject == go_more)
			{
				if (Input.GetMouseButtonDown(0)  || Input.GetKeyDown(KeyCode.Joystick1Button0))
	      		{
					currentpage++;
					
					// Wraps to the first page once the page start reaches the list end, e.g. with
					// 18 files page 2 starts at 18, so it resets to 0.
					if(currentpage*9 >= infoList.Count)
					{
						currentpage = 0;
						
					}
					
					// Fill repaints the grid over the following frames; the more button is hidden
					// at once and comes back when the new page's last slot finishes its fade-in.
					StartCoroutine(Fill());
					
					Resources.UnloadUnusedAssets();
					
					Debug.Log("Currentpage:"+currentpage+" - "+infoList.Count);
					
					go_more.SetActive(false);
				}
			}
		
			if(VFCrossHair.rayHitObject == Exit_Go)
			{
				if (Input.GetMouseButtonDown(0)  || Input.GetKeyDown(KeyCode.Joystick1Button0))
	      		{
					Tordevik.instance.ToMenu();
				}
			}
		
			// An object tagged LocalItem is read as a LocalItem component, and its url reaches the
			// play info screen through MasterDB's "url" entry.
			if(VFCrossHair.rayHitObject.tag == "LocalItem")
			{
				if (Input.GetMouseButtonDown(0)  || Input.GetKeyDown(KeyCode.Joystick1Button0))
	      		{
					MasterDB.get.data["url"] = VFCrossHair.rayHitObject.GetComponent<LocalItem>().url;
					Tordevik.instance.ToPlayInfo();
				}
			}
		}
	}
	
	/// <summary>
	/// Raises the enter event.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public override void OnEnter (VFCinemaUIBase.UICallbackFn callback)
	{
		gameObject.SetActive(true);
		
		// The panel starts collapsed to almost zero height and grows to full height over 0.8 s;
		// scanning and the callback begin only after that tween completes.
		back_go.transform.localScale = new Vector3(0.09f,0.0001f,1);
		
		Go.to( back_go.transform, 0.8f, new GoTweenConfig().scale( new Vector3(0.09f,0.61f,1), false).setEaseType(GoEaseType.CubicIn).onComplete( delegate(AbstractGoTween abs) {
			
			FileScaner.that.Scan( delegate( System.Object o ){
				
					FileInfo fileinfo = o as FileInfo;
					// Scan results that are not FileInfo are ignored.
					if(fileinfo != null) 
					{
						infoList.Add( fileinfo );
						Add();
					}					 
				}, delegate() { Debug.Log( "Scan Finished!" ); }
			);
			
			if(callback != null)
				callback();
		}));
		
	}
	
	/// <summary>
	/// Raises the quit event.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public override void OnQuit (VFCinemaUIBase.UICallbackFn callback)
	{
		// Stops the scan and all of this object's coroutines, including any pending Fill or
		// DelayShowMore, before the list and slots are reset.
		FileScaner.that.Stop();
		StopAllCoroutines();
		
		infoList.Clear();

		foreach(LocalItem item in menu_items)
		{
			item.Hide();
			item.Clear();
			currentpage = 0;
		}
		
		// Mirrors OnEnter: the panel collapses from full height, then the object is deactivated
		// and the callback runs.
		back_go.transform.localScale = new Vector3(0.09f,0.61f,1);
		
		Go.to( back_go.transform, 0.8f, new GoTweenConfig().scale( new Vector3(0.09f,0.0001f,1), false).setEaseType(GoEaseType.CubicIn).onComplete( delegate(AbstractGoTween abs) {
			
			gameObject.SetActive(false);

			if(callback != null)
				callback();
			
		}));
	}
	
}
