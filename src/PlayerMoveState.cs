/*
 * Drives the player along the ground at input times moveSpeed, keeping vertical speed, and leaves
 * for the idle state when input stops or for the fall state when no ground is detected below.
 */
using UnityEngine;

public class PlayerMoveState : PlayerState
{
    public PlayerMoveState(Player player, PlayerStateMachine stateMachine, string animBoolName) : base(player, stateMachine, animBoolName)
    {
    }
    public override void Update()
    {
        base.Update();
        // The speed is set before the checks, so on the frame input stops the player's x speed is
        // already zero as it goes idle.
        player.SetVelocity(xInput * player.moveSpeed, player.rb.velocity.y);
        if (xInput == 0f)
            stateMachine.ChangeState(player.idleState);
        // Walking off a ledge.
        else if (!player.IsGroundDectected())
            stateMachine.ChangeState(player.fallState);
    }
}
