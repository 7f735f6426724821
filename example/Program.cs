// The start: lays out the scene, then plays a 1/50 s frame for each line of standard input:
// the keys held, by KeyCode name, and MouseX=n MouseY=n.
using System;
using System.Linq;
using TMPro;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Set by Build and read by Play and the tests; each new Build replaces it with a fresh player.
    /// </summary>
    public static GameObject player;
    public static ScoreTextDisplayer board;
    /// <summary>
    /// The camera object, a child of the player; its forward vector is what Play reports as the
    /// look direction.
    /// </summary>
    static GameObject eye;

    public static void Main()
    {
        Build();
        // The loop stops when ReadLine returns null at the end of input; each line plays one
        // frame, blank lines included, numbered from 1.
        for (var frame = 1; Console.ReadLine() is { } line; frame++)
        {
            Console.WriteLine($"frame {frame}: {Play(line)}");
        }
    }

    static GameObject Make(string name, float y = 0, float z = 0, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        // x is always 0, so every object made here sits on the y–z plane of its parent, or of the
        // world when parent is null.
        g.transform.localPosition = new Vector3(0, y, z);
        return g;
    }

    // A tagged box is a trigger.
    static GameObject Box(GameObject g, float width, float height, string triggerTag = null)
    {
        var box = g.AddComponent<Collider>();
        box.size = new Vector3(width, height, width);
        // The tag is always overwritten, with null when no trigger tag is given, so an untagged
        // box stays solid.
        box.isTrigger = (g.tag = triggerTag) != null;
        return g;
    }

    public static void Build()
    {
        // Ground is 1 high and centred at y 0, so its top is at 0.5; the 2-high player at y 1.5
        // has its bottom at 0.5 and starts resting on it.
        var ground = Box(Make("Ground"), 1000, 1);
        player = Box(Make("Player", 1.5f), 1, 2);
        // As a child, the camera follows the player: 1.5 + 0.6 puts it at world y 2.1.
        eye = Make("Camera", 0.6f, 0, player);
        var wand = Make("Wand", -0.3f, 0.8f, eye);
        // The kill box is a child of the player and moves with it; being 2 wide, it reaches 1 unit
        // to each side of the player's centre.
        var killBox = Box(Make("KillBox", 0, 0, player), 2, 3, "KillBox");

        // The bolt and the enemy are templates: Scene.Load below is not given them, so they get no
        // messages and are not counted, and only copies made by Instantiate join the scene.
        var bolt = Box(Make("Bolt"), 0.2f, 0.2f, "PlayerBullet");
        bolt.AddComponent<Rigidbody>().useGravity = false;
        var bullet = bolt.AddComponent<BulletScript>();
        // Instantiate repoints fields that hold the original object, so each copy's self refers to
        // that copy.
        bullet.self = bolt;
        bullet.speed = 40;
        var enemy = Box(Make("Enemy"), 1, 1);
        enemy.AddComponent<EnemyScript>().self = enemy;
        enemy.AddComponent<EnemyMoveScript>();

        player.AddComponent<Rigidbody>();
        var movement = player.AddComponent<Movement>();
        movement.character = player;
        movement.playerCamera = eye.AddComponent<Camera>();
        movement.baseSpeed = 5;
        movement.sprintSpeed = 10;
        var shoot = player.AddComponent<Shoot>();
        shoot.bolt = bolt;
        shoot.wand = wand.transform;
        shoot.zap = player.AddComponent<AudioSource>();

        var text = Make("ScoreTextObject");
        board = text.AddComponent<ScoreTextDisplayer>();
        board.scoreText = text.AddComponent<TextMeshProUGUI>();
        board.timerText = text.AddComponent<TextMeshProUGUI>();
        board.win = Make("Win");
        board.lose = Make("Lose");
        board.pause = Make("PauseMenu");
        board.timeRemaining = 60;
        var manager = Make("GameManager");
        manager.AddComponent<GameManager>().pauseMenu = board.pause;
        var summon = manager.AddComponent<EnemySummon>();
        summon.enemy = enemy;
        summon.player = player;
        Scene.Load(ground, player, eye, wand, killBox, text, board.win, board.lose, board.pause, manager);
    }

    public static string Play(string line)
    {
        // Both are cleared for each line, so a key is held only on lines that name it; Scene.Frame
        // keeps the previous set for key-down and key-up checks.
        Input.held.Clear();
        Input.axes.Clear();
        foreach (var word in line.Split(' '))
        {
            var axis = word.Split('=');
            // A word with one '=' is an axis: MouseX=45 sets axis "Mouse X" to 45, and a value
            // that is not a number throws FormatException. Other words are key names; unknown
            // ones, and the empty words from repeated spaces, are ignored.
            if (axis.Length == 2) Input.axes[axis[0].Replace("Mouse", "Mouse ")] = float.Parse(axis[1]);
            else if (Enum.TryParse(word, out KeyCode key)) Input.held.Add(key);
        }
        Scene.Frame(0.02f);
        return $"player {Show(player.transform.position)} looking {Show(eye.transform.forward)}"
            + $" score {board.scoreText.text} time {board.timerText.text} enemies {Count("Enemy")} bolts {Count("Bolt")}"
            + $" zaps {player.GetComponent<AudioSource>().plays} pause {On(board.pause)} win {On(board.win)} lose {On(board.lose)}";
    }

    static string Show(Vector3 v) => $"({v.x:F2}, {v.y:F2}, {v.z:F2})";
    /// <summary>
    /// Only active objects count, so an enemy switched off but not yet removed from Scene.objects
    /// is left out.
    /// </summary>
    static int Count(string name) => Scene.objects.Count(g => g.name == name && g.activeSelf);
    static string On(GameObject g) => g.activeSelf ? "on" : "off";
}
