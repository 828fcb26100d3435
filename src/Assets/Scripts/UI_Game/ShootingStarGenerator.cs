/*
 * Spawns shooting-star prefab instances as children of this object at random intervals, 0.5 to 1.5
 * seconds apart, and starts each one with Init. LoadMenuAssets must run before the first spawn,
 * because Update instantiates the prefab it loads.
 */
using UnityEngine;

public class ShootingStarGenerator : MonoBehaviour {
	
	float genTimer;
	
	static public float GENERATION_MAX_TIME = 1.5f;
	static public float GENERATION_MIN_TIME = 0.5f;
	
	/// <summary>
	/// The first star appears after 0.5 s; later gaps are random.
	/// </summary>
	float genTTL = GENERATION_MIN_TIME;
	
	Transform ssgTransform;
	
	Transform shootingStarPrefab;
	
	public void Awake () {
		ssgTransform = transform;
	}
	
	public void LoadMenuAssets () {
		GameObject shootingStarObject = (GameObject) Resources.Load("Prefabs/UI_Menu/ShootingStar");
		shootingStarPrefab = shootingStarObject.transform;
	}
	
	public void UnloadMenuAssets() {
		shootingStarPrefab = null;
	}

	public void Init () {
		enabled = true;
	}
	
	public void Update () {
		if (LoopHandler.gameInPause) return;
		float modifiedDeltaTime = Time.deltaTime;
		if (modifiedDeltaTime >= 16f/256f) modifiedDeltaTime = 16f/256f;
		
		genTimer += modifiedDeltaTime;
		
		if (genTimer >= genTTL) {
			genTimer = 0;
			genTTL = Random.Range(GENERATION_MIN_TIME, GENERATION_MAX_TIME);
			
			// Spawns at this object's x and y with z fixed at -1; ShootingStarHandler.Init then
			// moves it to its start point.
			Vector3 newVector = new Vector3(ssgTransform.position.x, ssgTransform.position.y, -1f);
			Transform newShootingStarTransform = (Transform) Instantiate(shootingStarPrefab, newVector, shootingStarPrefab.rotation);
			newShootingStarTransform.parent = ssgTransform;
			
			ShootingStarHandler newSSH = (ShootingStarHandler) newShootingStarTransform.GetComponent(typeof(ShootingStarHandler));
			
			newSSH.Init();
		}
	}
	
	public void Clear () {
		enabled = false;
		
		genTimer = 0;
		genTTL = GENERATION_MIN_TIME;
	}
}
