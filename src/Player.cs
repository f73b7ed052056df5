/*
 * Player controller that owns a state machine and one instance of each player state, each built
 * with this Player, the shared machine and its animator bool name. Awake builds them and Start
 * enters idle, so every state exists before any runs. Each Update forwards to the current state,
 * which reads input and calls back into SetVelocity and the ground and wall checks. Trigger
 * contacts set HitDectected, which states read, or load another scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    //状态机
    public Animator anim { get; private set; }
    public Rigidbody2D rb { get; private set; }
    public PlayerStateMachine stateMachine { get; private set; }
    public PlayerIdleState idleState { get; private set; }
    public PlayerMoveState moveState { get; private set; }
    public PlayerJumpState jumpState { get; private set; }
    public PlayerFallState fallState { get; private set; }
    public PlayerDoubleJumpState doubleJumpState { get; private set; }
    public PlayerWallState wallState { get; private set; }
    public PlayerWallJumpState wallJumpState { get; private set; }
    public PlayerHitState hitState { get; private set; }

    //速度和朝向
    [Header("速度")]
    public float moveSpeed;
    public float jumpSpeed;
    public float wallSpeed;
    /// <summary>
    /// Starts at 1 (right) and changes only in Flip, called from SetVelocity.
    /// </summary>
    public float facingDir { get; private set; } = 1;

    //碰撞监测
    [Header("碰撞检测")]
    public float groundDistance;
    public float wallDistance;
    /// <summary>
    /// Air jump counter: the fall state allows a double jump only while it is 1, and the double
    /// jump state sets it to 2.
    /// </summary>
    public float jumpCont = 1;
    public bool HitDectected;
    public LayerMask whatIsGround;
    public Transform ground;
    public Transform wall;

    //生命周期函数

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        anim = GetComponentInChildren<Animator>();
        stateMachine = new PlayerStateMachine();
        idleState = new PlayerIdleState(this, stateMachine, "Idle");
        moveState = new PlayerMoveState(this, stateMachine, "Move");
        jumpState = new PlayerJumpState(this, stateMachine, "Jump");
        fallState = new PlayerFallState(this, stateMachine, "Fall");
        doubleJumpState = new PlayerDoubleJumpState(this, stateMachine, "DoubleJump");
        wallJumpState = new PlayerWallJumpState(this, stateMachine, "WallJump");
        wallState = new PlayerWallState(this, stateMachine, "Wall");
        hitState = new PlayerHitState(this,stateMachine,"Hit");
    }
    void Start()
    {
        // Runs after Awake, so idleState exists when InitialState calls its Enter.
        stateMachine.InitialState(idleState);
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
        }
            stateMachine.currentState.Update();
    }

    //速度设置
    public void SetVelocity(float _x, float _y)
    {
        rb.velocity = new Vector2(_x, _y);
        // A zero x, as in a wall slide, keeps the current facing.
        Flip(_x);
    }

    //物体监测
    public virtual bool IsGroundDectected() => Physics2D.Raycast(ground.position, Vector2.down, groundDistance, whatIsGround);

    /// <summary>
    /// The cast follows facingDir, so walls are found only on the side the player faces.
    /// </summary>
    public virtual bool IsWallDectected() => Physics2D.Raycast(wall.position, Vector2.right * facingDir, wallDistance, whatIsGround);
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Finish loads the scene two build indices ahead; any other tag clears HitDectected.
        if (collision.CompareTag("Spikes") || collision.CompareTag("Enemy"))
            HitDectected = true;
        else if (collision.CompareTag("Finish"))
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 2);
        else HitDectected = false;
    }
    //绘制图像
    public virtual void OnDrawGizmos()
    {
        Gizmos.DrawLine(ground.position, new Vector3(ground.position.x, ground.position.y - groundDistance));
        Gizmos.DrawLine(wall.position, new Vector3(wall.position.x + wallDistance * facingDir, wall.position.y));
    }
    private void Flip(float _x)
    {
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
