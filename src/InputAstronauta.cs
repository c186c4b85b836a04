/*
 * Turns one player's key bindings into movement, jumps and shots for the attached Astronauta.
 * Awake spawns this player's own projectile from the prefab, hides it off-screen and loads the
 * player's keys. Update only latches a jump press, which FixedUpdate passes to Move and then
 * clears. FixedUpdate also reads horizontal input and fires. A hit from another player's
 * projectile stuns the character and pushes it.
 */
using UnityEngine;

[RequireComponent(typeof(Astronauta))]
public class InputAstronauta : MonoBehaviour
{
	public AudioSource SaltoAS, DisparoAS;
	public GameObject g_Disparo;
	public int NumberPlayer;

	private Buttons Control;

	Disparo _disparo;
	Astronauta _character;
	/// <summary>
	/// Latched because GetKeyDown is true for one frame only, which may have no physics step.
	/// </summary>
	bool _jump;

	void Awake()
	{
		_disparo = Instantiate(g_Disparo).GetComponent<Disparo>();
		_disparo.name = "Disparo "+NumberPlayer;
		_disparo.GetComponent<SpriteRenderer>().enabled = false;
		_disparo.transform.position = new Vector2(100, 100);

		Control = ConfigTeclas.getControl(NumberPlayer);
	}

	void Start()
	{
		_character = GetComponent<Astronauta>();
	}


	void Update()
	{
		if (!_jump)
		{
			_jump = Input.GetKeyDown (Control.k_jump);
			if (_jump)
				SaltoAS.Play();
		}
	}


	void FixedUpdate()
	{
		float h = GetHorizontal();
		
		_character.Move(h, _jump);

		if(GetShoot())
			_disparo.setTarget(transform.position, Vector2.right * Mathf.Sign (transform.localScale.x), NumberPlayer);

		_jump = false;
	}

	float GetHorizontal()
	{
		if(Input.GetKey(Control.k_left)) return -1;
		else if(Input.GetKey(Control.k_right)) return 1;
		return 0;
	}

	bool GetShoot()
	{
		bool b = Input.GetKey(Control.k_shoot);
		if(b)
			DisparoAS.Play();

		return b;
	}

	#region DetectInput
	public static KeyCode detectPressedKeyOrButton()
	{
		foreach(KeyCode kcode in System.Enum.GetValues(typeof(KeyCode)))
		{
			// Key codes 331 to 349 are skipped; otherwise the first pressed key in enum order
			// wins, else KeyCode.None.
			if((int)kcode >= 331 && (int)kcode <= 349)
				continue;

			if (Input.GetKeyDown(kcode))
				return kcode;
		}
		return KeyCode.None;
	}
	#endregion

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Disparo")
		{
			// The player's own projectile is ignored.
			if(col.GetComponent<Disparo>() != _disparo)
			{
				_character.isStunned = true;
				StartCoroutine(_character.Stun(2f));

				GetComponent<Rigidbody2D>().velocity += col.GetComponent<Disparo>().FuerzaAplicada;
			}
		}
	}
}
