using System;
using UnityEngine;

/// <summary>
/// Loads the first game level.
/// </summary>
[Serializable]
public class GameLoader : MonoBehaviour {
    /// <summary>
    /// Switches straight to the scene at build index 1.
    /// </summary>
    public virtual void Start() {
        Application.LoadLevel(1);
    }
}
