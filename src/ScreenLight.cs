/*
 * Makes a projector's light follow the film. Once the player's material exists, a MipmapHelper on
 * layer 24 draws it into a 64x64 RenderTexture, a Blur on the helper camera softens it, and the
 * result becomes the projector's _ShadowTex. Enabling or disabling the component switches the
 * projector.
 */
using UnityEngine;
using System.Collections;
/**
 * 投影仪的屏幕效果
 * ***/
public class ScreenLight : MonoBehaviour
{
	public JFMoviePlayer player;
	protected RenderTexture mipTexture;
	protected MipmapHelper mh;
	public Projector pj;
	// Use this for initialization
	void Start () {
		StartCoroutine (Wait ());
	}

	IEnumerator Wait()
	{
		while (player.VedioMaterial == null)
			yield return 0;
		mipTexture = new RenderTexture (64, 64, 1);
		mh = new MipmapHelper ();
		// Layer 24 keeps this quad apart from the player's own helper on layer 23.
		mh.mip_only_layer = 24;
		mh.Record (player.VedioMaterial, mipTexture);
		Blur blur = mh.mipcam.gameObject.AddComponent<Blur> ();
		blur.blurShader =Shader.Find("Hidden/FastBlur");
		blur.downsample = 2;
		blur.blurSize = 4.16f;
		blur.blurIterations = 2;
		blur.blurType = Blur.BlurType.StandardGauss;
		pj.material.SetTexture ("_ShadowTex", mipTexture);
	}

	void OnEnable()
	{
		pj.enabled = true;
	}

	void OnDisable()
	{
		pj.enabled = false;
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy()
	{
		// mh is null when Wait never finished, so there is nothing to release.
		if (mh == null)
			return;
		mipTexture.Release ();
		mh.UnRecord ();
	}

}
