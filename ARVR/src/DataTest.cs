/*
 * Holds one item's display and asset fields as a mutable data object: id, name, image, model and
 * texture paths, file name and three class strings. It can also dump those fields to the Unity
 * log.
 */
using UnityEngine;

public class DataTest
{
    private int id;//按钮id
    private string name;//名字
    private string image;//地址
    private string image_path;
    /// <summary>
    /// Loaded texture object, as opposed to the path strings; it is set only through the Texture
    /// property.
    /// </summary>
    private Texture2D texture;
    private string model_path;
    private string texture_path;
    private string file_name;
    private string now_class;
    private string parent_class;
    private string style_class;

    /// <summary>
    /// Leaves every field at its default: 0 for id and null for the rest.
    /// </summary>
    public DataTest() { }
    /// <summary>
    /// Sets every field except image_path and texture, which stay null until their properties are
    /// set.
    /// </summary>
    public DataTest(int _id, string _name, string _image, string _model_path, string _texture_path, string _file_name, string _now_class, string _parent_class, string _style_class)
    {
        id = _id;
        name = _name;
        image = _image;
        model_path = _model_path;
        texture_path = _texture_path;
        file_name = _file_name;
        now_class = _now_class;
        parent_class = _parent_class;
        style_class = _style_class;
    }

    /// <summary>
    /// id
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    /// <summary>
    /// 名字
    /// </summary>
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    /// <summary>
    /// 图片地址
    /// </summary>
    public string Image
    {
        get { return image; }
        set { image = value; }
    }

    public string Image_path
    {
        get { return image_path; }
        set { image_path = value; }
    }

    public Texture2D Texture
    {
        get { return texture; }
        set { texture = value; }
    }

    public string Model_path
    {
        get { return model_path; }
        set { model_path = value; }
    }

    public string Texture_path
    {
        get { return texture_path; }
        set { texture_path = value; }
    }
    public string File_name
    {
        get { return file_name; }
        set { file_name = value; }
    }
    public string Now_class
    {
        get { return now_class; }
        set { now_class = value; }
    }
    public string Parent_class
    {
        get { return parent_class; }
        set { parent_class = value; }
    }

    public string Style_class
    {
        get { return style_class; }
        set { style_class = value; }
    }

    

    /// <summary>
    /// xml拿到的数据
    /// </summary>
    public void GetData()
    {
        // Logs each field the full constructor sets, one Debug.Log line each; image_path and
        // texture are not logged.
        Debug.Log("ID = " + id);
        Debug.Log("Name = " + name);
        Debug.Log("Image = " + image);
        Debug.Log("Model_path = " + model_path);
        Debug.Log("Texture_path = " + texture_path);
        Debug.Log("File_name = " + file_name);
        Debug.Log("Now_class = " + now_class);
        Debug.Log("Parent_class = " + parent_class);
        Debug.Log("Style_class = " + style_class);
    }



    
}
