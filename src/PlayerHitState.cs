using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHitState : PlayerState
{
    public PlayerHitState(Player player, PlayerStateMachine stateMachine, string animBoolName) : base(player, stateMachine, animBoolName)
    {
    }
    public override void Enter()
    {
        base.Enter();
        player.SetVelocity(0, 0);
        // Restarts the level; the reloaded scene has a new player that is not hit.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
}
