/*
 * Holds one ball skin's inspector-set assets: an icon, sets of three materials, ball, jump box,
 * combo and glow or splash effect assets, player ball variants and background colors. SkinManager
 * keeps an array of these at index skin id minus one and instantiates the chosen one as
 * curSkinInfo.
 */
using UnityEngine;

public class SkinInfo : MonoBehaviour {
	public Sprite icon;
	public Material mat1;
	public Material mat2;
	public Material mat3;
	public GameObject ball1;
	public GameObject ball2;
	public GameObject ball3;
	public GameObject jumpbox1;
	public GameObject jumpbox2;
	public GameObject jumpbox3;
	public GameObject combo1;
	public GameObject combo2;
	public GameObject combo3;
	public GameObject comboLR;
	public GameObject ballLR;
	public bool useRollSphere = true;
	public GameObject playerBall;
	public GameObject playerBall_Green;
	public GameObject playerBall_Yellow;
	public Material fxGlowMaterial1;
	public Material fxGlowMaterial2;
	public Material fxGlowMaterial3;
	public Material fxGlowParticleMaterial1;
	public Material fxGlowParticleMaterial2;
	public Material fxGlowParticleMaterial3;
	public Material fxSplashMat1;
	public Material fxSplashMat2;
	public Material fxSplashMat3;
	public Color bgColor1;
	public Color bgColor2;
	public Color bgColor3;
	public SkinType skinType;
}
