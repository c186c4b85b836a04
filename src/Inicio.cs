using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Splash screen that moves on to the next scene on its own.
/// </summary>
public class Inicio : MonoBehaviour {
    
	// Use this for initialization
	void Start () {
		StartCoroutine(Esperar());
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Waits two seconds, then loads the scene at build index 1.
    /// </summary>
    IEnumerator Esperar()
    {
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(1);
    }
}
