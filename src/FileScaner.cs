/*
 * Finds video files on device storage on a background thread and hands them to the main thread.
 * The thread walks each storage root recursively and queues each file whose lowercased extension
 * is in Patten and whose full path contains none of ExceptKeywords, pausing 300 ms after each
 * queued file. Update drains the queue under a lock and calls fnOnAddItem for each file, then
 * calls fnOnComplete once the walk is done. Stopping works by changing stat; the thread checks it
 * and throws to unwind the recursion.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

public class FileScaner : MonoBehaviour {
	public string[] Patten = {"mkv","ts","avi","mp4","3gp","flv","mpg","mpeg","mov","rm","rmvb","wmv","asf","f4v"};
	public string[] ExceptKeywords={"MicroMsg","temp","DCIM"};
	
	public delegate void OnAddItem(object o);
	public OnAddItem fnOnAddItem;
	public delegate void OnComplete(  );
	public OnComplete fnOnComplete;

	/// <summary>
	/// Points to the most recently awakened instance.
	/// </summary>
	public static FileScaner that;
	protected Queue<FileInfo> DataQueue = new Queue<FileInfo>();

	protected Thread t;
	private states stat;
	private enum states{
		eIdle,
		eScaning,
		eStoped,
		efinished
	}

	void Awake ()
	{
		that = this;
	}

	public void Scan(OnAddItem onAddItem,OnComplete onComplete)
	{
		// t is reset to null only in Update, after a finish or a stop, so a new Scan is possible
		// only after that frame.
		if (t != null)
						throw new System.Exception ("Already Scaning");
		stat = states.eScaning;


		fnOnAddItem = onAddItem;
		fnOnComplete = onComplete;
		
		string [] dirlst = AndroidUtility.GetStoragePath ();
		t = new Thread( new ThreadStart( ()=>{
			foreach(string dir in dirlst){
				try
				{
					GetFileList( new DirectoryInfo( dir ) );
					     
				}
				catch(System.Exception e){
					Debug.LogException(e);
					// A failure while still scanning skips only that root and moves on; a stop, or
					// a newer thread replacing this one, ends the thread.
					if (stat != states.eScaning || t != Thread.CurrentThread)
						return;
				}
		   }
		stat = states.efinished;
		}));

		t.Start ();
	}

	public void Stop()
	{
		stat = states.eStoped;
	}

	void Update ()
	{
			switch (stat) {
				case states.eStoped: stat = states.eIdle;
								t = null;
								break;
						
			    case states.eScaning:
				lock(DataQueue){
					while( DataQueue.Count>0 )
					{
						FileInfo fi=DataQueue.Dequeue();
						fnOnAddItem(fi);	    
					}
				}
									break;
					case states.efinished:
									lock (DataQueue) {
											while (DataQueue.Count > 0) {
												FileInfo fi=DataQueue.Dequeue ();
												fnOnAddItem (fi);
					
																}
											}

									if (fnOnComplete != null)
											fnOnComplete ();
									stat = states.eIdle;
									t = null;
									break;
					// While idle, any files still queued from a stopped scan are discarded.
					default:
									if( DataQueue.Count>0)
										DataQueue.Clear();
									break;
						}
			
	}

	void OnDisable ()
	{
		stat = states.eStoped;
	}

	void OnDestroy ()
	{
		stat = states.eStoped;
	}
	void GetFileList (DirectoryInfo diroot)
	{
		if( stat!=states.eScaning || t != Thread.CurrentThread)
		{
			throw new System.Exception("Scan Thread Stopped");
		}
		foreach(FileInfo fileName in diroot.GetFiles())
		{
			foreach(string s in Patten)
			{
				
				// For "Clip.MP4", Extension is ".MP4", which lowercases to ".mp4" and equals "." +
				// "mp4".
				string ext=fileName.Extension.ToLower();
				if(ext=="."+s)
				{
							
						
						// A case-sensitive substring test on the whole path; a blocked file breaks
						// out of the pattern loop and is not queued.
						bool _Contain = ExceptKeywords.Any(delegate(string keyword) { return fileName.FullName.Contains (keyword); });
						if(_Contain)
						{
							Debug.Log("Blocked!"+fileName.FullName);
							break;
						}

					lock(DataQueue)
					{
						DataQueue.Enqueue(fileName);
					
					}
					Thread.Sleep(300);
					break;
				}
			}
			if( stat!=states.eScaning || t != Thread.CurrentThread)
			{
				throw new System.Exception("Scan Thread Stopped");
			}
		}
		foreach (DirectoryInfo dir in diroot.GetDirectories ())
		{
			 GetFileList (dir);
		}
	}
	
}
