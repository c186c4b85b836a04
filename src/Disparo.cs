/*
 * Moves a shot from an origin toward a point two units along the given direction, showing its
 * sprite and "Shoot" animation only while travelling. On arrival it hides itself and parks at
 * (100, 100) until setTarget fires it again.
 */
using UnityEngine;

public class Disparo : MonoBehaviour {

    public float Speed;
    int _nro;
    const float c_Dist = 2f;
    const float c_MaxForce = 1f;
    bool _follow;
    Vector2 _target;
    Vector2 _dir;
    bool _facingRight = true;
    
    public Vector2 FuerzaAplicada
    {
        get
        {
            
                // With dir (1, 0) and 0.5 units left to the target, this gives (1, 0) * 1 / 0.5 =
                // (2, 0).
                return _dir*c_MaxForce/Vector2.Distance(transform.position, _target);

            
        }
    }

    void Start () {

        
        _follow = false;
	}

    private void Update()
    {
        if (_follow)
        {
           
            GetComponent<SpriteRenderer>().enabled=true;
            transform.position = Vector2.MoveTowards(transform.position, _target, Speed *Time.deltaTime);
            // Scale eases toward size 0.1, mirrored on x to match the facing set by Flip.
            transform.localScale = Vector2.MoveTowards(transform.localScale, new Vector2((_facingRight)?0.1f:-0.1f,0.1f), Speed * Time.deltaTime);
            if ((Vector2)transform.position == _target)
            {
                _follow = false;                
                GetComponent<SpriteRenderer>().enabled = false;
                GetComponent<Animator>().SetBool("Shoot", false);
                transform.position = new Vector2(100f, 100f);
            }
        }
    }

    public void setTarget(Vector2 Origin ,Vector2 dir,int nro)
    {
        // Calls made while a shot is still travelling are ignored.
        if (!_follow)
        {
            transform.position = Origin;
            if (dir.x > 0 && !_facingRight)
                Flip();
            else if (dir.x < 0 && _facingRight)
                Flip();

            _dir = dir;
            // Origin (0, 0) and dir (1, 0) give target (2, 0); dir is not normalized, so its
            // length scales the distance.
            _target = new Vector2(Origin.x + dir.x * c_Dist,Origin.y+dir.y*c_Dist);
            
            _nro = nro;
            _follow = true;
            GetComponent<Animator>().SetBool("Shoot", true);
            print(_target);
            
        }
        
    }

    private void Flip()
    {
        _facingRight = !_facingRight;
        Vector3 temp = transform.localScale;
        temp.x *= -1;
        transform.localScale = temp;
    }
}
