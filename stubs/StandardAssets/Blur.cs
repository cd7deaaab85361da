// Stand-in for the Blur image effect of Unity's Standard Assets: keeps its settings; nothing is drawn.
using UnityEngine;

public class Blur : MonoBehaviour
{
	public enum BlurType { StandardGauss = 0, SgxGauss = 1 }

	public int downsample = 1;
	public float blurSize = 3.0f;
	public int blurIterations = 2;
	public BlurType blurType = BlurType.StandardGauss;
	public Shader blurShader;
}
