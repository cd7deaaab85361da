// Stand-in for jf.media.JFSurface, the decoder's SurfaceTexture on a GL texture: nothing is drawn.
namespace jf.media
{
	public class JFSurface
	{
		private int nativeID;

		public void Init(int textureName)
		{
			nativeID = textureName;
		}

		public int GetNativeID()
		{
			return nativeID;
		}

		public void updateTexImage()
		{
		}

		public void release()
		{
		}
	}
}
