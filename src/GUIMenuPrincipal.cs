using UnityEngine;
using UnityEngine.SceneManagement;

public class GUIMenuPrincipal : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void CargarEscenas(int x)
    {
        SceneManager.LoadScene(x);
    }

    public void Comenzar()
    {
        // Loads the scene after the current one in build order.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void VolverOpciones()
    {
        // Bindings are written to disk before leaving the options scene.
        ConfigTeclas.Guardar();
        SceneManager.LoadScene(1);
    }

}
