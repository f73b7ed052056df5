/*
 * Wall slide state: on entry it stores the facing and sets a steady downward speed of wallSpeed;
 * input away from the wall drops into the fall state, Space starts a wall jump and ground returns
 * to idle.
 */
using UnityEngine;

public class PlayerWallState : PlayerState
{
    private float wallFacing;
    public PlayerWallState(Player player, PlayerStateMachine stateMachine, string animBoolName) : base(player, stateMachine, animBoolName)
    {
    }
    public override void Enter()
    {
        base.Enter();
        wallFacing = player.facingDir;
        player.SetVelocity(0, -player.wallSpeed);
    }
    public override void Exit()
    {
        base.Exit();
    }
    public override void Update()
    {
        base.Update();
        // With wallFacing 1, xInput -1 leaves the wall while xInput 1 keeps sliding.
        if (xInput != 0 && wallFacing != xInput)
        {
            stateMachine.ChangeState(player.fallState);
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            stateMachine.ChangeState(player.wallJumpState);
        }
            
        else if (player.IsGroundDectected())
        {
            player.stateMachine.ChangeState(player.idleState);
        }
    }
}
