/*
 * Scatters platform objects at random points in the main camera's view, taking them from a shared
 * pool of reused objects before instantiating new prefabs. Each candidate point is redrawn while
 * it lies within radio of an existing Suelo-tagged object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreadorObstaculos : MonoBehaviour {
	public static CreadorObstaculos instance = null;

	/// <summary>
	/// Pool of reusable platforms; Start replaces it with an empty list, so ReciclarObjeto must not
	/// run before Start.
	/// </summary>
	public static List<GameObject> Basurero;

	public GameObject[] Suelos;
	public int MaxSuelo;
	public int MinSuelo;
	public float MaxRot = 30f;

	public float radio;

	void Awake() {
		//Check if instance already exists
		if (instance == null)

			//if not, set instance to this
			instance = this;

	}
	void Start () {
		Basurero = new List<GameObject>();
		// Resolves to the int, int, float overload; Random.Range with ints excludes Max, so
		// MinSuelo 2 and MaxSuelo 5 spawn 2 to 4.
		CrearSuelos(MinSuelo, MaxSuelo, 5); 
	}

	void Update () {

	}

	public void CrearSuelos (int cant, float seg, bool isUp) {
		Camera cam = Camera.main;
		float x1,x2,y1,y2;
		Vector2 SuelSize = Suelos[0].GetComponent<SpriteRenderer> ().bounds.size;
		// Top bound is 1.5 times the top edge's world y; with isUp every object gets this height.
		y2 = cam.ViewportToWorldPoint (new Vector3 (0.5f, 1f, 0)).y*1.5f;
		y1 = cam.ViewportToWorldPoint (new Vector3 (0.5f, 0f, 0)).y + SuelSize.y;
		x1 = cam.ViewportToWorldPoint (new Vector3 (0f, 0.5f, 0)).x + SuelSize.x;
		x2 = cam.ViewportToWorldPoint (new Vector3 (1f, 0.5f, 0)).x - SuelSize.x;

		for(int i = 0; i < cant; i++) {
			GameObject go = ReciclarObjeto();
			Vector2 randomPosition;
			int limit = 0;
			do {
				randomPosition = new Vector2(
					Random.Range(x1, x2),
					isUp ? y2 : Random.Range(y1, y2));
				limit++;
			} while (DistanciaSuelo(randomPosition, radio) && limit <= 100);
			limit = 0;
			go.transform.position = randomPosition;
			go.GetComponent<Suelo> ().StartAnimacion (seg);
		}
	}
	public void CrearSuelos (int Min, int Max, float seg) {
		int cant = Random.Range (Min, Max);
		CrearSuelos (cant, seg, false);
	}


	bool DistanciaSuelo(Vector2 Origin, float r) {
		GameObject[] go = GameObject.FindGameObjectsWithTag ("Suelo");
		int i = 0;
		// Stops at the first object, other than one exactly at Origin, closer than r; true means
		// such an object exists.
		while (i < go.Length && (Origin == (Vector2)go [i].transform.position ||
		       (Vector2.Distance (Origin, go [i].transform.position) >= r))) {
			i++;
		}
		return(i<go.Length);
	}

	/// <param name="Origin">Origen.</param>
	/// <param name="Dir">Direccion relativa, si esta de izquierda a derecha, ingresar un vector con 
	/// (1,0)</param>
	/// <param name="r">radio del circulo overlap</param>
	bool OverlapPoint(Vector2 Origin, Vector2 Dir, float r) {
		Vector2 Ghost = new Vector2 (Origin.x * Dir.x, Origin.y * Dir.y)*r;
		Collider2D collider = Physics2D.OverlapPoint (Ghost);
		return collider!=null;
	}

	/// <returns>The object.</returns>
	GameObject ReciclarObjeto() {
		GameObject go;
		int rnd;
		if (Basurero.Count > 0) {
			rnd = Basurero.Count > 1 ? Random.Range (0, Basurero.Count) : 0;
			go = Basurero [rnd];
			Basurero.RemoveAt (rnd);
			go.GetComponent<SpriteRenderer> ().enabled = true;
		} else {
			rnd = Random.Range (0, Suelos.Length);
			go = Instantiate (Suelos [rnd]);
		}
		return go;
	}

	static void UbicarJugadores() {
		GameObject[] go = GameObject.FindGameObjectsWithTag ("Player");
		GameObject[] go2 = GameObject.FindGameObjectsWithTag ("Suelo");
	}
}
