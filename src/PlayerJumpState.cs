/*
 * Launches the player upward at jumpSpeed while keeping the current horizontal speed, then lets
 * horizontal input steer it until vertical speed turns negative and the fall state takes over.
 */
using UnityEngine;

public class PlayerJumpState : PlayerState
{
    public PlayerJumpState(Player player, PlayerStateMachine stateMachine, string animBoolName) : base(player, stateMachine, animBoolName)
    {
    }
    public override void Enter()
    {
        base.Enter();
        player.SetVelocity(player.rb.velocity.x, player.jumpSpeed);
    }
    public override void Update()
    {
        base.Update();
        if (player.rb.velocity.y < 0)
        {
            stateMachine.ChangeState(player.fallState);
        }
        else if (xInput != 0f)
        {
            // With no input held, the horizontal speed carried into the jump is kept rather than
            // zeroed.
            player.SetVelocity(xInput * player.moveSpeed, player.rb.velocity.y);
        }
    }
}
