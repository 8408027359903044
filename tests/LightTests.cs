/*
 * Drives the AR start through a command script that opens each entry of the light menu in turn,
 * then reads the dumped scene and panels to check that every light was placed with its own gizmo,
 * colour and hidden field children. The second test calls LightOnDrag.insert_value directly on a
 * bare GameObject to pin down how a field child is first added and then renamed.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Adding a light through the start, and the field rule the light's children rest on.</summary>
public class LightTests
{
    [Fact]
    public void EachMenuEntryAddsALightOfItsKindWithItsPanels()
    {
        string[] kinds = { "Directional", "Point", "Spot" };
        // One click pair per kind follows the 100 start frames, for example a click on
        // Canvas/LightButton and then on Canvas/LightMenu/Point, with a frame between so the menu
        // is open before its entry is clicked.
        string open = "frames 100\n" + string.Concat(kinds.Select(k =>
            "click Canvas/LightButton\nframes 1\nclick Canvas/LightMenu/" + k + "\nframes 3\n"));
        HostRun run = HostRun.Run("AR", "tom", open + "dump ParentObj\ndump Canvas/AttributeUI\ndump Canvas/LightMenu");
        Assert.DoesNotContain("Exception", run.Output);

        string scene = run.Output.Substring(run.Output.IndexOf("> dump ParentObj"));
        // The ParentObj dump is cut at the next dump header and split on each light's header line;
        // Skip(1) drops the text before the first light, so the three pieces follow the click
        // order and line up with kinds[i].
        string[] lights = scene.Substring(0, scene.IndexOf("> dump Canvas/AttributeUI")).Split(new[] { "\n  灯光 [MCamera]" }, 0).Skip(1).ToArray();
        Assert.Equal(3, lights.Length);
        string[] colors = { Color.yellow.ToString(), Color.green.ToString(), Color.cyan.ToString() };
        for (int i = 0; i < 3; i++)
        {
            string[] lines = lights[i].Split('\n').Select(l => l.Trim()).ToArray();
            Assert.StartsWith(" pos=(0.0, 3.0, 0.0)", lights[i]);
            Assert.Contains("LightObj [Light] light=" + kinds[i] + " pos", lights[i]);
            // uuid/synchro/name on the light and on its seven parts, kept as inactive children.
            Assert.Equal(8, lines.Count(l => Regex.IsMatch(l, "^uuid:[0-9a-f-]{36} \\[\\] \\(inactive\\)")));
            Assert.Equal(8, lines.Count(l => l.StartsWith("synchro:false [] (inactive)")));
            Assert.Contains(lines, l => l.StartsWith("name:灯光 []"));
            foreach (string k in kinds)
            {
                string gizmo = lines.Single(l => l.StartsWith(k + "Light ["));
                // Each light has exactly one active gizmo, the one matching the clicked entry; the
                // other two stay inactive.
                Assert.Equal(k == kinds[i], !gizmo.Contains("(inactive)"));
            }
            // The shown gizmo wears its kind's material and faces the top camera (looking down).
            string shown = lines.Single(l => l.StartsWith(kinds[i] + "Light ["));
            Assert.Contains("material=" + colors[i], shown);
            // Both 89.9 and 90.0 are accepted, so a rounding difference in the dumped Euler angle
            // does not fail the test.
            Assert.Matches("euler=\\((89\\.9|90\\.0)", shown);
        }

        string panel = run.Output.Substring(run.Output.IndexOf("> dump Canvas/AttributeUI"));
        Assert.Contains("  Name [Text] text=\"灯光\"", panel);
        Assert.Contains("  Mask [] pos", panel);
        Assert.Single(Regex.Matches(panel, "\n      MainLightUI \\[MainLightUI\\]"));
        Assert.Contains("LightMenu [] (inactive)", panel);
    }

    [Fact]
    public void InsertValueAddsAFieldOnceThenRenamesItAndMatchesTheWholeFieldName()
    {
        GameObject go = new GameObject("light");
        new GameObject("names:x").transform.SetParent(go.transform);
        // "names:x" must not count as the field "name", so the first call adds a child and returns
        // "true".
        Assert.Equal("true", LightOnDrag.insert_value(go, "name", "a"));
        Assert.Equal("update", LightOnDrag.insert_value(go, "name", "b"));
        // The second call renamed the child it had added rather than adding another, so two
        // children remain in creation order.
        Assert.Equal(new[] { "names:x", "name:b" }, Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).name));
        Assert.False(go.transform.GetChild(1).gameObject.activeSelf);
    }
}
