// The host's part: three scenes in the build list, each the same level built in code, and typed
// keys fed to the frames. A line is the keys held (left, right, space, escape) and how many frames
// (1 if no number); a bare number waits; gizmos draws the rays.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

var keys = new Dictionary<string, KeyCode>
{
    ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["space"] = KeyCode.Space, ["escape"] = KeyCode.Escape,
};
Level.Start();
Console.WriteLine(Level.Report());
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Contains("gizmos"))
    {
        Engine.DrawGizmos();
        continue;
    }
    var frames = words.Select(word => int.TryParse(word, out var n) ? n : 0).FirstOrDefault(n => n > 0, 1);
    var held = words.Where(keys.ContainsKey).Select(word => keys[word]).ToArray();
    for (var i = 0; i < frames; i++)
        Engine.Frame(held);
    Console.WriteLine(Level.Report());
}

/// <summary>The level of every scene: a floor, a wall, spikes, a goal, the player and an E1 on a ledge.</summary>
public static class Level
{
    public const int GroundLayer = 6, PlayerLayer = 7, EnemyLayer = 8;
    public static Player player;
    public static E1 enemy;

    /// <summary>Hands the engine the build list and starts in scene 0.</summary>
    public static void Start()
    {
        Engine.buildList = new Action[] { Build, Build, Build };
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    static void Build()
    {
        Box("floor", -1.5f, -0.5f, 21, 1, GroundLayer);
        Box("wall", 8.5f, 5, 1, 10, GroundLayer);
        // E1's ground, with a ledge at x -5 and a wall at x -12.
        Box("ledge", -8.5f, 1.75f, 7, 0.5f, GroundLayer);
        Box("ledge wall", -12.5f, 2.75f, 1, 2.5f, GroundLayer);
        Box("spikes", -9, 0.25f, 1, 0.5f, 0, "Spikes", true);
        Box("goal", -2, 3.5f, 1, 1, 0, "Finish", true);

        var body = Box("player", 0, 0.5f, 1, 1, PlayerLayer);
        body.AddComponent<Rigidbody2D>();
        Child(body, "sprite", 0, 0).gameObject.AddComponent<Animator>();
        player = body.AddComponent<Player>();
        (player.moveSpeed, player.jumpSpeed, player.wallSpeed, player.groundDistance, player.wallDistance) = (5, 8, 1, 0.1f, 0.1f);
        player.whatIsGround = 1 << GroundLayer;
        (player.ground, player.wall) = (Child(body, "ground", 0, -0.5f), Child(body, "wall", 0.5f, 0));

        var enemyBody = Box("E1", -8, 2.5f, 1, 1, EnemyLayer, "Enemy", true);
        enemyBody.AddComponent<Rigidbody2D>().gravityScale = 0;
        Child(enemyBody, "sprite", 0, 0).gameObject.AddComponent<Animator>();
        enemy = enemyBody.AddComponent<E1>();
        (enemy.moveSpeed, enemy.attackSpeed, enemy.playerDistance, enemy.groundDistance, enemy.wallDistance) = (2, 6, 4, 0.2f, 0.2f);
        (enemy.whatIsPlayer, enemy.whatIsGround) = (1 << PlayerLayer, 1 << GroundLayer);
        enemy.player = Child(enemyBody, "player", 0.5f, 0);
        (enemy.ground, enemy.wall) = (Child(enemyBody, "ground", 0.5f, -0.5f), Child(enemyBody, "wall", 0.5f, 0));
    }

    static GameObject Box(string name, float x, float y, float width, float height, int layer, string tag = "Untagged", bool trigger = false)
    {
        var box = new GameObject(name) { layer = layer, tag = tag };
        box.transform.position = new Vector3(x, y);
        var collider = box.AddComponent<Collider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        return box;
    }

    static Transform Child(GameObject parent, string name, float x, float y)
    {
        var child = new GameObject(name).transform;
        child.SetParent(parent.transform);
        child.localPosition = new Vector3(x, y);
        return child;
    }

    public static string Report()
    {
        Vector3 p = player.transform.position, e = enemy.transform.position;
        Vector2 v = player.rb.velocity, ev = enemy.GetComponent<Rigidbody2D>().velocity;
        return $"scene {SceneManager.GetActiveScene().buildIndex} | {player.stateMachine.currentState.GetType().Name} " +
            $"at ({p.x:0.##}, {p.y:0.##}) velocity ({v.x:0.##}, {v.y:0.##}) facing {player.facingDir} | " +
            $"E1 at ({e.x:0.##}, {e.y:0.##}) velocity ({ev.x:0.##}, {ev.y:0.##}) Attack {enemy.GetComponentInChildren<Animator>().GetBool("Attack")}";
    }
}
