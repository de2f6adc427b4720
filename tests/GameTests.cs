/*
 * Plays the Menu and Main scenes through the engine with xUnit, checking title start, player
 * movement and attack, monster harm, egg spawning and hatching, and soul scoring. Play registers
 * the scene builders once in its static constructor and gives each test helpers: Load clears held
 * keys and rebuilds a scene, and Run holds keys for a span of frames. Finders look objects up by
 * tag or name, and Monster copies the ripe monster prefab into the running scene. The engine's
 * state is static, so each test starts with Load, which empties the object list, and works through
 * it in order.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Plays the example's scenes, holding keys and running frames as the example does.
public abstract class Play
{
    /// <summary>
    /// Runs once, before the first use of Play or any test class, filling Engine.scenes with the
    /// example's builders.
    /// </summary>
    static Play() => Game.Register();

    protected static void Load(string scene)
    {
        // Holding no keys clears both the held and the pressed set, so keys from an earlier test
        // are not carried into the new scene.
        Input.Hold();
        Engine.Load(scene);
    }

    /// <summary>
    /// The keys are held for every one of the frames but count as pressed on the first only, so
    /// Run(1, "jump") gives exactly one press.
    /// </summary>
    protected static void Run(int frames, params string[] keys)
    {
        Input.Hold(keys);
        Engine.Run(frames);
    }

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static T Find<T>(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<T>();
    protected static bool HeartLit(int i) => !Find<Animator>("Heart" + i).GetBool("Dead");
    protected static EggSpawningBehaviour Spawner => GameObject.Find("EggSpawner").GetComponent<EggSpawningBehaviour>();
    protected static GameObject[] All(string tag) => GameObject.FindGameObjectsWithTag(tag);

    protected static MonsterController Monster(float x, float y)
    {
        // Copies the ripe monster prefab reached through the spawner's egg prefab; Instantiate
        // wakes the copy at once and places it in the running scene.
        var monster = Object.Instantiate(Spawner.eggPrefab.GetComponent<Eggs>().ripeMonsterPrefab);
        monster.transform.position = new Vector2(x, y);
        return monster.GetComponent<MonsterController>();
    }

    protected static void Near(Vector2 expected, Vector2 actual, float within = 0.001f) =>
        Assert.True((expected - actual).magnitude < within, $"({actual.x}, {actual.y}) is not near ({expected.x}, {expected.y})");
}

public class TitleTests : Play
{
    [Theory]
    [InlineData("left")]
    [InlineData("jump")]
    public void KeyStartsGameAndMusicIsMadeOnce(string key)
    {
        Load("Menu");
        var music = GameObject.Find("Title").GetComponent<LoadGame>().music;
        // Tagging the prefab carries the tag to every copy, and the prefab itself is outside the
        // scene, so All("Music") below counts copies only.
        music.tag = "Music";
        Run(10);
        Assert.Equal("Menu", Engine.scene);
        // A second Title with the same prefab; the single Music object afterwards shows that the
        // music is made only once.
        new GameObject("Title").AddComponent<LoadGame>().music = music;
        Run(1);
        Assert.Single(All("Music"));
        Run(1, key);
        Assert.Equal("Main", Engine.scene);
    }
}

public class PlayerTests : Play
{
    [Fact]
    public void HeldKeysMoveAtSpeedAndTurnFacing()
    {
        Load("Main");
        // Each step moves 0.5 in 10 frames, that is 3 units a second; the facing codes match
        // Game's table, with 1 for down through 4 for up.
        foreach (var (key, facing, x, y) in new[] { ("down", 1, 0f, -1f), ("left", 2, -1f, 0f), ("right", 3, 1f, 0f), ("up", 4, 0f, 1f) })
        {
            Vector2 start = Player.transform.position;
            Run(10, key);
            Near(start + new Vector2(x, y) * 0.5f, Player.transform.position);
            Assert.Equal(facing, Player.GetComponent<Animator>().GetInteger("State"));
        }
        // With no key held the facing stays at the last one, 4 for up.
        Run(10);
        Assert.Equal(4, Player.GetComponent<Animator>().GetInteger("State"));
        Vector2 before = Player.transform.position;
        // A diagonal still covers only 0.5 in 10 frames, so the two axes are normalised together,
        // and left wins the facing.
        Run(10, "up", "left");
        Assert.Equal(0.5f, ((Vector2)Player.transform.position - before).magnitude, 3);
        Assert.Equal(2, Player.GetComponent<Animator>().GetInteger("State"));
    }

    [Fact]
    public void JumpAttacksOnFacingSideUntilCooldown()
    {
        Load("Main");
        var hitbox = Player.GetComponent<PlayerAttack>().attackHitBox;
        // The hitbox sits 0.5 from the player on the side it faces.
        foreach (var (key, x, y) in new[] { ("down", 0f, -0.5f), ("left", -0.5f, 0f), ("right", 0.5f, 0f), ("up", 0f, 0.5f) })
        {
            Run(1, key);
            Run(1, "jump");
            Assert.True(hitbox.enabled);
            Near((Vector2)Player.transform.position + new Vector2(x, y), hitbox.transform.position);
            Run(10);
            // A press 11 frames after the first still shows the hitbox on the first side while
            // down is held, and 4 frames later it is off.
            Run(1, "down", "jump");
            Assert.True(hitbox.enabled);
            Near((Vector2)Player.transform.position + new Vector2(x, y), hitbox.transform.position);
            Run(4);
            Assert.False(hitbox.enabled);
        }
    }

    [Fact]
    public void HitboxDamagesMonstersAndHarvestsEggs()
    {
        Load("Main");
        Run(1, "right");
        // With the player facing right, the hitbox is at (0.5, 0); its radius 0.5 plus the
        // monster's 0.5 exceeds the 0.5 gap, so they touch.
        var monster = Monster(1, 0);
        Run(1, "jump");
        Assert.True(monster.hit);

        Spawner.SpawnEgg();
        var egg = All("Egg").Last();
        egg.transform.position = new Vector2(-1, 0);
        // ripeMin 0 lets the egg be harvested at once; it leaves the scene at the end of the frame
        // after the hit, because destruction waits for the frame's end.
        egg.GetComponent<Eggs>().ripeMin = 0;
        Run(20, "left");
        Run(1, "jump");
        Run(1);
        Assert.DoesNotContain(egg, All("Egg"));
    }

    [Fact]
    public void MonsterTouchHurtsUnlessFreshOrPlayerInvulnerable()
    {
        Load("Main");
        Run(1);
        // At 0.6 apart the circles overlap, since 0.6 is under 1.0, yet 30 frames later heart 3 is
        // still lit: a fresh monster does no harm.
        var monster = Monster(0.6f, 0);
        Run(30);
        Assert.True(HeartLit(3));

        var other = Monster(5, 0);
        Run(50);
        // This monster has waited 50 frames before it is moved into touch, so this time the player
        // is hurt.
        other.transform.position = new Vector2(0.6f, 0);
        Run(1);
        Assert.False(HeartLit(3));
        Assert.True(Player.GetComponent<PlayerController>().invulnerable);
        var sprite = Player.GetComponent<SpriteRenderer>();
        bool shown = sprite.enabled;
        Run(1);
        Assert.NotEqual(shown, sprite.enabled);

        // Moving the first monster away and back makes a new touch; heart 2 stays lit because the
        // player is still invulnerable.
        monster.transform.position = new Vector2(3, 0);
        Run(1);
        monster.transform.position = new Vector2(0.6f, 0);
        Run(1);
        Assert.True(HeartLit(2));
    }

    [Fact]
    public void ThirdHurtKillsAndMenuFollows()
    {
        Load("Main");
        Run(1);
        var monster = Monster(5, 0);
        var player = Player.GetComponent<PlayerController>();
        // Damage is dealt directly; the player is removed only at the end of the next frame.
        player.TakeDamage();
        player.TakeDamage();
        Run(1);
        Assert.NotNull(Player);
        Vector2 at = Player.transform.position;
        player.TakeDamage();
        Run(1);
        Assert.Null(Player);
        Assert.False(monster.enabled);
        Near(at, GameObject.Find("DeathEffect(Clone)").transform.position);
        // Menu follows between 117 and 127 frames after the killing frame, which is about the 2
        // seconds Game gives the death effect.
        Run(115);
        Assert.Equal("Main", Engine.scene);
        Run(10);
        Assert.Equal("Menu", Engine.scene);
    }
}

public class EggTests : Play
{
    static Vector2[] Places() => All("Egg").Select(e => (Vector2)e.transform.position).ToArray();

    [Fact]
    public void EggsRiseToMinimumStayUnderMaximumOnFreeSlots()
    {
        Load("Main");
        // Four frames in there are 4 eggs, and for the next 500 frames the count stays between 4
        // and 8.
        Run(4);
        Assert.Equal(4, All("Egg").Length);
        for (int i = 0; i < 500; i++)
        {
            Run(1);
            Assert.InRange(All("Egg").Length, 4, 8);
        }
        // With both limits at 14, every one of the 14 slots holds one egg.
        Spawner.minEggs = Spawner.maxEggs = 14;
        Run(10);
        Assert.Equal(Spawner.spawnLocations.OrderBy(p => p.x).ThenBy(p => p.y), Places().OrderBy(p => p.x).ThenBy(p => p.y));

        var egg = All("Egg")[0];
        Vector2 slot = egg.transform.position;
        var eggs = egg.GetComponent<Eggs>();
        // With every time at zero the egg hatches at once, and its slot is filled again, so the
        // count returns to 14.
        eggs.ripeMin = eggs.ripeMax = eggs.rotten = 0;
        Run(2);
        Assert.DoesNotContain(egg, All("Egg"));
        Assert.Contains(slot, Places());
        Assert.Equal(14, All("Egg").Length);
    }

    [Fact]
    public void EggRipensWithTimeAndHatchesWhenRotten()
    {
        Load("Main");
        Run(1);
        var egg = All("Egg")[0];
        var anim = egg.GetComponent<Animator>();
        Vector2 above = (Vector2)egg.transform.position + new Vector2(0, 1);
        // The frame counts add up: state 0 at frame 236, 1 by 248, and 2 by 368 and still at 596;
        // 8 frames later the egg is gone and a MaxRottenMonster stands about one unit above its
        // place.
        foreach (var (frames, state) in new[] { (235, 0), (12, 1), (120, 2), (228, 2) })
        {
            Run(frames);
            Assert.Equal(state, anim.GetInteger("State"));
        }
        Run(8);
        Assert.DoesNotContain(egg, All("Egg"));
        Assert.Contains(All("Enemy"), m => m.name == "MaxRottenMonster(Clone)" && ((Vector2)m.transform.position - above).magnitude < 0.2f);
    }

    [Fact]
    public void HarvestHatchesByStateAndFreshEggIgnoresIt()
    {
        Load("Main");
        Run(5);
        var eggs = All("Egg").Select(e => e.GetComponent<Eggs>()).ToArray();
        // eggs[0] stays fresh, eggs[1] is ripe and eggs[2] is rotten, so harvesting the three
        // makes a ripe and a rotten monster and leaves the fresh egg in place.
        eggs[1].ripeMin = 0;
        eggs[2].ripeMin = eggs[2].ripeMax = 0;
        Run(1);
        foreach (var egg in eggs.Take(3))
            egg.Harvest();
        Assert.Equal(new[] { "RipeMonster(Clone)", "RottenMonster(Clone)" }, All("Enemy").Select(m => m.name));
        Near((Vector2)eggs[1].transform.position + new Vector2(0, 1), All("Enemy")[0].transform.position);
        Run(1);
        Assert.Equal(new[] { true, false, false }, eggs.Take(3).Select(e => All("Egg").Contains(e.gameObject)));
    }
}

public class MonsterTests : Play
{
    [Fact]
    public void MonsterChasesFlashesWhenHitAndDiesIntoSoulAndSplat()
    {
        Load("Main");
        Run(1);
        var monster = Monster(3, 0);
        // Starting 3 units from the player, the monster covers one unit in 60 frames, so it chases
        // at 1 unit a second.
        Run(60);
        Near(new Vector2(2, 0), monster.transform.position, 0.02f);

        monster.TakeDamage();
        // The hit pushes the monster away from the player, toward positive x.
        Assert.True(monster.GetComponent<Rigidbody2D>().velocity.x > 0);
        Run(1);
        Assert.False(monster.sprite.enabled);
        Run(15);
        Assert.True(monster.sprite.enabled);
        Assert.False(monster.hit);

        Vector2 at = monster.transform.position;
        // The second hit kills the monster: it adds one soul and leaves a splat where it stood.
        monster.TakeDamage();
        Run(1);
        Assert.Empty(All("Enemy"));
        Assert.Equal(1, Find<SoulControl>("SoulTank").currentSouls);
        Near(at, GameObject.Find("Splat(Clone)").transform.position);
    }
}

public class ScoreTests : Play
{
    [Fact]
    public void TransmitterTurnsSoulsIntoScore()
    {
        Load("Main");
        Run(1);
        var tank = Find<SoulControl>("SoulTank");
        var transmitter = Find<Animator>("Transmitter");
        // 140 frames at 3 units a second carry the player to x = 7, within 1.5 of the transmitter,
        // but with no souls there is no shot.
        Run(140, "right");
        Assert.False(transmitter.GetBool("Shoot"));
        Assert.Equal("Souls:\n0", tank.scoreText.text);

        // Walking back to x = 6 ends the touch, so the next approach sends a fresh trigger.
        Run(20, "left");
        for (int i = 0; i < 3; i++)
            tank.gainSoul();
        Run(20, "right");
        Assert.True(transmitter.GetBool("Shoot"));
        Assert.False(transmitter.GetBool("Big"));
        Assert.Equal("Souls:\n3", tank.scoreText.text);
        Assert.Equal(0, tank.currentSouls);
        Assert.NotNull(GameObject.Find("Beam(Clone)"));

        Run(20, "left");
        // After a hurt turns heart 3 off, a shot of 12 souls lights it again, sets Big and brings
        // the score to 13.
        Player.GetComponent<PlayerController>().TakeDamage();
        for (int i = 0; i < 12; i++)
            tank.gainSoul();
        Run(20, "right");
        Assert.True(transmitter.GetBool("Big"));
        Assert.Equal("Souls:\n13", tank.scoreText.text);
        Assert.True(HeartLit(3));
    }

    [Fact]
    public void HeartKillAndReviveSetDeadFlag()
    {
        Load("Main");
        Run(1);
        var heart = Find<Heart>("Heart1");
        // Kill and revive change the Dead flag at once, without running a frame.
        heart.kill();
        Assert.True(HeartLit(2) && !HeartLit(1));
        heart.revive();
        Assert.True(HeartLit(1));
    }
}
