/*
 * Runs a series of tutorial pages whose state lives in the shared static array
 * LoopHandler.howToTextsNeededList, where entry i belongs to page i+1 and to the renderers
 * suffixed howto(i+1). Start fits the scene layout to the aspect ratio held in
 * LoopHandler.deviceScreenAR. LoadInGameAssets gives textures only to pages whose entry is still 0
 * or 1, and UnloadInGameAssets clears them under the same tests. Init shows the first page whose
 * entry is 1 and stores its index in currentHowToID. Clear marks that page as 2, saves the mark to
 * PlayerPrefs and hides the page. It then either asks LoopHandler for another pause or turns the
 * tutorial off once no entry is 0 or 1.
 */
using System;
using UnityEngine;

/// <summary>
/// How to manager.
/// </summary>
[Serializable]
public class HowToManager : MonoBehaviour
{
	/// <summary>
	/// The current how to I.
	/// </summary>
	public int currentHowToID = -1;
	/// <summary>
	/// The how to transform list.
	/// </summary>
	public Transform[] howToTransformList;
	/// <summary>
	/// The background renderer how to1.
	/// </summary>
	public Renderer bgRenderer_howto1;
	/// <summary>
	/// The background renderer how to2.
	/// </summary>
	public Renderer bgRenderer_howto2;
	/// <summary>
	/// The background renderer how to3.
	/// </summary>
	public Renderer bgRenderer_howto3;
	/// <summary>
	/// The background renderer how to4.
	/// </summary>
	public Renderer bgRenderer_howto4;
	/// <summary>
	/// The background renderer how to5.
	/// </summary>
	public Renderer bgRenderer_howto5;
	/// <summary>
	/// The background renderer how to6.
	/// </summary>
	public Renderer bgRenderer_howto6;
	/// <summary>
	/// The background renderer how to7.
	/// </summary>
	public Renderer bgRenderer_howto7;
	/// <summary>
	/// The background renderer how to8.
	/// </summary>
	public Renderer bgRenderer_howto8;
	/// <summary>
	/// The background renderer how to9.
	/// </summary>
	public Renderer bgRenderer_howto9;
	/// <summary>
	/// The background renderer how to10.
	/// </summary>
	public Renderer bgRenderer_howto10;
	/// <summary>
	/// The background renderer how to11.
	/// </summary>
	public Renderer bgRenderer_howto11;
	/// <summary>
	/// The background renderer how to12.
	/// </summary>
	public Renderer bgRenderer_howto12;
	/// <summary>
	/// The background renderer how to13.
	/// </summary>
	public Renderer bgRenderer_howto13;
	/// <summary>
	/// The background renderer how to14.
	/// </summary>
	public Renderer bgRenderer_howto14;
	/// <summary>
	/// The background renderer how to15.
	/// </summary>
	public Renderer bgRenderer_howto15;
	/// <summary>
	/// The background renderer how to16.
	/// </summary>
	public Renderer bgRenderer_howto16;
	/// <summary>
	/// The background renderer how to17.
	/// </summary>
	public Renderer bgRenderer_howto17;
    /// <summary>
    /// The cannon renderer howto1.
    /// </summary>
    public Renderer cannonRenderer_howto1;
    /// <summary>
	/// The comet renderer howto1.
	/// </summary>
	public Renderer cometRenderer_howto1;
	/// <summary>
	/// The comet renderer howto2.
	/// </summary>
	public Renderer cometRenderer_howto2;
	/// <summary>
	/// The comet renderer face howto1.
	/// </summary>
	public Renderer cometRenderer_face_howto1;
	/// <summary>
	/// The comet renderer face howto2.
	/// </summary>
	public Renderer cometRenderer_face_howto2;
	/// <summary>
	/// The energy1 renderer howto2.
	/// </summary>
	public Renderer energy1Renderer_howto2;
	/// <summary>
	/// The energy2 renderer howto2.
	/// </summary>
	public Renderer energy2Renderer_howto2;
	/// <summary>
	/// The bottom line renderer howto2.
	/// </summary>
	public Renderer bottomLineRenderer_howto2;
	/// <summary>
	/// The energybar inside renderer howto2.
	/// </summary>
	public Renderer energybarInsideRenderer_howto2;
	/// <summary>
	/// The energybar outside renderer howto2.
	/// </summary>
	public Renderer energybarOutsideRenderer_howto2;
	/// <summary>
	/// The star renderer howto3.
	/// </summary>
	public Renderer starRenderer_howto3;
	/// <summary>
	/// The rainbow renderer howto4.
	/// </summary>
	public Renderer rainbowRenderer_howto4;
	/// <summary>
	/// The wall renderer howto5.
	/// </summary>
	public Renderer wallRenderer_howto5;
	/// <summary>
	/// The king renderer howto6.
	/// </summary>
	public Renderer kingRenderer_howto6;
	/// <summary>
	/// The generator renderer howto7.
	/// </summary>
	public Renderer generatorRenderer_howto7;
	/// <summary>
	/// The ghost renderer howto8.
	/// </summary>
	public Renderer ghostRenderer_howto8;
	/// <summary>
	/// The bomb renderer howto9.
	/// </summary>
	public Renderer bombRenderer_howto9;
	/// <summary>
	/// The laser renderer howto10.
	/// </summary>
	public Renderer laserRenderer_howto10;
	/// <summary>
	/// The bounce up renderer howto11.
	/// </summary>
	public Renderer bounceUpRenderer_howto11;
	/// <summary>
	/// The ice renderer howto12.
	/// </summary>
	public Renderer iceRenderer_howto12;
	/// <summary>
	/// The shoot up renderer howto13.
	/// </summary>
	public Renderer shootUpRenderer_howto13;
	/// <summary>
	/// The balloon renderer howto14.
	/// </summary>
	public Renderer balloonRenderer_howto14;
	/// <summary>
	/// The deflector renderer howto15.
	/// </summary>
	public Renderer deflectorRenderer_howto15;
	/// <summary>
	/// The multiplier renderer howto16.
	/// </summary>
	public Renderer multiplierRenderer_howto16;
	/// <summary>
	/// The super shoot renderer howto17.
	/// </summary>
	public Renderer superShootRenderer_howto17;
	/// <summary>
	/// Start this instance.
	/// </summary>
	public virtual void Start()
	{
		// On 3:2 screens nothing is changed, so every page keeps the scale and positions it has in
		// the scene. The other branches are exclusive, and an aspect value that matches none of
		// them also leaves everything as it is.
		if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_3_2)
		{
			return;
		}
		if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_4_3)
		{
			// On 4:3, all seventeen backgrounds get an x scale of 20, while their y and z keep
			// their scene values. Each block copies the Vector3, edits one component and writes it
			// back, because Transform.localScale returns a copy and editing the copy alone changes
			// nothing.
			float width = 20f;
			Vector3 localScale = bgRenderer_howto1.transform.localScale;
			localScale.x = width;
			bgRenderer_howto1.transform.localScale = localScale;
			float width2 = 20f;
			Vector3 localScale2 = bgRenderer_howto2.transform.localScale;
			localScale2.x = width2;
			bgRenderer_howto2.transform.localScale = localScale2;
			float width3 = 20f;
			Vector3 localScale3 = bgRenderer_howto3.transform.localScale;
			localScale3.x = width3;
			bgRenderer_howto3.transform.localScale = localScale3;
			float width4 = 20f;
			Vector3 localScale4 = bgRenderer_howto4.transform.localScale;
			localScale4.x = width4;
			bgRenderer_howto4.transform.localScale = localScale4;
			float width5 = 20f;
			Vector3 localScale5 = bgRenderer_howto5.transform.localScale;
			localScale5.x = width5;
			bgRenderer_howto5.transform.localScale = localScale5;
			float width6 = 20f;
			Vector3 localScale6 = bgRenderer_howto6.transform.localScale;
			localScale6.x = width6;
			bgRenderer_howto6.transform.localScale = localScale6;
			float width7 = 20f;
			Vector3 localScale7 = bgRenderer_howto7.transform.localScale;
			localScale7.x = width7;
			bgRenderer_howto7.transform.localScale = localScale7;
			float width8 = 20f;
			Vector3 localScale8 = bgRenderer_howto8.transform.localScale;
			localScale8.x = width8;
			bgRenderer_howto8.transform.localScale = localScale8;
			float width9 = 20f;
			Vector3 localScale9 = bgRenderer_howto9.transform.localScale;
			localScale9.x = width9;
			bgRenderer_howto9.transform.localScale = localScale9;
			float width10 = 20f;
			Vector3 localScale10 = bgRenderer_howto10.transform.localScale;
			localScale10.x = width10;
			bgRenderer_howto10.transform.localScale = localScale10;
			float width11 = 20f;
			Vector3 localScale11 = bgRenderer_howto11.transform.localScale;
			localScale11.x = width11;
			bgRenderer_howto11.transform.localScale = localScale11;
			float width12 = 20f;
			Vector3 localScale12 = bgRenderer_howto12.transform.localScale;
			localScale12.x = width12;
			bgRenderer_howto12.transform.localScale = localScale12;
			float width13 = 20f;
			Vector3 localScale13 = bgRenderer_howto13.transform.localScale;
			localScale13.x = width13;
			bgRenderer_howto13.transform.localScale = localScale13;
			float width14 = 20f;
			Vector3 localScale14 = bgRenderer_howto14.transform.localScale;
			localScale14.x = width14;
			bgRenderer_howto14.transform.localScale = localScale14;
			float width15 = 20f;
			Vector3 localScale15 = bgRenderer_howto15.transform.localScale;
			localScale15.x = width15;
			bgRenderer_howto15.transform.localScale = localScale15;
			float width16 = 20f;
			Vector3 localScale16 = bgRenderer_howto16.transform.localScale;
			localScale16.x = width16;
			bgRenderer_howto16.transform.localScale = localScale16;
			float width17 = 20f;
			Vector3 localScale17 = bgRenderer_howto17.transform.localScale;
			localScale17.x = width17;
			bgRenderer_howto17.transform.localScale = localScale17;
			// The cannon and the first comet are moved in world space, through position rather
			// than localPosition. They land at x = 1.5 and x = -1.5 wherever their parents sit,
			// and their y and z are kept.
			float cannon_positionX = 1.5f;
			Vector3 position = cannonRenderer_howto1.transform.position;
			position.x = cannon_positionX;
			cannonRenderer_howto1.transform.position = position;
			float comet_positionX = -1.5f;
			Vector3 position2 = cometRenderer_howto1.transform.position;
			position2.x = comet_positionX;
			cometRenderer_howto1.transform.position = position2;
			// The page 2 elements below change only their local y. Comet and both energies share
			// 0.92, both energy bar layers share -0.22 and the bottom line sits at -1.18. This
			// value goes to cometRenderer_howto2, while cometRenderer_face_howto2 is not moved by
			// Start.
			float comet_positionY_face = 0.92f;
			Vector3 localPosition = cometRenderer_howto2.transform.localPosition;
			localPosition.y = comet_positionY_face;
			cometRenderer_howto2.transform.localPosition = localPosition;
			float energy_positionY = 0.92f;
			Vector3 localPosition2 = energy1Renderer_howto2.transform.localPosition;
			localPosition2.y = energy_positionY;
			energy1Renderer_howto2.transform.localPosition = localPosition2;
			float energy_positionY2 = 0.92f;
			Vector3 localPosition3 = energy2Renderer_howto2.transform.localPosition;
			localPosition3.y = energy_positionY2;
			energy2Renderer_howto2.transform.localPosition = localPosition3;
			float energybar_positionY = -0.22f;
			Vector3 localPosition4 = energybarInsideRenderer_howto2.transform.localPosition;
			localPosition4.y = energybar_positionY;
			energybarInsideRenderer_howto2.transform.localPosition = localPosition4;
			float energybar_positionY2 = -0.22f;
			Vector3 localPosition5 = energybarOutsideRenderer_howto2.transform.localPosition;
			localPosition5.y = energybar_positionY2;
			energybarOutsideRenderer_howto2.transform.localPosition = localPosition5;
			float gameover_positionY = -1.18f;
			Vector3 localPosition6 = bottomLineRenderer_howto2.transform.localPosition;
			localPosition6.y = gameover_positionY;
			bottomLineRenderer_howto2.transform.localPosition = localPosition6;
		}
		else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3)
		{
			// Aspect ratios other than 3:2 and 4:3 touch only page 2. They replace the whole
			// background scale with (18, 17, 1), so y and z are overwritten too, unlike the x-only
			// change made on 4:3.
			bgRenderer_howto2.transform.localScale = new Vector3(18f, 17f, 1f);
			// For 5:3, comet and energies go to local y 1.15, the bar layers to -0.15 and the
			// bottom line to -1.25.
			float comet_positionY_face2 = 1.15f;
			Vector3 localPosition7 = cometRenderer_howto2.transform.localPosition;
			localPosition7.y = comet_positionY_face2;
			cometRenderer_howto2.transform.localPosition = localPosition7;
			float energy_positionY3 = 1.15f;
			Vector3 localPosition8 = energy1Renderer_howto2.transform.localPosition;
			localPosition8.y = energy_positionY3;
			energy1Renderer_howto2.transform.localPosition = localPosition8;
			float energy_positionY4 = 1.15f;
			Vector3 localPosition9 = energy2Renderer_howto2.transform.localPosition;
			localPosition9.y = energy_positionY4;
			energy2Renderer_howto2.transform.localPosition = localPosition9;
			float energybar_positionY3 = -0.15f;
			Vector3 localPosition10 = energybarInsideRenderer_howto2.transform.localPosition;
			localPosition10.y = energybar_positionY3;
			energybarInsideRenderer_howto2.transform.localPosition = localPosition10;
			float energybar_positionY4 = -0.15f;
			Vector3 localPosition11 = energybarOutsideRenderer_howto2.transform.localPosition;
			localPosition11.y = energybar_positionY4;
			energybarOutsideRenderer_howto2.transform.localPosition = localPosition11;
			float gameover_positionY2 = -1.25f;
			Vector3 localPosition12 = bottomLineRenderer_howto2.transform.localPosition;
			localPosition12.y = gameover_positionY2;
			bottomLineRenderer_howto2.transform.localPosition = localPosition12;
		}
		else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_5_3_B)
		{
			// The 5:3 B branch sets exactly the same scale and offsets as the 5:3 branch.
			bgRenderer_howto2.transform.localScale = new Vector3(18f, 17f, 1f);
			float comet_positionY_face3 = 1.15f;
			Vector3 localPosition13 = cometRenderer_howto2.transform.localPosition;
			localPosition13.y = comet_positionY_face3;
			cometRenderer_howto2.transform.localPosition = localPosition13;
			float energy_positionY5 = 1.15f;
			Vector3 localPosition14 = energy1Renderer_howto2.transform.localPosition;
			localPosition14.y = energy_positionY5;
			energy1Renderer_howto2.transform.localPosition = localPosition14;
			float energy_positionY6 = 1.15f;
			Vector3 localPosition15 = energy2Renderer_howto2.transform.localPosition;
			localPosition15.y = energy_positionY6;
			energy2Renderer_howto2.transform.localPosition = localPosition15;
			float energybar_positionY5 = -0.15f;
			Vector3 localPosition16 = energybarInsideRenderer_howto2.transform.localPosition;
			localPosition16.y = energybar_positionY5;
			energybarInsideRenderer_howto2.transform.localPosition = localPosition16;
			float energybar_positionY6 = -0.15f;
			Vector3 localPosition17 = energybarOutsideRenderer_howto2.transform.localPosition;
			localPosition17.y = energybar_positionY6;
			energybarOutsideRenderer_howto2.transform.localPosition = localPosition17;
			float gameover_positionY3 = -1.25f;
			Vector3 localPosition18 = bottomLineRenderer_howto2.transform.localPosition;
			localPosition18.y = gameover_positionY3;
			bottomLineRenderer_howto2.transform.localPosition = localPosition18;
		}
		else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_9)
		{
			// 16:9 matches 5:3 except for the bottom line, which sits at -1.275 instead of -1.25.
			bgRenderer_howto2.transform.localScale = new Vector3(18f, 17f, 1f);
			float comet_positionY_face4 = 1.15f;
			Vector3 localPosition19 = cometRenderer_howto2.transform.localPosition;
			localPosition19.y = comet_positionY_face4;
			cometRenderer_howto2.transform.localPosition = localPosition19;
			float energy_positionY7 = 1.15f;
			Vector3 localPosition20 = energy1Renderer_howto2.transform.localPosition;
			localPosition20.y = energy_positionY7;
			energy1Renderer_howto2.transform.localPosition = localPosition20;
			float energy_positionY8 = 1.15f;
			Vector3 localPosition21 = energy2Renderer_howto2.transform.localPosition;
			localPosition21.y = energy_positionY8;
			energy2Renderer_howto2.transform.localPosition = localPosition21;
			float energybar_positionY7 = -0.15f;
			Vector3 localPosition22 = energybarInsideRenderer_howto2.transform.localPosition;
			localPosition22.y = energybar_positionY7;
			energybarInsideRenderer_howto2.transform.localPosition = localPosition22;
			float energybar_positionY8 = -0.15f;
			Vector3 localPosition23 = energybarOutsideRenderer_howto2.transform.localPosition;
			localPosition23.y = energybar_positionY8;
			energybarOutsideRenderer_howto2.transform.localPosition = localPosition23;
			float gameover_positionY4 = -1.275f;
			Vector3 localPosition24 = bottomLineRenderer_howto2.transform.localPosition;
			localPosition24.y = gameover_positionY4;
			bottomLineRenderer_howto2.transform.localPosition = localPosition24;
		}
		else if (LoopHandler.deviceScreenAR == LoopHandler.SCREEN_AR_16_10)
		{
			// 16:10 uses values that fall between the 4:3 and 5:3 sets. Comet and energies go to 1
			// (between 0.92 and 1.15), the bar layers to -0.18 (between -0.22 and -0.15) and the
			// bottom line to -1.2 (between -1.18 and -1.25).
			bgRenderer_howto2.transform.localScale = new Vector3(18f, 17f, 1f);
			float comet_positionY_face5 = 1f;
			Vector3 localPosition25 = cometRenderer_howto2.transform.localPosition;
			localPosition25.y = comet_positionY_face5;
			cometRenderer_howto2.transform.localPosition = localPosition25;
			float energy_positionY9 = 1f;
			Vector3 localPosition26 = energy1Renderer_howto2.transform.localPosition;
			localPosition26.y = energy_positionY9;
			energy1Renderer_howto2.transform.localPosition = localPosition26;
			float energy_positionY10 = 1f;
			Vector3 localPosition27 = energy2Renderer_howto2.transform.localPosition;
			localPosition27.y = energy_positionY10;
			energy2Renderer_howto2.transform.localPosition = localPosition27;
			float energybar_positionY9 = -0.18f;
			Vector3 localPosition28 = energybarInsideRenderer_howto2.transform.localPosition;
			localPosition28.y = energybar_positionY9;
			energybarInsideRenderer_howto2.transform.localPosition = localPosition28;
			float energybar_positionY10 = -0.18f;
			Vector3 localPosition29 = energybarOutsideRenderer_howto2.transform.localPosition;
			localPosition29.y = energybar_positionY10;
			energybarOutsideRenderer_howto2.transform.localPosition = localPosition29;
			float gameover_positionY5 = -1.2f;
			Vector3 localPosition30 = bottomLineRenderer_howto2.transform.localPosition;
			localPosition30.y = gameover_positionY5;
			bottomLineRenderer_howto2.transform.localPosition = localPosition30;
		}
	}

	/// <summary>
	/// Loads the in game assets.
	/// </summary>
	public virtual void LoadInGameAssets()
	{
		// The background texture is loaded once and the same reference is handed to the other
		// sixteen backgrounds. Reading .material gives each renderer its own material instance, so
		// each background needs its own assignment. Backgrounds are set without any condition, so
		// they load even when every entry is already 2.
		bgRenderer_howto1.material.mainTexture = (Texture)Resources.Load("Textures/UI_InGame/howto_bg_256");
		bgRenderer_howto2.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto3.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto4.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto5.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto6.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto7.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto8.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto9.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto10.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto11.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto12.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto13.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto14.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto15.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto16.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		bgRenderer_howto17.material.mainTexture = bgRenderer_howto1.material.mainTexture;
		// An entry of 0 or 1 means the page is still due, and a page marked 2 skips its load. For
		// example, if entry 4 is 2, the wall texture for page 5 is never loaded.
		if (LoopHandler.howToTextsNeededList[0] <= 1)
		{
			cannonRenderer_howto1.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/cannon_blue_256");
		}
		// The first comet serves page 1 and also acts as the source that page 2 copies below. The
		// OR makes sure it still has a texture when only page 2 is pending.
		if (LoopHandler.howToTextsNeededList[0] <= 1 || LoopHandler.howToTextsNeededList[1] <= 1)
		{
			cometRenderer_howto1.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/blue_comet_256");
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			// This copy depends on the load just above, because it reads cometRenderer_howto1's
			// texture rather than loading its own. Moving it earlier would copy a null or stale
			// texture.
			cometRenderer_howto2.material.mainTexture = cometRenderer_howto1.material.mainTexture;
		}
		if (LoopHandler.howToTextsNeededList[0] <= 1)
		{
			cometRenderer_face_howto1.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/normal_face_128");
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			cometRenderer_face_howto2.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/gnam_face_128");
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			energy1Renderer_howto2.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/standard_blue_energy_256");
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			// The second energy copies the first one's texture, so it must stay after the load of
			// energy1Renderer_howto2.
			energy2Renderer_howto2.material.mainTexture = energy1Renderer_howto2.material.mainTexture;
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			bottomLineRenderer_howto2.material.mainTexture = (Texture)Resources.Load("Textures/UI_InGame/gameover_line_512");
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			energybarInsideRenderer_howto2.material.mainTexture = (Texture)Resources.Load("Textures/UI_InGame/energy_bar_ATLAS_512");
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			// The outer bar shares the atlas loaded for the inner bar, so it must stay after that
			// load.
			energybarOutsideRenderer_howto2.material.mainTexture = energybarInsideRenderer_howto2.material.mainTexture;
		}
		if (LoopHandler.howToTextsNeededList[2] <= 1)
		{
			starRenderer_howto3.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/star_256");
		}
		if (LoopHandler.howToTextsNeededList[3] <= 1)
		{
			rainbowRenderer_howto4.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/rainbow_energy_256");
		}
		if (LoopHandler.howToTextsNeededList[4] <= 1)
		{
			wallRenderer_howto5.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/wall_512");
		}
		if (LoopHandler.howToTextsNeededList[5] <= 1)
		{
			kingRenderer_howto6.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/king_yellow_energy_256");
		}
		if (LoopHandler.howToTextsNeededList[6] <= 1)
		{
			generatorRenderer_howto7.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/generator_512");
		}
		if (LoopHandler.howToTextsNeededList[7] <= 1)
		{
			ghostRenderer_howto8.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/ghost_energy_256");
		}
		if (LoopHandler.howToTextsNeededList[8] <= 1)
		{
			bombRenderer_howto9.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/bomb_256");
		}
		if (LoopHandler.howToTextsNeededList[9] <= 1)
		{
			laserRenderer_howto10.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/laser_256");
		}
		if (LoopHandler.howToTextsNeededList[10] <= 1)
		{
			bounceUpRenderer_howto11.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/bounce_up_256");
		}
		if (LoopHandler.howToTextsNeededList[11] <= 1)
		{
			iceRenderer_howto12.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/snow_256");
		}
		if (LoopHandler.howToTextsNeededList[12] <= 1)
		{
			shootUpRenderer_howto13.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/shoots_up_256");
		}
		if (LoopHandler.howToTextsNeededList[13] <= 1)
		{
			balloonRenderer_howto14.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/balloon_energy_red_512");
		}
		if (LoopHandler.howToTextsNeededList[14] <= 1)
		{
			deflectorRenderer_howto15.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/deflector_256");
		}
		if (LoopHandler.howToTextsNeededList[15] <= 1)
		{
			multiplierRenderer_howto16.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/multiplier_256");
		}
		if (LoopHandler.howToTextsNeededList[16] <= 1)
		{
			superShootRenderer_howto17.material.mainTexture = (Texture)Resources.Load("Textures/InGame_Elements/super_shoot_256");
		}
		// The atlas is sampled at half its height, so each bar layer shows one half of it. The
		// inner layer is offset by 0.5 to take the upper half. The outer layer keeps its
		// material's existing offset, which gives the lower half if that offset is zero. These
		// three lines run whatever the entries hold.
		energybarInsideRenderer_howto2.material.mainTextureScale = new Vector2(1f, 0.5f);
		energybarInsideRenderer_howto2.material.mainTextureOffset = new Vector2(0f, 0.5f);
		energybarOutsideRenderer_howto2.material.mainTextureScale = new Vector2(1f, 0.5f);
	}

	/// <summary>
	/// Unloads the in game assets.
	/// </summary>
	public virtual void UnloadInGameAssets()
	{
		// The conditions mirror those in LoadInGameAssets but are read again at call time. So if
		// Clear turned an entry from 1 into 2 after loading, that page's renderer keeps its
		// texture reference. Only the references on the materials are set to null here.
		bgRenderer_howto1.material.mainTexture = null;
		bgRenderer_howto2.material.mainTexture = null;
		bgRenderer_howto3.material.mainTexture = null;
		bgRenderer_howto4.material.mainTexture = null;
		bgRenderer_howto5.material.mainTexture = null;
		bgRenderer_howto6.material.mainTexture = null;
		bgRenderer_howto7.material.mainTexture = null;
		bgRenderer_howto8.material.mainTexture = null;
		bgRenderer_howto9.material.mainTexture = null;
		bgRenderer_howto10.material.mainTexture = null;
		bgRenderer_howto11.material.mainTexture = null;
		bgRenderer_howto12.material.mainTexture = null;
		bgRenderer_howto13.material.mainTexture = null;
		bgRenderer_howto14.material.mainTexture = null;
		bgRenderer_howto15.material.mainTexture = null;
		bgRenderer_howto16.material.mainTexture = null;
		bgRenderer_howto17.material.mainTexture = null;
		// Each condition below matches the one that loaded the same renderer, page by page.
		if (LoopHandler.howToTextsNeededList[0] <= 1)
		{
			cannonRenderer_howto1.material.mainTexture = null;
		}
		// The first comet was loaded when either page 1 or page 2 was pending, so it is cleared
		// under the same OR.
		if (LoopHandler.howToTextsNeededList[0] <= 1 || LoopHandler.howToTextsNeededList[1] <= 1)
		{
			cometRenderer_howto1.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			cometRenderer_howto2.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[0] <= 1)
		{
			cometRenderer_face_howto1.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			cometRenderer_face_howto2.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			energy1Renderer_howto2.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			energy2Renderer_howto2.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			bottomLineRenderer_howto2.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			energybarInsideRenderer_howto2.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[1] <= 1)
		{
			energybarOutsideRenderer_howto2.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[2] <= 1)
		{
			starRenderer_howto3.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[3] <= 1)
		{
			rainbowRenderer_howto4.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[4] <= 1)
		{
			wallRenderer_howto5.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[5] <= 1)
		{
			kingRenderer_howto6.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[6] <= 1)
		{
			generatorRenderer_howto7.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[7] <= 1)
		{
			ghostRenderer_howto8.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[8] <= 1)
		{
			bombRenderer_howto9.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[9] <= 1)
		{
			laserRenderer_howto10.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[10] <= 1)
		{
			bounceUpRenderer_howto11.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[11] <= 1)
		{
			iceRenderer_howto12.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[12] <= 1)
		{
			shootUpRenderer_howto13.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[13] <= 1)
		{
			balloonRenderer_howto14.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[14] <= 1)
		{
			deflectorRenderer_howto15.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[15] <= 1)
		{
			multiplierRenderer_howto16.material.mainTexture = null;
		}
		if (LoopHandler.howToTextsNeededList[16] <= 1)
		{
			superShootRenderer_howto17.material.mainTexture = null;
		}
	}

	/// <summary>
	/// Init this instance.
	/// </summary>
	public virtual void Init()
	{
		// The scan runs from index 0. The first entry equal to 1 has its page activated along with
		// its children, and its index is recorded; entries of 0 or 2 are skipped. The break means
		// at most one page is shown per call. If no entry is 1, nothing is activated and
		// currentHowToID keeps its previous value. howToTransformList must be at least as long as
		// the part of the list that gets scanned.
		for (int i = 0; i < LoopHandler.howToTextsNeededList.Length; i++)
		{
			if (LoopHandler.howToTextsNeededList[i] == 1)
			{
				howToTransformList[i].gameObject.SetActiveRecursively(true);
				currentHowToID = i;
				break;
			}
		}
	}

	/// <summary>
	/// Clear this instance.
	/// </summary>
	public virtual void Clear()
	{
		// A currentHowToID of -1 means no page is on screen. The check for 1 means a page already
		// marked 2 is not saved or hidden again. Worked example: with currentHowToID 3 and entry 3
		// equal to 1, the entry becomes 2, "howTo4-show" is saved as 2, page 4 is hidden and the
		// id goes back to -1.
		if (currentHowToID != -1 && LoopHandler.howToTextsNeededList[currentHowToID] == 1)
		{
			LoopHandler.howToTextsNeededList[currentHowToID] = 2;
			// The PlayerPrefs key uses the 1-based page number, so index i is stored under
			// "howTo(i+1)-show".
			PlayerPrefs.SetInt("howTo" + (currentHowToID + 1) + "-show", LoopHandler.howToTextsNeededList[currentHowToID]);
			howToTransformList[currentHowToID].gameObject.SetActiveRecursively(false);
			currentHowToID = -1;
		}
		// allShown stays true only if the scan finds no entry equal to 0 or 1.
		bool allShown = true;
		for (int i = 0; i < LoopHandler.howToTextsNeededList.Length; i++)
		{
			// The first pending entry requests another how-to pause from LoopHandler, and the scan
			// stops there. Later entries cannot change the result, because allShown is already
			// false.
			if (LoopHandler.howToTextsNeededList[i] == 1)
			{
				allShown = false;
				LoopHandler.needHowToPlayPause = true;
				break;
			}
			// An entry of 0 keeps the tutorial switched on but does not request a pause by itself.
			// Examples: {2, 0, 2} leaves allShown false with no pause flag set, {2, 1, 0} sets the
			// pause flag, and {2, 2, 2} reaches the block below.
			if (LoopHandler.howToTextsNeededList[i] == 0)
			{
				allShown = false;
			}
		}
		if (allShown)
		{
			// Once every entry is past 0 and 1, the tutorial is switched off. The flag is stored
			// under "howToOn", so it persists in PlayerPrefs between sessions.
			LoopHandler.enableHowToPlay = 0;
			PlayerPrefs.SetInt("howToOn", LoopHandler.enableHowToPlay);
		}
	}

	/// <summary>
	/// Main this instance.
	/// </summary>
	public virtual void Main()
	{
	}
}
