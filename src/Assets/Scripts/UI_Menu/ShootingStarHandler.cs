/*
 * Moves one shooting star diagonally down and to the right from a random point 4 units above its
 * parent, fading it in while LIVE. Once it falls to the parent's height it turns DEAD and keeps
 * moving while it fades out. It then destroys its material copies and itself.
 */
using UnityEngine;

public class ShootingStarHandler : MonoBehaviour {
	
	static public float MAX_X_POS;
	static public float MIN_X_POS = -5f;
	static public int DEAD = 1;
	/// <summary>
	/// LIVE is 0 and DEAD is 1; MAX_X_POS and BASE_ACCELERATION are 0 unless set elsewhere.
	/// </summary>
	static public int LIVE;
	
	static public float BASE_ACCELERATION;
	static public float SPEED = 2f;
	static public float DELTA_ACCELERATION = 0.075f;
	
	Vector3 starDir = new Vector3(0.5f,-0.5f,0);
	float speed;
	int state;
	float acceleration;
	bool isVisible;
	Transform shootingStarTransform;
	MeshRenderer shootingStarRenderer;
	
	public TrailRenderer tr;
	
	public void Awake () {
		shootingStarTransform = transform;
		shootingStarRenderer = (MeshRenderer) renderer;
	}
	
	public void Init () {
		state = LIVE;
		speed = SPEED;
		acceleration = BASE_ACCELERATION;

		// Random.Range with ints excludes the upper bound, so values 0 to 4 pick one of five
		// tints. Each tint has half alpha and is also applied to the trail.
		int randomColor = Random.Range(0,5);
		Color colorShootingStar = new Color();
		switch (randomColor) {
			case 0 : colorShootingStar = new Color(1,0,0,0.5f);
					 shootingStarRenderer.material.SetColor("_TintColor", colorShootingStar);
				break;
			case 1 : colorShootingStar = new Color(0,1,0,0.5f);
					 shootingStarRenderer.material.SetColor("_TintColor", colorShootingStar);
				break;
			case 2 : colorShootingStar = new Color(0,0,1,0.5f);
					 shootingStarRenderer.material.SetColor("_TintColor", colorShootingStar);
				break;
			case 3 : colorShootingStar = new Color(1,1,0,0.5f);
					 shootingStarRenderer.material.SetColor("_TintColor", colorShootingStar);
				break;
			case 4 : colorShootingStar = new Color(1,0,1,0.5f);
					 shootingStarRenderer.material.SetColor("_TintColor", colorShootingStar);
				break;
		}
		
		tr.material.SetColor("_TintColor", colorShootingStar);
		
		// The x offset falls between -5 and MAX_X_POS relative to the parent.
		float randomX = Random.Range(MIN_X_POS,MAX_X_POS);
		Vector3 starPosition = shootingStarTransform.position;
		starPosition.x = randomX + shootingStarTransform.parent.position.x;
		starPosition.y = shootingStarTransform.parent.position.y + 4f;
		shootingStarTransform.position = starPosition;
	}
	
	public void Update () {
		if (LoopHandler.gameInPause) return;
		float modifiedDeltaTime = Time.deltaTime;
		if (modifiedDeltaTime >= 16f/256f) modifiedDeltaTime = 16f/256f;
		
		Color currentColor = shootingStarRenderer.material.GetColor("_TintColor");
		
		if (state == LIVE) {			
			// The star speeds up because acceleration rises by 0.075 each frame; this step is per
			// frame and not scaled by time.
			shootingStarTransform.position += starDir * modifiedDeltaTime * SPEED * acceleration;
			if (shootingStarTransform.position.y <= shootingStarTransform.parent.position.y) state = DEAD;
			// Alpha rises one unit per second, so from 0.5 it reaches 1 in about 0.5 s and is then
			// clamped.
			if (currentColor.a != 1f) {
				currentColor.a += modifiedDeltaTime;
				if (currentColor.a > 1f) currentColor.a = 1f;
				shootingStarRenderer.material.SetColor("_TintColor", currentColor);
				tr.material.SetColor("_TintColor", currentColor);
			}
		}
		else if (state == DEAD) {
			shootingStarTransform.position += starDir * modifiedDeltaTime * SPEED * acceleration;
			currentColor.a -= modifiedDeltaTime;
			
			shootingStarRenderer.material.SetColor("_TintColor", currentColor);
			tr.material.SetColor("_TintColor", currentColor);
			
			if (currentColor.a <= 0) Clear(true);
		}
		
		acceleration += DELTA_ACCELERATION;
	}
	
	/// <summary>
	/// Clear(true) removes the star at once; Clear(false) only switches it to DEAD so it fades out
	/// over the next frames.
	/// </summary>
	public void Clear (bool needDestroy) {
		if (needDestroy) {
			// Reading renderer.material makes a per-object copy, so both copies are destroyed
			// along with the object.
			Destroy(shootingStarRenderer.material);
			Destroy(tr.material);
			Destroy(gameObject);
		}
		else state = DEAD;
	}
}
