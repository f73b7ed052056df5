/*
 * Keeps the player still on the ground and hands over to the move state as soon as the inherited
 * horizontal input xInput is non-zero.
 */
using UnityEngine;

public class PlayerIdleState : PlayerState
{
    public PlayerIdleState(Player player, PlayerStateMachine stateMachine, string animBoolName) : base(player, stateMachine, animBoolName)
    {
    }
    public override void Enter()
    {
        base.Enter();
        player.SetVelocity(0, 0);
        // Standing on the ground gives the air jump back.
        player.jumpCont = 1;
    }
    public override void Update()
    {
        base.Update();
        if (xInput != 0f)
            stateMachine.ChangeState(player.moveState);
    }
}
