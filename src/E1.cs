/*
 * Drives a patrolling enemy that walks horizontally at moveSpeed and, when a forward raycast hits
 * the player layer, sets the Attack animator bool and moves at attackSpeed instead. Facing is
 * never set directly: each Update derives facingDir from the previous frame's velocity through
 * Flip. A ledge or wall check reverses that velocity, so the enemy turns on the next frame.
 */
using UnityEngine;

public class E1 : MonoBehaviour
{
     Rigidbody2D rb;
     Animator anim;
     private float facingDir = 1;
     public float moveSpeed;
     public float attackSpeed;

     public LayerMask whatIsPlayer;
     public LayerMask whatIsGround;

     public Transform player;
     public Transform ground;
     public Transform wall;

     public float playerDistance;
     public float groundDistance;
     public float wallDistance;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Flip reads last frame's velocity, so a reversal written below shows one frame later:
        // with facingDir 1 and moveSpeed 2 at a ledge, velocity becomes (-2, 0), and next frame
        // Flip sets facingDir -1 and velocity is set to (-2, 0) again.
        Flip(rb.velocity.x);
        // Cleared every frame so Attack stays true only while the player is detected.
        anim.SetBool("Attack",false);
        if(IsPlayerDectected() == false)
        {
            rb.velocity = new Vector2(moveSpeed * facingDir, 0);
            //障碍物检查
            if(IsGroundDectected() == false || IsWallDectected() == true)
            {
                rb.velocity = -rb.velocity;
            }
        }
        else
        {
            anim.SetBool("Attack",true);
            rb.velocity = new Vector2(attackSpeed * facingDir, 0);
            //障碍物检查
            if(IsGroundDectected() == false || IsWallDectected() == true)
            {
                rb.velocity = -rb.velocity;
            }
        }

    }

    //物体检测
    public virtual bool IsPlayerDectected() => Physics2D.Raycast(player.position, Vector2.left * -facingDir, playerDistance, whatIsPlayer);
    /// <summary>
    /// False means no ground within groundDistance below the ground point, which the patrol treats
    /// as a ledge.
    /// </summary>
    public virtual bool IsGroundDectected() => Physics2D.Raycast(ground.position, Vector2.down, groundDistance, whatIsGround);

    public virtual bool IsWallDectected() => Physics2D.Raycast(wall.position, Vector2.right * facingDir, wallDistance, whatIsGround);

    //绘制射线
    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawLine(player.position, new Vector3(player.position.x + playerDistance * facingDir, player.position.y));
        Gizmos.DrawLine(ground.position, new Vector3(ground.position.x, ground.position.y - groundDistance));
        Gizmos.DrawLine(wall.position, new Vector3(wall.position.x + wallDistance * facingDir, wall.position.y));

    }

    //转向
    private void Flip(float _x)
    {
        // A zero x leaves facing unchanged, so a stopped enemy keeps its direction.
        if (_x > 0)
        {
            facingDir = 1;
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (_x < 0)
        {
            facingDir = -1;
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
    }
}
