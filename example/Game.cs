// The host's part, done in Unity by the editor's scenes: builds the Menu and Main scenes from the
// scripts on the stand-in engine, setting fields as the inspector would.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    public static void Register()
    {
        // Scenes are stored as Actions, so the value of the assignment is dropped; the music comes
        // from Engine.Prefab and stays out of the scene until it is instantiated.
        Engine.scenes["Menu"] = () => new GameObject("Title").AddComponent<LoadGame>().music = Engine.Prefab("Music");
        Engine.scenes["Main"] = BuildMain;
    }

    static GameObject Make(string name, string tag, float x = 0, float y = 0)
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.position = new Vector2(x, y);
        return obj;
    }

    /// <summary>
    /// Prefabs are not in the scene's object list, so tag lookups never find them, but Instantiate
    /// copies the tag set here to every clone.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        var prefab = Engine.Prefab(name);
        prefab.tag = tag;
        return prefab;
    }

    /// <summary>
    /// DeleteIn3 sits on the prefab, so each instantiated copy gets its own instance of it.
    /// </summary>
    static GameObject Effect(string name)
    {
        var effect = Prefab(name);
        effect.AddComponent<DeleteIn3>();
        return effect;
    }

    /// <summary>
    /// Tagged Enemy so that reports and tests count the live copies. After each move, a drag of 5
    /// scales the velocity by 1 - 5/60, about 0.917, so a push fades to about half a percent in 60
    /// frames.
    /// </summary>
    static GameObject Monster(string name, GameObject splat)
    {
        var monster = Prefab(name, "Enemy");
        monster.AddComponent<SpriteRenderer>();
        monster.AddComponent<Rigidbody2D>().drag = 5;
        monster.AddComponent<Collider2D>();
        monster.AddComponent<MonsterController>().splatPrefab = splat;
        return monster;
    }

    static void BuildMain()
    {
        var player = Make("Player", "Player");
        player.AddComponent<SpriteRenderer>();
        var anim = player.AddComponent<Animator>();
        player.AddComponent<Collider2D>();
        // The death effect is a prefab that carries the way back to Menu; the 2 here is seconds,
        // which comes to 120 frames at 60 a second.
        var death = Prefab("DeathEffect");
        var splatter = death.AddComponent<DeathSplatterBehaviour>();
        splatter.mainMenuSceneName = "Menu";
        splatter.timeUntilMenuLoad = 2;
        player.AddComponent<PlayerController>().deathEffect = death;
        // As a child, the hitbox's world position is the player's position plus its own offset, so
        // it follows the player.
        var hitbox = Make("AttackHitbox", "Untagged");
        hitbox.transform.parent = player.transform;
        hitbox.AddComponent<AttackHitboxController>();
        var attack = player.AddComponent<PlayerAttack>();
        attack.anim = anim;
        attack.attackHitBox = hitbox.AddComponent<Collider2D>();
        attack.attackHitBox.isTrigger = true;

        // The hearts sit at x = -8, -7 and -6 on y = 5, each with its own tag so that Report and
        // the tests can find it.
        for (int i = 1; i <= 3; i++)
        {
            var heart = Make("Heart" + i, "Heart" + i, i - 9, 5);
            heart.AddComponent<Animator>();
            heart.AddComponent<Heart>();
        }

        var splat = Effect("Splat");
        var egg = Prefab("Egg", "Egg");
        egg.AddComponent<Animator>();
        egg.AddComponent<Collider2D>().isTrigger = true;
        var eggs = egg.AddComponent<Eggs>();
        eggs.ripeMonsterPrefab = Monster("RipeMonster", splat);
        eggs.rottenMonsterPrefab = Monster("RottenMonster", splat);
        eggs.maxRottenMonsterPrefab = Monster("MaxRottenMonster", splat);
        // The slot formula below gives x = i % 7 * 2 - 6; for example, i = 9 lands at (-2, -3).
        var spawner = Make("EggSpawner", "Untagged").AddComponent<EggSpawningBehaviour>();
        spawner.eggPrefab = egg;
        // Two rows of seven slots, above and below the player's start.
        spawner.spawnLocations = Enumerable.Range(0, 14).Select(i => new Vector2(i % 7 * 2 - 6, i < 7 ? 3 : -3)).ToArray();

        var tank = Make("SoulTank", "SoulTank", 9, 5);
        tank.AddComponent<Animator>();
        var souls = tank.AddComponent<SoulControl>();
        souls.beamPrefab = Effect("Beam");
        souls.scoreText = Make("Score", "Untagged", 9, 4).AddComponent<Text>();

        var transmitter = Make("Transmitter", "Transmitter", 8, 0);
        transmitter.AddComponent<Animator>();
        // A radius of 1 against the player's 0.5 means they touch when their centres are less than
        // 1.5 apart, so on y = 0 that is from x above 6.5.
        transmitter.AddComponent<Collider2D>().radius = 1;
        transmitter.AddComponent<TransmitterController>();
    }

    /// <summary>
    /// Indexed by the player Animator's State integer; 0, the value before any is set, reads as
    /// none.
    /// </summary>
    static readonly string[] facings = { "none", "down", "left", "right", "up" };

    // One line on the state of the game.
    public static string Report()
    {
        var line = $"{Time.time:0.00}s {Engine.scene}";
        if (Engine.scene != "Main")
            return line;
        var player = GameObject.FindGameObjectWithTag("Player");
        if (player == null)
            line += ": player dead";
        else
        {
            Vector2 at = player.transform.position;
            line += $": player at ({at.x:0.00}, {at.y:0.00}) facing {facings[player.GetComponent<Animator>().GetInteger("State")]}";
        }
        // Counts the hearts whose Dead flag is unset; the Animator reads a flag that was never set
        // as false.
        var hearts = Enumerable.Range(1, 3).Count(i => !GameObject.FindGameObjectWithTag("Heart" + i).GetComponent<Animator>().GetBool("Dead"));
        var tank = GameObject.FindGameObjectWithTag("SoulTank").GetComponent<SoulControl>();
        // Newlines in the score text become spaces to keep the report on one line, and ?. leaves
        // the text empty while none has been set.
        return line + $", hearts {hearts}, eggs {GameObject.FindGameObjectsWithTag("Egg").Length}" +
            $", monsters {GameObject.FindGameObjectsWithTag("Enemy").Length}, souls {tank.currentSouls}, score text \"{tank.scoreText.text?.Replace('\n', ' ')}\"";
    }
}
