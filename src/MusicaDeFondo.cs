/*
 * Keeps one music object alive across scene loads; any later copy destroys itself in Awake.
 */
using UnityEngine;

public class MusicaDeFondo : MonoBehaviour
{
	public AudioSource Audio;
	static MusicaDeFondo instance = null;
	
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(instance.gameObject);
		}
		else
		{
			DestroyImmediate(gameObject);
		}
	}

	void Start ()
	{
	}
	

	void Update ()
	{
	}
}
