/*
 * Destroys its own GameObject once all four comet Transforms are gone (null or destroyed) and the
 * game is not paused.
 */
using System;
using UnityEngine;

[Serializable]
public class QuartetHandler : MonoBehaviour
{
	public Transform comet1;

	public Transform comet2;

	public Transform comet3;

	public Transform comet4;

	public virtual void Update()
	{
		if (!LoopHandler.gameInPause && !(comet1 != null) && !(comet2 != null) && !(comet3 != null) && !(comet4 != null))
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public virtual void Main()
	{
	}
}
