/*
 * Falling state: Space while off the ground with jumpCont 1 starts a double jump, touching ground
 * returns to idle, and otherwise horizontal input steers the player.
 */
using UnityEngine;

public class PlayerFallState : PlayerState
{
    public PlayerFallState(Player player, PlayerStateMachine stateMachine, string animBoolName) : base(player, stateMachine, animBoolName)
    {
    }

    public override void Enter()
    {
        base.Enter();
    }  
    public override void Exit()
    {
        base.Exit();
    }
    public override void Update()
    {
        base.Update();
        if(Input.GetKeyDown(KeyCode.Space) && !player.IsGroundDectected() && player.jumpCont == 1)
            stateMachine.ChangeState(player.doubleJumpState);
        else if (player.IsGroundDectected())
            stateMachine.ChangeState(player.idleState);
        else if (xInput != 0f)
        {
            // Keeps the current vertical velocity so steering does not change the fall.
            player.SetVelocity(xInput * player.moveSpeed, player.rb.velocity.y);
        }
    }
}
