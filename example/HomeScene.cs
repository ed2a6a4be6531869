/*
 * Builds the home scene's object tree in code and gives the console a text view of it and a way to
 * tap buttons. Build creates the GameManager and GatherCore objects and gives GatherCore its
 * twelve grid cells, the interval texts and speed-up button, and the guide objects. It also adds
 * the top buttons, each wired to a GatherCore method or to opening the friend list. Show walks
 * every root from Engine.Roots depth first and prints one indented line per active object that has
 * a visible Text, Image or Button, or has children. Click finds a button by object name across the
 * same roots and invokes its onClick directly, as a tap would.
 */
using System.Linq;
using System.Text;
using UI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity's home scene and touch screen would do: the scene's objects, a look at the screen
/// and a tap on a button.
/// </summary>
public static class HomeScene
{
    public static void Build()
    {
        new GameObject("GameManager").AddComponent<GameManager>();
        var core = new GameObject("GatherCore").AddComponent<GatherCore>();
        // All twelve cells share this one sprite array from Resources/Cell.
        var sprites = Resources.LoadAll<Sprite>("Cell");
        var grids = BaseUI.AddChild(core.transform, "grids");
        core.gridsParent = grids.gameObject;
        // Twelve cells, the same count as the item array in FriendGridsPanel.
        for (int i = 0; i < 12; i++)
        {
            var cell = BaseUI.AddChild<HomeGridItem>(grids, "cell");
            cell.item_image = cell.gameObject.AddComponent<Image>();
            cell.get_button = cell.gameObject.AddComponent<Button>();
            cell.gridEumSprites = sprites;
        }
        var interval = BaseUI.AddChild(core.transform, "interval");
        core.intervalParent = interval.gameObject;
        core.down_load_time_text = BaseUI.AddChild<Text>(interval, "down_load_time");
        core.speed_up_num_text = BaseUI.AddChild<Text>(interval, "speed_up_num");
        BaseUI.AddButton(interval, "speed_up", core.SpeedUpButtonFunc);
        core.Guidance = BaseUI.AddChild<MutiRect>(core.transform, "guid");
        BaseUI.AddChild<Text>(core.Guidance.transform, "tip").text = "点击金色能量领取";
        // guid_two has no component of its own; its only content is the next button, wired to
        // TempGuiNext.
        BaseUI.AddButton(BaseUI.AddChild(core.transform, "guid_two"), "next", core.TempGuiNext);
        BaseUI.AddButton(core.transform, "get_all", core.GetAll);
        // The friend list is opened with null data, which works because FriendListPanel.Open never
        // reads its data.
        BaseUI.AddButton(core.transform, "friends", () => UIManager.Get.OpenUI<FriendListPanel>(null));
    }

    /// <summary>
    /// The active objects that show something, with their texts, images' sprites and buttons.
    /// </summary>
    public static string Show()
    {
        var screen = new StringBuilder();
        void Print(Transform t, string indent)
        {
            // activeSelf checks only this object, but returning here also skips its whole subtree.
            if (!t.gameObject.activeSelf) return;
            var line = new StringBuilder();
            if (t.GetComponent<Text>() is Text text && text.enabled) line.Append($" \"{text.text.Trim().Replace("\n", " / ")}\"");
            if (t.GetComponent<Image>() is Image image && image.enabled) line.Append($" <{(image.sprite == null ? "image" : image.sprite.name)}>");
            if (t.GetComponent<Button>() is Button button) line.Append(button.interactable ? " [button]" : " [button, off]");
            // A leaf with nothing to show is dropped, while an object with children still gets a
            // line, even an empty one, so the nesting stays readable.
            if (t.childCount == 0 && line.Length == 0) return;
            // When siblings share a name, such as the twelve "cell" objects, the sibling index is
            // appended, giving "cell #3", so their lines can be told apart.
            var same = t.parent != null && Enumerable.Range(0, t.parent.childCount).Count(i => t.parent.GetChild(i).gameObject.name == t.gameObject.name) > 1;
            screen.AppendLine(indent + t.gameObject.name + (same ? " #" + t.GetSiblingIndex() : "") + line);
            for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), indent + "  ");
        }
        foreach (var root in Engine.Roots()) Print(root.transform, "");
        return screen.ToString();
    }

    /// <summary>
    /// Taps the Nth (from 0) active button of that name.
    /// </summary>
    public static string Click(string name, int n = 0)
    {
        // GetComponentsInChildren without includeInactive skips inactive objects, so N counts only
        // active buttons of that name, in hierarchy order across all roots; "click next 1" picks
        // the second active "next".
        var button = Engine.Roots().SelectMany(r => r.transform.GetComponentsInChildren<Button>())
            .Where(b => b.gameObject.name == name).ElementAtOrDefault(n);
        // ElementAtOrDefault gives null when N is negative or there are fewer than N+1 matches.
        if (button == null) return $"no button {name} {n}";
        // A button that is not interactable is reported, not tapped, so its listeners do not run.
        if (!button.interactable) return $"{name} {n} is off";
        button.onClick.Invoke();
        return $"tapped {name} {n}";
    }
}
