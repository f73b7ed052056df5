/*
 * Pushes the player off the wall on entry, and hands over to the fall state once vertical speed
 * turns negative; unlike the jump state it ignores horizontal input while rising.
 */
using UnityEngine;

public class PlayerWallJumpState : PlayerState
{
    public PlayerWallJumpState(Player player, PlayerStateMachine stateMachine, string animBoolName) : base(player, stateMachine, animBoolName)
    {
    }
    public override void Enter()
    {
        base.Enter();
        // Jumps away from the wall; SetVelocity turns the player round.
        player.SetVelocity(player.moveSpeed * -player.facingDir, player.jumpSpeed);
    }
    public override void Update()
    {
        base.Update();
        if (player.rb.velocity.y < 0)
            stateMachine.ChangeState(player.fallState);
    }
}
