// The host's part, what Unity's player does for the scripts: builds SampleScene in code, runs the frames
// with the keys that each line of standard input holds and prints what the UI shows.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>SampleScene as the scripts look it up: objects by name, four block prefabs, ground, DeadZone and UI.</summary>
public static class SampleScene
{
    /// <summary>
    /// Runs inside SceneManager.LoadScene. A behaviour's Awake runs as soon as it is added, before
    /// later objects of the scene exist, while Start comes only with the first Engine.Frame.
    /// </summary>
    public static void Build()
    {
        new GameObject("LiveManager").AddComponent<Lives>();
        var line = new GameObject("LineRender");
        line.AddComponent<LineRenderer>();
        line.AddComponent<LineRenderController>().positions = new[] { new GameObject("LineTop").transform, new GameObject("LineBottom").transform };
        var data = new GameObject("DataManager");
        data.AddComponent<DataScript>();
        var ui = data.AddComponent<UiDataDisplay>();
        ui.dataText = Text("DataText");
        ui.winText = Text("WinText");
        ui.endScrHeight = Text("EndScreenHeight");
        ui.nextBlockDisplay = new GameObject("NextBlockDisplay");
        ui.nextBlockDisplay.AddComponent<SpriteRenderer>();
        // The sprites are named Block0 to Block3, one per block type, so Show prints Block2 when
        // type 2 is next.
        ui.nextBlockDisplaySprites = Enumerable.Range(0, 4).Select(type => new Sprite { name = "Block" + type }).ToArray();
        new GameObject("HeightDetection").AddComponent<HeightChecker>();
        // The ground is 10 wide and 1 high at y -7, so its top is at -6.5 and it spans x -5 to 5.
        // The DeadZone lies well below it.
        Box("Ground", new Vector3(0, -7, 0), new Vector2(10, 1));
        Box("DeadZone", new Vector3(0, -13, 0), new Vector2(100, 2)).tag = "DeadZone";

        // Block prefabs, index = type, kept out of play until Instantiate.
        var sizes = new[] { new Vector2(0.5f, 2), new Vector2(1.5f, 1), new Vector2(1.5f, 1), new Vector2(1, 1) };
        // Every block prefab shares these three materials, and so does each clone, since
        // Instantiate copies references.
        var materials = new[] { "Control", "Stone", "Ice" }.Select(name => new PhysicsMaterial2D { name = name }).ToArray();
        var dissolve = new Material { name = "Dissolve" };
        var blocks = new GameObject[sizes.Length];
        for (var type = 0; type < blocks.Length; type++)
        {
            blocks[type] = Box("Block" + type, new Vector3(), sizes[type]);
            // The prefab is made inactive before its behaviours are added. AddComponent wakes
            // behaviours only on an active object, and inactive objects are left out of Find,
            // FindObjectsOfType and the physics step, so only clones take part.
            blocks[type].SetActive(false);
            blocks[type].AddComponent<Rigidbody2D>();
            blocks[type].AddComponent<SpriteRenderer>().sprite = ui.nextBlockDisplaySprites[type];
            blocks[type].AddComponent<BlockControll>().pMaterials = materials;
            // The dissolve material sits in a private field, so it is set by reflection. All
            // blocks share this one Material.
            typeof(DissolveEffect).GetField("material", BindingFlags.NonPublic | BindingFlags.Instance)
                .SetValue(blocks[type].AddComponent<DissolveEffect>(), dissolve);
        }
        var spawner = new GameObject("SpawnBlocks");
        spawner.transform.position = new Vector3(0, 15, 0);
        spawner.AddComponent<SpawnScript>().blocks = blocks;

        var menu = new GameObject("Menu").AddComponent<BtnLogic>();
        menu.winScreen = Screen("WinScreen");
        menu.endScreen = Screen("EndScreen");
    }

    static TextMeshProUGUI Text(string name) => new GameObject(name).AddComponent<TextMeshProUGUI>();

    /// <summary>
    /// Screens start inactive, so Show prints WIN SCREEN or END SCREEN only once a script activates
    /// one.
    /// </summary>
    static Canvas Screen(string name)
    {
        var screen = new GameObject(name).AddComponent<Canvas>();
        screen.gameObject.SetActive(false);
        return screen;
    }

    static GameObject Box(string name, Vector3 position, Vector2 size)
    {
        var box = new GameObject(name);
        box.transform.position = position;
        box.AddComponent<BoxCollider2D>().size = size;
        return box;
    }
}

public static class Program
{
    public static void Main()
    {
        Engine.scenes["SampleScene"] = SampleScene.Build;
        SceneManager.LoadScene("SampleScene");
        // Running one frame lets every behaviour's Start run and the first block spawn before the
        // first Show.
        Engine.Frame();
        Show();
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null; )
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The menu is looked up anew for each line, because start loads the scene again and
            // replaces every object.
            var menu = GameObject.Find("Menu").GetComponent<BtnLogic>();
            if (line.Trim() == "quit")
            {
                menu.Quit();
                continue;
            }
            if (line.Trim() == "start")
            {
                menu.StartBtn();
                Engine.Frame();
            }
            else
            {
                KeyCode[] keys;
                try
                {
                    // Words starting with a digit are skipped here because they are the frame
                    // count. The rest are key names in any case, and an unknown name throws
                    // ArgumentException.
                    keys = words.Where(w => !char.IsDigit(w[0])).Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
                }
                catch (ArgumentException)
                {
                    Console.WriteLine("keys: " + string.Join(" ", Enum.GetNames<KeyCode>()) + ", then a frame count; start; quit");
                    continue;
                }
                Input.SetKeys(keys);
                // A trailing number is the frame count: "s 20" holds S for 20 frames, while "a" or
                // an empty line runs one frame.
                var frames = words.Length > 0 && char.IsDigit(words[^1][0]) ? int.Parse(words[^1]) : 1;
                for (var i = 0; i < frames; i++) Engine.Frame();
                // Keys are held through all the frames but are down only in the first. Releasing
                // them here lets the same keys on the next line count as pressed again.
                Input.SetKeys();
            }
            Show();
        }
    }

    static void Show()
    {
        var ui = GameObject.Find("DataManager").GetComponent<UiDataDisplay>();
        var menu = GameObject.Find("Menu").GetComponent<BtnLogic>();
        Console.WriteLine(ui.dataText.text);
        Console.WriteLine(" lives: " + GameObject.Find("LiveManager").GetComponent<Lives>().lives);
        Console.WriteLine(" next: " + ui.nextBlockDisplay.GetComponent<SpriteRenderer>().sprite.name);
        if (ui.winText.gameObject.activeSelf) Console.WriteLine(" countdown: " + ui.winText.text);
        if (menu.winScreen.gameObject.activeSelf) Console.WriteLine("WIN SCREEN");
        // The height text holds a line break, which is removed so it prints on one line, for
        // example END SCREEN FinalHeight: 0 / 16.
        if (menu.endScreen.gameObject.activeSelf) Console.WriteLine("END SCREEN " + ui.endScrHeight.text.Replace("\n", ""));
        Console.WriteLine();
    }
}
