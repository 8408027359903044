/*
 * Registers the MainLightUI panel asset and adds to the "UI" canvas what the light scripts look
 * up: a hidden light template with gizmos and name nodes, a light menu that LightButton reopens,
 * the attribute panel with its hidden Mask/Grid, a camera rig and gizmo materials. Everything goes
 * under the canvas through Child, so the AttributeUI/Mask/Grid path that MainLightUI.SetOBJ finds
 * exists.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Lights: the light template, the light menu, the cameras, the gizmo materials, the attribute panel.</summary>
static partial class UIScene
{
    /// <summary>The MainLightUI prefab that MCamera instantiates through GetAssetBundle.</summary>
    static partial void LightAssets()
    {
        GameObject panel = Player.Asset("MainLightUI");
        // The panel's nameText is the Text on its Name child, which SetOBJ fills with the bound
        // light's name.
        panel.AddComponent<MainLightUI>().nameText = Child(panel, "Name").AddComponent<Text>();
        Player.AddBundleAsset(panel);
    }

    static partial void BuildLights(GameObject canvas)
    {
        // The template LightOnDrag clones: three gizmos (hidden), the name nodes and LightObj for the Light.
        GameObject template = Child(canvas, "PanelLightObj");
        foreach (string name in new[] { "DirectionalLight", "PointLight", "SpotLight" })
        {
            GameObject gizmo = Child(template, name);
            gizmo.AddComponent<MeshRenderer>();
            gizmo.SetActive(false);
        }
        foreach (string name in new[] { "Directional", "Point", "Spot", "LightObj" })
            Child(template, name);
        // MCamera is added disabled and the template is then deactivated, so neither runs on the
        // template itself.
        template.AddComponent<MCamera>().enabled = false;
        template.SetActive(false);

        // The light menu: an entry closes it, the button opens it again.
        GameObject menu = Child(canvas, "LightMenu");
        foreach (string name in new[] { "Directional", "Point", "Spot" })
            Child(menu, name).AddComponent<LightOnDrag>();
        menu.SetActive(false);
        Child(canvas, "LightButton").AddComponent<Button>().onClick.AddListener(() => menu.SetActive(true));

        GameObject attribute = Child(canvas, "AttributeUI");
        AttributeUI attributeUI = attribute.AddComponent<AttributeUI>();
        attributeUI.nameText = Child(attribute, "Name").AddComponent<Text>();
        attributeUI.mask = Child(attribute, "Mask");
        Child(attributeUI.mask, "Grid");
        // Mask is hidden after Grid is made under it, so light panels moved into Mask/Grid stay
        // unseen until Mask is shown.
        attributeUI.mask.SetActive(false);

        new GameObject("transform");
        GameObject sun = new GameObject("Directional light");
        lightCamera cameras = sun.AddComponent<lightCamera>();
        cameras.top_camera = Child(sun, "TopCamera");
        cameras.top_camera.AddComponent<Camera>();
        // The top camera looks straight down: 90 degrees about the x axis.
        cameras.top_camera.transform.eulerAngles = new Vector3(90, 0, 0);
        cameras.forward_camera = Child(sun, "ForwardCamera");
        cameras.forward_camera.AddComponent<Camera>();
        // Only the top camera starts active.
        cameras.forward_camera.SetActive(false);

        SceneUI materials = new GameObject("SceneUI").AddComponent<SceneUI>();
        // Each gizmo material array holds one plain-coloured material.
        materials.material1 = new[] { new Material { color = Color.yellow } };
        materials.material2 = new[] { new Material { color = Color.green } };
        materials.material3 = new[] { new Material { color = Color.cyan } };
    }
}
