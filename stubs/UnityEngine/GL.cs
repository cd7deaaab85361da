// Stand-in for Unity's GL: IssuePluginEvent calls the native plugin's UnityRenderEvent on the calling thread.
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class GL
	{
		[DllImport("Plugin_20")]
		private static extern void UnityRenderEvent(int eventID);

		public static void IssuePluginEvent(int eventID)
		{
			UnityRenderEvent(eventID);
		}
	}
}
