/*
 * Base for all player states: Enter and Exit set and clear the animator bool named at
 * construction, and Update reads horizontal input and applies transitions shared by every state.
 */
using UnityEngine;

public class PlayerState
{
    protected Player player;
    protected PlayerStateMachine stateMachine;
    private string animBoolName;
    public float xInput;
    public PlayerState(Player player, PlayerStateMachine stateMachine, string animBoolName)
    {
        this.player = player;
        this.stateMachine = stateMachine;
        this.animBoolName = animBoolName;
    }
    public virtual void Enter()
    {
        player.anim.SetBool(animBoolName, true);
    }

    // Update is called once per frame
    public virtual void Update()
    {
        xInput = Input.GetAxisRaw("Horizontal");
        // Checked in order: ground jump first, then wall slide, which needs airborne vertical
        // motion and no hit, then hit.
        if (Input.GetKeyDown(KeyCode.Space) && player.IsGroundDectected())
        {
            stateMachine.ChangeState(player.jumpState);
        }
        else if (player.IsWallDectected() && !player.IsGroundDectected() && player.rb.velocity.y != 0 && !player.HitDectected)
        {
            stateMachine.ChangeState(player.wallState);
        }
        else if(player.HitDectected)
            stateMachine.ChangeState(player.hitState);
    }

    public virtual void Exit()
    {
        player.anim.SetBool(animBoolName, false);
    }
}
