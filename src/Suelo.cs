/*
 * Sinks a floor piece after a delay, then hides it, adds it to CreadorObstaculos.Basurero and asks
 * CreadorObstaculos to build one replacement floor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Suelo : MonoBehaviour
{
	const float Speed = 0.01f;
	static Vector3 FinalPos = new Vector3(0f, -5f, 0f);
	static Vector3 AgujeroNegro = new Vector3(0f, -3f, 0f);

	public void StartAnimacion(float seg)
	{
		StartCoroutine(FollowTarget(FinalPos.y, seg));
	}

	IEnumerator FollowTarget(float FinalY, float sec)
	{
		yield return new WaitForSeconds(sec);
		// The exact comparison ends the loop because MoveTowards lands exactly on the target.
		while (transform.position.y != FinalY)
		{
			float dis = this.transform.position.y - FinalY;
			// The step is Speed divided by the remaining distance when that is under 2, else by
			// 10. With a distance of 5 the step is 0.001; with 1 it is 0.01; with 0.5 it is 0.02.
			transform.position = new Vector2(this.transform.position.x, Mathf.MoveTowards(this.transform.position.y, FinalY, Speed / (dis<2f?dis:10f)));
			yield return 1;
		}
		DeleteObject();
	}

	/// <summary>
	/// Drops straight down to Pos.y, then moves toward FinalPos. The step grows as the distance
	/// shrinks.
	/// </summary>
	IEnumerator HaciaAgujeroNegro(Vector3 Pos, Vector3 FinalPos, float sec)
	{
		Vector3 PosDown = new Vector3(this.transform.position.x, Pos.y, this.transform.position.z);

		yield return new WaitForSeconds(sec);
		while (transform.position != PosDown) // baja un poco
		{
			float dis = Vector3.Distance(this.transform.position, FinalPos);
			transform.position = Vector3.MoveTowards(this.transform.position, PosDown, Speed / dis);
			yield return 1;
		}
		while (transform.position != FinalPos) // agujero negro
		{
			float dis = Vector3.Distance(this.transform.position, FinalPos);
			transform.position = Vector3.MoveTowards(this.transform.position, FinalPos, Speed/dis);
			yield return 1;
		}

		DeleteObject();
	}

	void DeleteObject()
	{
		GetComponent<SpriteRenderer>().enabled = false;
		CreadorObstaculos.Basurero.Add(this.gameObject);
		CreadorObstaculos.instance.CrearSuelos(1, 0f, true);
	}

	void Update ()
	{
	}
}
