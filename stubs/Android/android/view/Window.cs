// Stand-in for android.view.Window: keeps the window flags (FLAG_FULLSCREEN, FLAG_KEEP_SCREEN_ON, ...).
namespace android.view
{
	public class Window
	{
		private int flags;

		public void addFlags(int flags)
		{
			this.flags |= flags;
		}

		public void clearFlags(int flags)
		{
			this.flags &= ~flags;
		}
	}
}
