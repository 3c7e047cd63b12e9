/*
 * Shows the splash scene for three seconds, then loads the scene at build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
        StartCoroutine(SplashDelay());
	}

    IEnumerator SplashDelay()
    {
        yield return new WaitForSeconds(3f);

        SceneManager.LoadScene(1);
    }
	
}
