using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The materials area of the scene "UI": DataBase, DownLoadMaterial, the catalogue panel
/// (EnvironmentObjUI: category, good and page grids, the go-to field) and the project's model list
/// (ProjectUI), with the button and list-item prefab assets they instantiate.
/// </summary>
static partial class UIScene
{
    static GameObject mtButton, mtPageButton, mtModelItem;

    static partial void MaterialAssets()
    {
        // Category and good buttons.
        mtButton = Player.Asset("MaterialButton");
        mtButton.AddComponent<Button>();
        Child(mtButton, "Text").AddComponent<Text>();
        mtPageButton = Player.Asset("PageButton");
        mtPageButton.AddComponent<Button>();
        mtPageButton.AddComponent<PageButton>();
        Child(mtPageButton, "Text").AddComponent<Text>();
        mtModelItem = Player.Asset("ModelItem");
        mtModelItem.AddComponent<Text>();
    }

    static partial void BuildMaterials(GameObject canvas)
    {
        new GameObject("DataBase").AddComponent<DataBase>();
        new GameObject("DownLoadMaterial").AddComponent<DownLoadMaterial>();

        GameObject panel = Child(canvas, "EnvironmentObjUI");
        EnvironmentObjUI ui = panel.AddComponent<EnvironmentObjUI>();
        ui.typeGrid = Child(panel, "TypeGrid").transform;
        ui.goodsGrid = Child(panel, "GoodsGrid").transform;
        ui.pageGrid = Child(panel, "PageGrid").transform;
        ui.gotoInputField = Child(panel, "GotoInputField").AddComponent<InputField>();
        ui.gotoInputField.contentType = InputField.ContentType.IntegerNumber;
        ui.gotoInputField.text = "1";
        ui.itemButton = mtButton;
        ui.pageButton = mtPageButton;

        GameObject project = Child(canvas, "ProjectUI");
        ProjectUI projectUI = project.AddComponent<ProjectUI>();
        projectUI.grid = Child(project, "Grid").transform;
        projectUI.item = mtModelItem;
    }
}
