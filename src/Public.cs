/*
 * Persists across scene loads and forces the main camera's aspect ratio.
 */
using UnityEngine;

public class Public : MonoBehaviour
{
  
	void Awake () {
		DontDestroyOnLoad (this);
		Camera.main.aspect = 1.6666666f;
	}
}
