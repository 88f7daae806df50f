// Host example: does the part of Unity's editor and player that the scripts need. It loads the level,
// with blank placeholders for the editor's prefabs, then plays it from commands on standard input.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
    static GameObject player;

    static void Main()
    {
        Console.WriteLine(Load());
        for (string line; (line = Console.ReadLine()) != null;) Console.WriteLine(Do(line));
    }

    // Builds the level, runs its first frame and says what the puzzles and the scenery show.
    public static string Load()
    {
        // Reset empties the scene, pending coroutines and assets but not Input, Cursor, Screen or
        // the clock, which carry over into the new level.
        Engine.Reset();
        for (char c = 'A'; c <= 'F'; c++)
        {
            var asset = Asset("Totem" + c);
            var totem = asset.AddComponent<Totem>();
            totem.character = c.ToString();
            totem.clip = Sound(asset, "turn");
            asset.AddComponent<Collider>();
        }
        for (char c = 'A'; c <= 'I'; c++)
        {
            var asset = Asset("Tiles/Icon Button " + c);
            var tile = asset.AddComponent<Tile>();
            tile.offMaterial = Solid(asset, "off");
            tile.onMaterial = new Material { name = "on" };
        }
        for (int i = 0; i < 10; i++) Asset("Icon Button " + i).AddComponent<Renderer>();

        player = Place("Player", 0, 0, -10);
        player.AddComponent<Camera>();
        player.AddComponent<Player>().range = 3;

        var shrine = Place("Shrine", 0, 0, 0).AddComponent<ShrineHandler>();
        shrine.clip = Sound(shrine.gameObject, "shrine tune");
        shrine.door = Place("Shrine Door", 0, 0, 10).AddComponent<Door>();
        shrine.iconButton = Place("Icon", 3, 3, 0, shrine.transform);
        for (int i = 0; i < 3; i++)
        {
            // Notes L, M and H stand at x 0, 3 and 6, three units apart, well beyond their
            // colliders' radius of 0.5.
            var button = Place("Note " + "LMH"[i], 3 * i, 0, 0, shrine.transform);
            var note = button.AddComponent<NoteButton>();
            note.note = "LMH"[i];
            note.clip = Sound(button, "note " + note.note);
            Solid(button, "stone");
            note.activateMaterial = new Material { name = "glow" };
        }

        var tiles = Place("Tile Floor", 20, 0, 0).AddComponent<TileHandler>();
        tiles.clip = Sound(tiles.gameObject, "tile chime");
        tiles.door = Place("Tile Door", 20, 0, 10).AddComponent<Door>();
        // Nine placeholders in a 3 by 3 grid three units apart, column i % 3 and row i / 3: i = 5
        // sits at x 26, z 3.
        tiles.buttons = Enumerable.Range(0, 9).Select(i => Place("Tile", 20 + 3 * (i % 3), 0, 3 * (i / 3), tiles.transform)).ToList();

        var totems = Place("Totem Stack", 40, 0, 0).AddComponent<TotemHandler>();
        totems.clip = Sound(totems.gameObject, "totem chime");
        totems.door = Place("Totem Door", 40, 0, 10).AddComponent<Door>();
        totems.totems = Enumerable.Range(0, 3).Select(i => Place("Totem", 40, 1.5f * i, 0, totems.transform)).ToList();
        var totemTile = Place("Totem Tile", 45, 0, 0).AddComponent<TotemTile>();
        totemTile.handler = totems;
        Solid(totemTile.gameObject, "stone");
        totemTile.activateMaterial = new Material { name = "glow" };

        for (int i = 1; i <= 6; i++) Place("Tree " + i, 60 + 3 * i, 0, 0).AddComponent<Scenery>();

        // One frame runs each behaviour's Start; the report reads the handlers' fields after it,
        // so it names whatever those Starts left there.
        Engine.Frame(1 / 60f);
        return $"the shrine shows {shrine.iconButton.name}\nthe tiles: {string.Join(", ", tiles.buttons.Select(b => b.name))}\n"
            + $"the totems, bottom to top: {string.Join(", ", totems.totems.Select(t => t.name))}\nscenery standing: "
            + string.Join(", ", Engine.scene.Where(g => g.GetComponent<Scenery>() != null && g.activeSelf).Select(g => g.name));
    }

    // Runs one command: one frame with its input, then the rest of a second. Says what the player sees after the frame.
    public static string Do(string line)
    {
        // Splits at the first space only, so names with spaces stay whole: click Note L gives
        // command click and name Note L.
        var words = line.Split(' ', 2);
        string command = words[0], name = words.Length > 1 ? words[1] : "";
        // The first active object of that name in scene order, so a deactivated door or an asset
        // kept out of the scene is never a target.
        var target = Engine.scene.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        // seconds stays 1 unless wait sets it; a wait whose number fails to parse sets it to 0 and
        // falls through to the not-a-command reply.
        float seconds = 1;
        if (command == "esc" && name == "") Input.keysHeld.Add(KeyCode.Escape);
        else if (command == "wait" && float.TryParse(name, out seconds)) { }
        else if (command != "click" && command != "walk") return "not a command: " + line + " (click NAME, walk NAME, esc, wait SECONDS)";
        else if (target == null) return "no active object is named " + name;
        else if (command == "click")
        {
            var at = target.transform.position;
            // One unit toward -z from the target, facing +z: rotation 0 is the identity, so
            // forward is (0, 0, 1) and the target's collider surface is 0.5 ahead, inside the
            // range of 3.
            player.transform.position = new Vector3(at.x, at.y, at.z - 1);
            player.transform.rotation = Quaternion.AngleAxis(0, Vector3.up);
            Input.mouseButtonsDown.Add(0);
        }
        Engine.Frame(1 / 60f);
        var collider = command == "walk" ? target.GetComponent<Collider>() : null;
        if (collider != null) player.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = collider });
        Input.keysHeld.Clear();
        Input.mouseButtonsDown.Clear();
        // A door reads shut while active and open once deactivated; the report is taken before the
        // remaining frames, so what they change shows only with the next command.
        string seen = $"cursor {(Cursor.visible ? "visible" : "hidden")} and {(Screen.lockCursor ? "locked" : "free")}; "
            + string.Join(", ", Engine.scene.Where(g => g.GetComponent<Door>() != null).Select(g => g.name + (g.activeSelf ? " shut" : " open")));
        // Frames after the first, up to seconds * 60 in all: wait 2 runs 1 + 119 frames, and wait
        // 0 still runs the one.
        for (int i = 1; i < seconds * 60; i++) Engine.Frame(1 / 60f);
        return seen;
    }

    static GameObject Asset(string path)
    {
        // The name is the last part of the path, so Tiles/Icon Button A becomes Icon Button A,
        // while Resources keys it by the whole path.
        var asset = new GameObject(path.Split('/').Last());
        // The constructor put it in the scene; out of it, the asset never starts or updates and no
        // ray or command finds it, while Instantiate adds copies to the scene.
        Engine.scene.Remove(asset);
        Resources.assets[path] = asset;
        return asset;
    }

    static GameObject Place(string name, float x, float y, float z, Transform parent = null)
    {
        var placed = new GameObject(name);
        placed.transform.position = new Vector3(x, y, z);
        // The position set first is not changed by the stub's SetParent, so these are world
        // coordinates even for children.
        placed.transform.SetParent(parent, false);
        return placed;
    }

    static AudioClip Sound(GameObject owner, string clip)
    {
        owner.AddComponent<AudioSource>();
        return new AudioClip { name = clip };
    }

    static Material Solid(GameObject owner, string material)
    {
        // The Collider, radius 0.5 by default, is what rays and walks hit; the returned material
        // is the one on the renderer.
        owner.AddComponent<Collider>();
        return owner.AddComponent<Renderer>().material = new Material { name = material };
    }
}
