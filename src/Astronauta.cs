/*
 * Moves a 2D character from the input passed to Move. Horizontal velocity is input times MaxSpeed
 * unless Stun is running. A jump adds an upward force only when the ground check cached by
 * FixedUpdate found ground. The sprite is mirrored to face the direction of travel.
 */
using UnityEngine;
using System.Collections;

public class Astronauta : MonoBehaviour {
    [SerializeField]
    public LayerMask LmskGround;        
    [SerializeField]
    public LayerMask LmskPlayer;        
    
    public float MaxSpeed = 10f;
    public float JumpForce = 10f;
    public Transform GroundCheck;
   
    const float c_GroundedRadius = 0.1f;
    bool _grounded;
    bool _facingRight = true;
    Animator _anim;
    Rigidbody2D _rb;
    bool _isStunned; 

    public bool isStunned {
        get { return _isStunned; }
        set { _isStunned = value; }
    }

    private void Awake()
    {
        _rb = GetComponent<Rigidbody2D>();
        _anim = GetComponent<Animator>();
    }
   
    private void FixedUpdate()
    {
            // Move reads this cached value, so whether a jump is allowed depends on the last
            // physics step's check.
            _grounded = IsGrounded();           
    }
    

    /// <summary>
    /// Sets the stun flag for seg seconds. While it is set, Move keeps the current velocity
    /// instead of applying input, but jumping and flipping still happen.
    /// </summary>
    public IEnumerator Stun(float seg)
    {
        _isStunned = true;
        yield return new WaitForSeconds(seg);
        _isStunned = false;        
    }

    bool IsGrounded()
    {
        bool tocasuelo=false;
        // Any collider on LmskGround within 0.1 units of GroundCheck counts except one tagged
        // "Player", so a player's own collider never makes it grounded.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(GroundCheck.transform.position, c_GroundedRadius, LmskGround);
        for (int i = 0; i < colliders.Length; i++)
            if (colliders[i].tag != "Player")
                tocasuelo = true;
                

        return tocasuelo;
    }

    

    public void Move(float move, bool jump)
    {
        _anim.SetFloat("Speed", Mathf.Abs(move));
        
        if (!_isStunned)
            _rb.velocity = new Vector2(move * MaxSpeed, _rb.velocity.y);
        else
            _rb.velocity = new Vector2(_rb.velocity.x, _rb.velocity.y);

        if (jump && _grounded)
        {            
            // Cleared at once so a second Move call before the next FixedUpdate cannot add the
            // jump force twice.
            _grounded = false;
            _rb.AddForce(new Vector2(0f, JumpForce));
        }

        if (move > 0 && !_facingRight)
            Flip();
        else if (move < 0 && _facingRight)
            Flip();
    }

    private void Flip()
    {
        _facingRight = !_facingRight;
        Vector3 temp = transform.localScale;
        temp.x *= -1;
        transform.localScale = temp;        	
	}
}
