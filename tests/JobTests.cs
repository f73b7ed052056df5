/*
 * xUnit tests that drive the engine frame by frame with held keys and check the player's states,
 * scene loads and E1's patrol, charge and gizmo rays. The constructor calls Level.Start, which
 * queues scene 0 and runs one frame that clears the old objects and builds the level again, so
 * each test starts from a fresh level. Frames holds the same keys for a count of frames; Until
 * keeps framing until the player reaches a given state and then asserts it.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static UnityEngine.KeyCode;

// One class, so that the engine's frames run in turn.
public class JobTests
{
    public JobTests() => Level.Start();

    static Player player => Level.player;
    static PlayerState State => player.stateMachine.currentState;
    static Transform Enemy => Level.enemy.transform;
    static float EnemySpeed => Level.enemy.GetComponent<Rigidbody2D>().velocity.x;
    static bool EnemyAttacks => Level.enemy.GetComponentInChildren<Animator>().GetBool("Attack");

    static void Frames(int count, params KeyCode[] held)
    {
        for (var i = 0; i < count; i++)
            Engine.Frame(held);
    }

    static void Until<T>(params KeyCode[] held)
    {
        // The 300-frame cap ends a test that never reaches T instead of looping forever; the
        // assert then reports the state actually reached.
        for (var i = 0; i < 300 && !(State is T); i++)
            Engine.Frame(held);
        Assert.IsType<T>(State);
    }

    static void ToTheWall()
    {
        Frames(1, RightArrow, Space);
        Until<PlayerWallState>(RightArrow);
    }

    [Fact]
    public void Run()
    {
        // The first frame's idle update only switches to the move state; the move state's update
        // sets the speed on the second.
        Frames(2, RightArrow);
        Assert.IsType<PlayerMoveState>(State);
        Assert.Equal(player.moveSpeed, player.rb.velocity.x);
        Assert.Equal(1, player.facingDir);
        Frames(1, LeftArrow);
        Assert.Equal(-1, player.facingDir);
        // The wall probe sits at local x 0.5, and a child's x is mirrored by its parent's Y turn,
        // so finding it left of the body shows the player turned round.
        Assert.True(player.wall.position.x < player.transform.position.x);
        Frames(1);
        Assert.IsType<PlayerIdleState>(State);
        Assert.Equal(0, player.rb.velocity.x);
        // Walking off the top of the wall.
        player.transform.position = new Vector3(8.5f, 10.5f);
        Until<PlayerFallState>(LeftArrow);
    }

    [Fact]
    public void JumpFallAndLand()
    {
        Frames(1, Space);
        Assert.IsType<PlayerJumpState>(State);
        // Enter sets jumpSpeed, then the same frame's gravity step removes 9.81 × 0.02 ≈ 0.2, so
        // the speed read is just under jumpSpeed.
        Assert.InRange(player.rb.velocity.y, player.jumpSpeed - 0.5f, player.jumpSpeed);
        Until<PlayerFallState>();
        Until<PlayerIdleState>();
        // The floor's top is at y 0 and the player is 1 tall, so it rests near y 0.5.
        Assert.InRange(player.transform.position.y, 0.5f, 0.6f);
    }

    [Fact]
    public void DoubleJumpOnceInTheAirAndAgainAfterLanding()
    {
        Frames(1, Space);
        Until<PlayerFallState>();
        Frames(1, Space);
        Assert.IsType<PlayerDoubleJumpState>(State);
        Assert.Equal(2, player.jumpCont);
        Until<PlayerFallState>();
        Frames(1, Space);
        Assert.IsType<PlayerFallState>(State);
        // Landing enters idle, whose Enter sets jumpCont back to 1, so the next flight allows an
        // air jump again.
        Until<PlayerIdleState>();
        Frames(1, Space);
        Until<PlayerFallState>();
        Frames(1, Space);
        Assert.IsType<PlayerDoubleJumpState>(State);
    }

    [Fact]
    public void WallSlide()
    {
        Frames(51, RightArrow);
        ToTheWall();
        Frames(1);
        var speed = player.rb.velocity.y;
        Frames(1);
        Assert.IsType<PlayerWallState>(State);
        // Two frames in a row with the same vertical speed, to 3 decimals, show a steady slide
        // rather than a free fall.
        Assert.Equal(speed, player.rb.velocity.y, 3);
        Assert.InRange(-speed, player.wallSpeed, player.wallSpeed + 0.25f);
        Until<PlayerIdleState>();
        Assert.InRange(player.transform.position.y, 0.5f, 0.6f);
        ToTheWall();
        Frames(1, LeftArrow);
        Assert.IsType<PlayerFallState>(State);
    }

    [Fact]
    public void WallJump()
    {
        Frames(51, RightArrow);
        ToTheWall();
        Frames(1, Space);
        Assert.IsType<PlayerWallJumpState>(State);
        // Facing right into the wall, the wall jump gives x speed -moveSpeed (-5) and turns the
        // player to face left.
        Assert.Equal(-player.moveSpeed, player.rb.velocity.x);
        Assert.Equal(-1, player.facingDir);
        Until<PlayerFallState>();
        Until<PlayerIdleState>();
        Assert.Equal(0, player.rb.velocity.x);
        Assert.True(player.transform.position.x < 5);
    }

    [Fact]
    public void SpikesAndTheEnemyRestartTheScene()
    {
        var first = player;
        // Walking left from x 0 reaches the spikes trigger centred at x -9.
        Until<PlayerHitState>(LeftArrow);
        // The reload asked for in the hit state's Enter runs at the start of this frame and builds
        // a new player.
        Frames(1);
        Assert.NotSame(first, player);
        Assert.IsType<PlayerIdleState>(State);
        Assert.Equal(0, player.transform.position.x);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        var second = player;
        // Putting the player on E1 makes E1's trigger box overlap it on the next physics step.
        player.transform.position = Enemy.position;
        Until<PlayerHitState>();
        Frames(1);
        Assert.NotSame(second, player);
        Assert.False(player.HitDectected);
    }

    [Fact]
    public void TheGoalLoadsTheSceneTwoAhead()
    {
        // Frame one turns idle into move; 20 frames at 5 × 0.02 carry the player to about x -2,
        // under the goal. Rising at 8 peaks about 8² / (2 × 9.81) ≈ 3.26 higher, near y 3.76,
        // inside the goal box spanning y 3 to 4.
        Frames(21, LeftArrow);
        Frames(1);
        Frames(1, Space);
        Frames(60);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EscapeLoadsTheSceneBeforeButNotFromSceneZero()
    {
        SceneManager.LoadScene(1);
        Frames(1);
        Frames(1, Escape);
        Frames(1);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        var kept = player;
        // The scene before scene 0 is outside the build list, so LoadScene refuses it and the same
        // player stays.
        Frames(1, Escape);
        Frames(1);
        Assert.Same(kept, player);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void EnemyPatrolsBetweenItsLedgeAndItsWall()
    {
        for (var i = 0; i < 300 && EnemySpeed > 0; i++)
            Frames(1);
        // The ground probe 0.5 ahead passes the ledge's end at x -5, so E1 turns with its body
        // near x -5.5.
        Assert.InRange(Enemy.position.x, -5.6f, -5.4f);
        Frames(1);
        Assert.Equal(-Level.enemy.moveSpeed, EnemySpeed);
        Assert.True(Level.enemy.ground.position.x < Enemy.position.x);
        for (var i = 0; i < 300 && EnemySpeed < 0; i++)
            Frames(1);
        // The ledge wall's right face is at x -12; the wall probe 0.5 ahead, with its 0.2 ray,
        // reaches it once the body is near x -11.3.
        Assert.InRange(Enemy.position.x, -11.4f, -11.2f);
        Frames(1);
        Assert.Equal(Level.enemy.moveSpeed, EnemySpeed);
        Assert.True(Level.enemy.ground.position.x > Enemy.position.x);
    }

    [Fact]
    public void EnemyChargesWhileThePlayerIsInItsRay()
    {
        // Two units ahead of E1 on its own line, inside its 4-unit player ray.
        player.transform.position = new Vector3(Enemy.position.x + 2, 2.5f);
        Frames(1);
        Assert.True(EnemyAttacks);
        Assert.Equal(Level.enemy.attackSpeed, EnemySpeed);
        player.transform.position = new Vector3(0, 0.5f);
        Frames(1);
        Assert.False(EnemyAttacks);
        Assert.Equal(Level.enemy.moveSpeed, EnemySpeed);
    }

    [Fact]
    public void GizmosDrawTheRaysFromTheChildOriginsTheWayEachFaces()
    {
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(output);
        Engine.DrawGizmos();
        Frames(2, LeftArrow);
        Engine.DrawGizmos();
        Console.SetOut(stdout);
        // After two frames holding left, the player's probes are drawn mirrored to negative x, and
        // E1's rays start from wherever it has moved to.
        Assert.Equal(new[]
        {
            "gizmo (0, 0) to (0, -0.1)", "gizmo (0.5, 0.5) to (0.6, 0.5)",
            "gizmo (-7.46, 2.5) to (-3.46, 2.5)", "gizmo (-7.46, 2) to (-7.46, 1.8)", "gizmo (-7.46, 2.5) to (-7.26, 2.5)",
            "gizmo (-0.1, 0) to (-0.1, -0.1)", "gizmo (-0.6, 0.5) to (-0.7, 0.5)",
        }, output.ToString().Split(Environment.NewLine)[..7]);
    }
}
