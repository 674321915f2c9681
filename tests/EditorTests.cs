/*
 * Drives the map block editor with a scene wired by hand over a temporary copy of the map data. It
 * sets mouse positions to paint cells with one brush at a time and presses F3 to save, then
 * reloads the written blocks and checks them cell by cell. A second test asks the map preview for
 * three random blocks and checks where their objects land. The helpers at the end build inactive
 * templates, find list items by tile name and turn grid cells into screen positions or contents.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EditorTests
{
    /// <summary>
    /// A relative path that resolves both under the repository root and under the temporary copy,
    /// so the same string reads the source data and the written data.
    /// </summary>
    const string MAP = "Assets/Game/Resources/Map";

    [Fact]
    public void TheEditorPaintsOneBrushAtATimeAndF3SavesTheBlock()
    {
        TestGame.Reset();
        // Read before anything runs, so the final assert can prove the repository's own block file
        // was left untouched.
        string repoBlock = File.ReadAllText(Path.Combine(TestGame.ROOT, MAP, "MapBlock/Block01.json"));
        // The editor writes into the data it lists, so it runs on a copy of the project's map tree.
        string tmp = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        foreach (string f in Directory.GetFiles(Path.Combine(TestGame.ROOT, MAP), "*", SearchOption.AllDirectories))
        {
            string to = Path.Combine(tmp, MAP, Path.GetRelativePath(Path.Combine(TestGame.ROOT, MAP), f));
            Directory.CreateDirectory(Path.GetDirectoryName(to));
            File.Copy(f, to);
        }
        // A second floor tile is made from Floor01 with its name replaced, which gives the tile
        // list two real floors to switch between.
        File.WriteAllText(Path.Combine(tmp, MAP, "Tile/Floor02.json"), File.ReadAllText(Path.Combine(tmp, MAP, "Tile/Floor01.json")).Replace("Floor01", "Floor02"));
        EngineHost.ResourcesRoot = tmp;
        // The editor's paths such as the one passed to OpenMap are relative, so the current
        // directory must be the copy for saves to land there.
        Directory.SetCurrentDirectory(tmp);
        try
        {
            // The root starts inactive so that every field below is assigned before the editor
            // components wake when it is activated.
            var root = go("MapBlockEditor", null, false);
            var blocks = go("Blocks", root.transform).AddComponent<MapBlockList>();
            blocks.m_container = blocks.transform;
            blocks.m_itemPrefab = go("ItemMapBlock", null, false);
            var imb = blocks.m_itemPrefab.AddComponent<ItemMapBlock>();
            imb.m_flagSelected = go("flagSelected", imb.transform);
            imb.m_txtName = go("txtName", imb.transform).AddComponent<Text>();
            var view = go("MapEditView", root.transform).AddComponent<MapEditView>();
            view.m_mapWidth = 10;
            view.m_mapHeight = 11;
            view.m_mapContainer = go("Map", view.transform).transform;
            view.m_camera = go("Camera", root.transform).AddComponent<Camera>();
            view.m_blackPlaceHolder = go("Black", null, false);
            var editor = root.AddComponent<MapBlockEditor>();
            editor.m_mapBlockList = blocks;
            editor.m_mapTileList = tileList(root, "Tiles");
            editor.m_mapTileDecoList = tileList(root, "Decos");
            editor.m_mapStaticObjList = tileList(root, "StaticObjects");
            editor.m_mapEditView = view;
            root.SetActive(true);
            TestGame.Frames(1);

            var blockItems = items<ItemMapBlock>(blocks.m_container);
            // Block items must appear in ordinal file-name order, one per JSON file in the copied
            // MapBlock folder.
            Assert.Equal(Directory.GetFiles(Path.Combine(tmp, MAP, "MapBlock"), "*.json").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal), blockItems.Select(i => i.m_txtName.text));
            // The first tile brush has an empty name; painting with an empty brush clears a layer,
            // as at (2,3) below.
            Assert.Equal(new[] { "", "Floor01", "Floor02" }, items<ItemMapTile>(editor.m_mapTileList.m_container).Select(i => i.TILE));
            Assert.Contains("Spike", items<ItemMapTile>(editor.m_mapStaticObjList.m_container).Select(i => i.TILE));

            var block = Resources.Load<MapBlock>("Map/MapBlock/Block01");
            // One child per cell of the 10 by 11 grid (110) plus one for each non-empty deco and
            // static object in Block01.
            int shown = 110 + block.m_tileDecos.Count(s => s != "") + block.m_staticObjects.Count(s => s != "");
            blockItems[0].onClick();
            // Only the first item's selected flag is active after its click.
            Assert.Equal(blockItems.Select((i, n) => n == 0), blockItems.Select(i => i.m_flagSelected.activeSelf));
            Assert.Equal(shown, view.m_mapContainer.childCount);
            Assert.Equal(new[] { "Floor01", "Rock" }, at(view, 2, 3));

            pick(editor.m_mapTileList, "Floor02");
            // A picked brush shows the list's selected colour, red, as set up in tileList.
            Assert.Equal(Color.red, brush(editor.m_mapTileList, "Floor02").m_bg.color);
            paint(view, 1, 1);
            Assert.Equal(new[] { "Floor02" }, at(view, 1, 1));
            pick(editor.m_mapTileDecoList, "Crack01");
            // Picking in another list returns the previous list's brush to the normal colour, so
            // only one brush is live at a time.
            Assert.Equal(Color.white, brush(editor.m_mapTileList, "Floor02").m_bg.color);
            paint(view, 5, 6);
            pick(editor.m_mapStaticObjList, "Spike");
            Assert.Equal(Color.white, brush(editor.m_mapTileDecoList, "Crack01").m_bg.color);
            paint(view, 5, 6);
            Assert.Equal(new[] { "Crack01", "Floor01", "Spike" }, at(view, 5, 6));
            // The empty static-object brush removes Rock from (2,3) and leaves only its floor.
            pick(editor.m_mapStaticObjList, "");
            paint(view, 2, 3);
            Assert.Equal(new[] { "Floor01" }, at(view, 2, 3));
            // x of -1 and y of 11 lie outside the 10 by 11 grid (x 0 to 9, y 0 to 10), so these
            // clicks must change nothing.
            paint(view, -1, 3);
            paint(view, 2, 11);
            // Net one child more than at first: Crack01 and Spike were added at (5,6) and Rock was
            // removed at (2,3), while Floor02 only replaced a floor.
            Assert.Equal(shown + 1, view.m_mapContainer.childCount);

            Input.SetKey(KeyCode.F3, true);
            TestGame.Frames(1);
            MapBlock saved = reload("Block01", tmp);
            // Cells are stored row by row with width 10, so index = y * 10 + x; (1,1) is 11.
            Assert.Equal("Floor02", saved.m_tiles[11]);
            // (5,6) is 6 * 10 + 5 = 65, where all three layers were painted.
            Assert.Equal("Floor01", saved.m_tiles[65]);
            Assert.Equal("Crack01", saved.m_tileDecos[65]);
            Assert.Equal("Spike", saved.m_staticObjects[65]);
            // 32 is (2,3), where Rock was cleared.
            Assert.Equal("", saved.m_staticObjects[32]);
            // 42 is (2,4), a cell that was not painted and keeps its object from the file.
            Assert.Equal("Rock", saved.m_staticObjects[42]);
            // 110 = 10 * 11, the view's width times its height.
            Assert.Equal(110, saved.m_tiles.Length);

            // A block with no file yet opens blank (every tile a placeholder) and F3 creates its file.
            view.OpenMap(MAP + "/MapBlock/Block04.json");
            TestGame.Frames(1);
            // A block with no file shows one placeholder per cell and nothing else.
            Assert.Equal(110, view.m_mapContainer.childCount);
            Assert.Equal(new[] { "Black" }, at(view, 0, 0));
            pick(editor.m_mapTileList, "Floor01");
            paint(view, 0, 0);
            Input.SetKey(KeyCode.F3, true);
            TestGame.Frames(1);
            saved = reload("Block04", tmp);
            // An unpainted cell is saved as an empty string.
            Assert.Equal(new[] { "Floor01", "" }, saved.m_tiles.Take(2));
            // The width comes from the view's m_mapWidth, since there was no file to read it from.
            Assert.Equal(10, saved.m_width);
            Assert.All(saved.m_staticObjects, s => Assert.Equal("", s));
        }
        finally
        {
            // Restores the engine state before the temporary tree is deleted.
            TestGame.Reset();
            Directory.Delete(tmp, true);
        }
        // The editor wrote only into the copy, so the repository's block must match what was read
        // at the start.
        Assert.Equal(repoBlock, File.ReadAllText(Path.Combine(TestGame.ROOT, MAP, "MapBlock/Block01.json")));
    }

    [Fact]
    public void ThePreviewLaysOutANewRandomBlockEachCall()
    {
        // The map objects (monster boxes) reach the game through GameRoot when they wake.
        TestGame.Boot();
        var preview = new GameObject("MapPreview").AddComponent<MapPreview>();
        preview.levelInfo = Resources.Load<LevelInfo>("Setting/Level01");
        preview.lootInfo = Resources.Load<LootInfoList>("Setting/LootInfoList");
        // Each call adds one more block under the preview.
        for (int i = 0; i < 3; i++)
            preview.onGenNexMapBlock();
        // The host records exceptions thrown by scripts; none may have been raised while the
        // blocks were built.
        Assert.Empty(EngineHost.Exceptions);

        Assert.Equal(3, preview.transform.childCount);
        var layouts = new string[3];
        for (int i = 0; i < 3; i++)
        {
            Transform block = preview.transform.GetChild(i);
            Assert.NotNull(block.GetComponent<MapBlockInst>());
            // Blocks are spaced 1400 units apart along x, and the first sits at 1400, not at the
            // origin.
            Assert.Equal(new Vector3((i + 1) * 1400f, 0, 0), block.localPosition);
            // A blank block: only the traps and the boxes, one per cell.
            var objects = Enumerable.Range(0, block.childCount).Select(c => block.GetChild(c)).ToList();
            var level = preview.levelInfo;
            // A blank block has only traps and boxes, so the count must lie between the level's
            // two minimums added together and its two maximums added together.
            Assert.InRange(objects.Count, level.m_minTrapCount + level.m_minBoxCount, level.m_maxTrapCount + level.m_maxBoxCount);
            // Distinct local positions mean no two objects share a cell.
            Assert.Equal(objects.Count, objects.Select(o => o.localPosition).Distinct().Count());
            Assert.All(objects, o => Assert.NotNull(o.GetComponent<StaticObject>()));
            // Sorting the name-and-position strings makes the layout key ignore the order of the
            // children.
            layouts[i] = string.Join(";", objects.Select(o => o.name + o.localPosition).OrderBy(s => s));
        }
        // All three layouts must differ, which shows that each call draws a new random block.
        Assert.Equal(3, layouts.Distinct().Count());
    }

    /// <summary>
    /// Creates an object with its active state set, then parents it with worldPositionStays false,
    /// so its local position stays zero.
    /// </summary>
    static GameObject go(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// Builds a tile list with white as the normal colour and red as the selected one, the colours
    /// the brush asserts compare against; its item template stays inactive.
    /// </summary>
    static MapTileList tileList(GameObject root, string name)
    {
        var list = go(name, root.transform).AddComponent<MapTileList>();
        list.m_container = go("Content", list.transform).transform;
        list.m_normalColor = Color.white;
        list.m_selectedColor = Color.red;
        list.m_itemPrefab = go("ItemMapTile", null, false);
        var item = list.m_itemPrefab.AddComponent<ItemMapTile>();
        item.m_bg = list.m_itemPrefab.AddComponent<Image>();
        item.m_labelDelete = go("labelDelete", item.transform);
        item.m_iconItem = go("iconItem", item.transform);
        item.m_iconItem.AddComponent<Image>();
        item.m_txtDesc = go("txtDesc", item.transform).AddComponent<Text>();
        return list;
    }

    /// <summary>
    /// Gives the T component of each direct child in child order, or null for a child without one.
    /// </summary>
    static T[] items<T>(Transform container) where T : Component
    {
        return Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).GetComponent<T>()).ToArray();
    }

    /// <summary>
    /// Single throws unless exactly one brush in the list has that tile name.
    /// </summary>
    static ItemMapTile brush(MapTileList list, string tile)
    {
        return items<ItemMapTile>(list.m_container).Single(i => i.TILE == tile);
    }

    static void pick(MapTileList list, string tile)
    {
        brush(list, tile).onClick();
    }

    // The camera (at the origin, default size) maps one screen pixel to one world unit around the screen's centre.
    static void paint(MapEditView view, int x, int y)
    {
        // With the default 720 by 1280 screen and orthographicSize 640, the camera's factor is 2 *
        // 640 / 1280 = 1, so this point becomes the world point (x * TILE_SIZE, y * TILE_SIZE +
        // TILE_SIZE / 2), half a tile above the cell's origin.
        Input.mousePosition = new Vector3(Screen.width / 2f + x * MapEditView.TILE_SIZE, Screen.height / 2f + y * MapEditView.TILE_SIZE + MapEditView.TILE_SIZE / 2, 0);
        view.onClick();
    }

    static string[] at(MapEditView view, int x, int y)
    {
        // Returns the names of the children at that cell's local position with "(Clone)" removed,
        // sorted ordinally to match the arrays in the asserts.
        return items<Transform>(view.m_mapContainer).Where(t => t.localPosition == new Vector3(x * MapEditView.TILE_SIZE, y * MapEditView.TILE_SIZE, 0))
            .Select(t => t.name.Replace("(Clone)", "")).OrderBy(n => n, StringComparer.Ordinal).ToArray();
    }

    static MapBlock reload(string block, string root)
    {
        // Points the loader at the temporary tree again, so the block loaded is the file the
        // editor just wrote.
        EngineHost.ResourcesRoot = root;
        return Resources.Load<MapBlock>("Map/MapBlock/" + block);
    }
}
