/*
 * Checks the game scripts end to end. Each test seeds Random and rebuilds the scene with Load,
 * then drives it with Run, which holds the given keys for some frames and then releases them.
 * Controlled, Drop and SteerOff find the block still in ControllMode 1 and play it until it lands
 * or falls past the ground. Objects are read by name after whole frames, so values reflect a
 * frame's full Start, physics and Update order.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The jobs, played through SampleScene as example/ builds it and the stand-in's frame loop.</summary>
public class JobTests
{
    // Seeds whose first block is of type 0, 1 or 3; seed 251 rolls ice at the first landing, stone at the second.
    const int Type0 = 1, Type1 = 3, Type3 = 2, IceRoll = 251;

    /// <summary>
    /// Seeding comes before the load so that every block roll in the scene follows the seed. The
    /// single frame runs Start, which spawns the first block.
    /// </summary>
    static void Load(int seed)
    {
        Random.InitState(seed);
        Engine.scenes["SampleScene"] = SampleScene.Build;
        SceneManager.LoadScene("SampleScene");
        Run(1);
    }

    /// <summary>
    /// Each key is down only in the first of the frames. The release at the end lets the next Run
    /// press the same key anew.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys)
    {
        Input.SetKeys(keys);
        for (var i = 0; i < frames; i++) Engine.Frame();
        Input.SetKeys();
    }

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// Mode 1 is the block under the player's control. The assertions show landed blocks in mode 0,
    /// 2 for stone and 3 for ice.
    /// </summary>
    static BlockControll[] Controlled() => Object.FindObjectsOfType<BlockControll>().Where(b => b.ControllMode == 1).ToArray();

    static LineRenderer Line => Find<LineRenderer>("LineRender");

    // Holds S until the controlled block lands.
    static BlockControll Drop()
    {
        // Single insists on exactly one controlled block. The loop then presses S afresh each
        // frame, since Run releases it after every frame.
        var block = Controlled().Single();
        while (block.ControllMode == 1) Run(1, KeyCode.S);
        return block;
    }

    static void SteerOff()
    {
        // Thirteen separate presses push the block past the ground's right end at x 5, so it falls
        // to the DeadZone.
        for (var i = 0; i < 13; i++) Run(1, KeyCode.D);
        Drop();
    }

    [Theory]
    [InlineData(Type0, 0.25f)]
    [InlineData(Type3, 0f)]
    public void StartSpawnsTheFirstBlockAndShowsTheNext(int seed, float x)
    {
        Load(seed);
        var spawner = Find<SpawnScript>("SpawnBlocks");
        var block = Controlled().Single();
        Assert.Equal(3, Find<Lives>("LiveManager").lives);
        Assert.Equal("Block" + spawner.selectedBlock + "(Clone)", block.gameObject.name);
        Assert.Equal(x, block.transform.position.x);
        Assert.Equal("Block" + spawner.nextBlock, Find<UiDataDisplay>("DataManager").nextBlockDisplay.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void KeysMoveTheBlockAndSSpeedsItsFall()
    {
        Load(Type0);
        var block = Controlled().Single().transform;
        Run(1, KeyCode.D);
        Run(1, KeyCode.RightArrow);
        Run(1, KeyCode.A);
        Assert.Equal(0.75f, block.position.x);
        // After 100 frames, the control drag of 5 has brought the fall to its terminal speed, 9.81
        // / 5 = 1.962 per second. So both 10-frame spans start from the same speed, and their 0.8
        // difference comes from DownArrow.
        Run(100);
        var y = block.position.y;
        Run(10, KeyCode.DownArrow);
        var pressed = y - block.position.y;
        y = block.position.y;
        Run(10);
        Assert.Equal(0.8f, pressed - (y - block.position.y), 2);
    }

    [Theory]
    [InlineData(Type0, 0.25f, 2f)]
    [InlineData(Type1, 0.25f, 1f)]
    [InlineData(Type3, 0f, 1f)]
    public void QTurnsTheBlockShiftsItAndSwapsTheGuideWidth(int seed, float shift, float width)
    {
        Load(seed);
        var block = Controlled().Single().transform;
        var x = block.position.x;
        // The guide's width matches the turned block's width, since the collider swaps its sides.
        // Type 0's 0.5 by 2 becomes 2 wide, while types 1 and 3 become 1 wide.
        Run(1, KeyCode.Q);
        Assert.Equal(90, block.eulerAngles.z);
        Assert.Equal(x + shift, block.position.x);
        Assert.Equal(width, Line.startWidth);
    }

    [Fact]
    public void GuideLineFollowsTheBlockAsWideAsIt()
    {
        Load(Type1);
        Run(1, KeyCode.D);
        // After one frame without keys, the guide runs from y 20 to -30 at the block's x and is
        // 1.5 wide, which is type 1's width.
        Run(1);
        var x = Controlled().Single().transform.position.x;
        Assert.Equal((x, 20f), (Line.GetPosition(0).x, Line.GetPosition(0).y));
        Assert.Equal((x, -30f), (Line.GetPosition(1).x, Line.GetPosition(1).y));
        Assert.Equal(1.5f, Line.endWidth);
    }

    [Fact]
    public void LandingTurnsTheBlockNormalAndSpawnsTheNextWithItsRoll()
    {
        Load(IceRoll);
        var spawner = Find<SpawnScript>("SpawnBlocks");
        var next = spawner.nextBlock;
        // The first landing takes the plain mode 0 with layer 7, and the spawner's shown next
        // block becomes the selected one.
        var first = Drop();
        Assert.Equal((0, 7, 1f, 0f), (first.ControllMode, first.gameObject.layer, first.GetComponent<Rigidbody2D>().gravityScale, first.GetComponent<Rigidbody2D>().drag));
        Assert.Equal(next, spawner.selectedBlock);
        Assert.True(spawner.isIce);
        // The ice rolled at the first landing marks the second block, which lands as mode 3 with
        // the Ice material. The third block, after the stone roll, lands as mode 2.
        var second = Drop();
        Assert.Equal(3, second.ControllMode);
        Assert.Equal("Ice", second.GetComponent<Collider2D>().sharedMaterial.name);
        Assert.Single(Controlled());
        Assert.Equal(2, Drop().ControllMode);
    }

    [Fact]
    public void ABlockInTheDeadZoneIsDestroyedAndCostsALife()
    {
        Load(Type0);
        var block = Controlled().Single();
        SteerOff();
        Assert.Equal(2, Find<Lives>("LiveManager").lives);
        Assert.DoesNotContain(block, Object.FindObjectsOfType<BlockControll>());
        Assert.Single(Controlled());
    }

    [Fact]
    public void HeightIsTheHighestLandedTopAbove6AndAHalfBelow()
    {
        Load(Type0);
        Assert.Equal(0f, Find<HeightChecker>("HeightDetection").currentHeight);
        Drop();
        // A type 0 block lands upright, 2 high, on the ground's top at -6.5. Its top at -4.5 plus
        // 6.5 gives height 2, read one frame later.
        Run(1);
        Assert.Equal(2f, Find<HeightChecker>("HeightDetection").currentHeight, 2);
    }

    [Fact]
    public void Height16HeldFor4SecondsWinsWithACountdownAndStopsSpawning()
    {
        Load(Type0);
        var data = Find<DataScript>("DataManager");
        var winText = Find<UiDataDisplay>("DataManager").winText;
        while (data.currentHeight < 16) Drop();
        var shown = "";
        while (!data.hasWon)
        {
            Run(1);
            if (!winText.gameObject.activeSelf) continue;
            // winDelay counts the seconds held at 16. The countdown shows 3 in the first second,
            // down to 0 in the fourth.
            Assert.Equal(data.winDelay >= 3 ? "0" : data.winDelay >= 2 ? "1" : data.winDelay >= 1 ? "2" : "3", winText.text);
            if (!shown.EndsWith(winText.text)) shown += winText.text;
        }
        Assert.Equal("3210", shown);
        Assert.Equal(4f, data.winDelay, 1);
        Assert.True(Find<BtnLogic>("Menu").winScreen.gameObject.activeSelf);
        var blocks = Object.FindObjectsOfType<BlockControll>().Length;
        // Spawning has stopped: landing the last block adds no new block within ten frames.
        Drop();
        Run(10);
        Assert.Equal(blocks, Object.FindObjectsOfType<BlockControll>().Length);
    }

    [Fact]
    public void NoLivesLeftRemovesTheBlockAndOpensTheEndScreen()
    {
        Load(Type0);
        SteerOff();
        SteerOff();
        SteerOff();
        Run(1);
        Assert.Empty(Controlled());
        var menu = Find<BtnLogic>("Menu");
        Assert.True(menu.endScreen.gameObject.activeSelf);
        Assert.False(menu.winScreen.gameObject.activeSelf);
        Assert.Equal("FinalHeight: \n0 / 16", Find<UiDataDisplay>("DataManager").endScrHeight.text);
        Assert.Null(GameObject.Find("LineRender"));
    }

    [Fact]
    public void TextShowsTheBlockStatsAndHeight()
    {
        Load(Type0);
        Run(1);
        Assert.Equal("x: 0\n y: 15\n mass: 1\n friction: 0.5\n Height: 0", Find<UiDataDisplay>("DataManager").dataText.text);
    }

    [Fact]
    public void ANewBlockDissolvesInAndTakesTheIceFlag()
    {
        Load(Type0);
        var block = Controlled().Single();
        var material = (Material)typeof(DissolveEffect).GetField("material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(block.GetComponent<DissolveEffect>());
        var properties = new MaterialPropertyBlock();
        block.GetComponent<Renderer>().GetPropertyBlock(properties);
        // The shared material stays at 1, while the block's own property block has already fallen
        // to 0.98 after one frame.
        Assert.Equal((1f, 0.98f), (material.GetFloat("_DissolveAmount"), properties.GetFloat("_DissolveAmount")));
        // Setting the flag after the spawn still reaches the block. Once it has fully dissolved
        // in, its property block shows _IsIce at 1.
        Find<SpawnScript>("SpawnBlocks").isIce = true;
        Run(50);
        block.GetComponent<Renderer>().GetPropertyBlock(properties);
        Assert.Equal((0f, 1f, 0f), (properties.GetFloat("_DissolveAmount"), properties.GetFloat("_IsIce"), properties.GetFloat("_IsStone")));
    }

    [Fact]
    public void StartLoadsTheSceneAnewAndQuitEnds()
    {
        Load(Type0);
        var block = Controlled().Single();
        Find<Lives>("LiveManager").LoseLive();
        var menu = Find<BtnLogic>("Menu");
        menu.StartBtn();
        // A frame after the reload runs the new scene's Start, so lives are 3 again and a fresh
        // block is under control.
        Run(1);
        Assert.Equal(3, Find<Lives>("LiveManager").lives);
        Assert.NotSame(block, Controlled().Single());
        menu.Quit();
        Assert.True(Engine.quit);
    }

    // A landed column beside the falling block whose top reads height 16.
    static GameObject Tower()
    {
        // Layer 7 is the landed blocks' layer, and with no Rigidbody2D the column stays put. Its
        // top is at 1.5 + 8 = 9.5, and 9.5 + 6.5 = 16.
        var tower = new GameObject("Tower") { layer = 7 };
        tower.transform.position = new Vector3(3, 1.5f, 0);
        tower.AddComponent<BoxCollider2D>().size = new Vector2(1, 16);
        return tower;
    }

    [Fact]
    public void Landing_IceBeforeStoneAndEachModesPhysics()
    {
        Load(Type0);
        var spawner = Find<SpawnScript>("SpawnBlocks");
        // With both rolls set, the block lands as ice, so ice is checked before stone.
        spawner.isIce = spawner.isStone = true;
        var ice = Drop().GetComponent<Rigidbody2D>();
        spawner.isIce = false;
        spawner.isStone = true;
        var stone = Drop().GetComponent<Rigidbody2D>();
        var control = Controlled().Single().GetComponent<Rigidbody2D>();
        Assert.Equal((3, 7, "Ice", 1f, 0f, false), (ice.GetComponent<BlockControll>().ControllMode, ice.gameObject.layer, ice.GetComponent<Collider2D>().sharedMaterial.name, ice.gravityScale, ice.drag, ice.freezeRotation));
        Assert.Equal((2, 7, "Stone", 0f, 100000f, 1000000f, true), (stone.GetComponent<BlockControll>().ControllMode, stone.gameObject.layer, stone.GetComponent<Collider2D>().sharedMaterial.name, stone.gravityScale, stone.mass, stone.drag, stone.freezeRotation));
        Assert.Equal((6, "Control", 1f, 5f, true), (control.gameObject.layer, control.GetComponent<Collider2D>().sharedMaterial.name, control.gravityScale, control.drag, control.freezeRotation));
    }

    [Fact]
    public void Spawn_NoSecondBlockWithinATenthOfASecond()
    {
        Load(Type0);
        var spawner = Find<SpawnScript>("SpawnBlocks");
        Drop();
        var next = spawner.nextBlock;
        // Called right after the landing spawn, this adds no block and leaves the next type
        // unchanged. Six frames later, at 0.12 seconds, the same call does spawn a block.
        spawner.SpawnRandomBlock();
        Assert.Equal(2, Object.FindObjectsOfType<BlockControll>().Length);
        Assert.Equal(next, spawner.nextBlock);
        Run(6);
        spawner.SpawnRandomBlock();
        Assert.Equal(3, Object.FindObjectsOfType<BlockControll>().Length);
    }

    [Fact]
    public void Lives_OneLossPerTwoSecondGrace()
    {
        Load(Type0);
        var lives = Find<Lives>("LiveManager");
        lives.LoseLive();
        // 90 frames are 1.8 seconds, inside the two-second grace, so this loss is ignored. 20 more
        // frames make 2.2 seconds, and the next loss counts.
        Run(90);
        lives.LoseLive();
        Assert.Equal(2, lives.lives);
        Run(20);
        lives.LoseLive();
        Assert.Equal(1, lives.lives);
    }

    [Fact]
    public void Win_TimerResetsBelow16AndNeedsALife()
    {
        Load(Type0);
        var data = Find<DataScript>("DataManager");
        var tower = Tower();
        // 100 frames are 2 seconds at height 16. Deactivating the tower drops the height below 16,
        // and the timer goes back to 0.
        Run(100);
        Assert.True(data.winDelay > 1);
        tower.SetActive(false);
        Run(2);
        Assert.Equal(0f, data.winDelay);
        tower.SetActive(true);
        Find<Lives>("LiveManager").lives = 0;
        // With no lives left, 250 frames, which is 5 seconds at height 16, still bring no win.
        Run(250);
        Assert.False(data.hasWon);
        Assert.True(Find<BtnLogic>("Menu").endScreen.gameObject.activeSelf);
    }

    [Fact]
    public void Screens_WinScreenOverTheEndScreen()
    {
        Load(Type0);
        Find<Lives>("LiveManager").lives = 0;
        Find<DataScript>("DataManager").hasWon = true;
        Run(1);
        var menu = Find<BtnLogic>("Menu");
        Assert.True(menu.winScreen.gameObject.activeSelf);
        Assert.False(menu.endScreen.gameObject.activeSelf);
    }
}
