/*
 * Reuses the jump state's entry, then sets jumpCont to 2 so the fall state's check for 1 refuses
 * another air jump.
 */
using UnityEngine;

public class PlayerDoubleJumpState : PlayerJumpState
{
    public PlayerDoubleJumpState(Player player, PlayerStateMachine stateMachine, string animBoolName) : base(player, stateMachine, animBoolName)
    {
    }
    public override void Enter()
    {
        base.Enter();
        player.jumpCont = 2;
    }
    public override void Exit()
    {
        base.Exit();
    }
}
