/*
 * Each frame, this script looks for child objects named DirectionalLight, PointLight, SpotLight
 * and LightObj under this object until it finds them. Once all four exist, a one-time setup gives
 * the three light children a plane mesh and opens the MainLightUI panel for this object. After
 * that, each active light child is turned to match whichever of the two cameras is active. Both
 * cameras are taken in Start from the lightCamera component on the scene object named "Directional
 * light". If both cameras are active, the forward camera wins, because its block runs second.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class MCamera : MonoBehaviour
{
	public  Camera m_Camera;
    public Camera f_Camera;
    /// <summary>
    /// Rotation offset applied after the camera rotation. It is computed once in Start from Normal.
    /// With Normal = (0,1,0) it rotates up onto up, which is the identity, so the lights copy the
    /// camera rotation exactly.
    /// </summary>
    Quaternion direction = new Quaternion();
    public GameObject DirectionalLight, PointLight, SpotLight, LightObj;
    /// <summary>
    /// Hidden plane primitive that exists only so its mesh can be copied onto the light objects.
    /// </summary>
    public GameObject go;
    Vector3 Normal = new Vector3(0, 1, 0);
    /// <summary>
    /// Stays -1 until the one-time setup runs, then becomes 1, so the setup never runs again.
    /// </summary>
    int once = -1;
    // Use this for initialization 
    void Start()
    {
        go = GameObject.CreatePrimitive(PrimitiveType.Plane);
        go.SetActive(false);
        direction = Quaternion.FromToRotation(new Vector3(0, 1, 0), Normal);
        m_Camera = GameObject.Find("Directional light").GetComponent<lightCamera>().top_camera.GetComponent<Camera>();
        f_Camera = GameObject.Find("Directional light").GetComponent<lightCamera>().forward_camera.GetComponent<Camera>();
    }

    // Update is called once per frame 
    void Update()
    {
        // Each light reference is looked up again every frame while it is null, so children added
        // later are still picked up.
        if (DirectionalLight == null)
        {
            DirectionalLight = transform.Find("DirectionalLight") != null ? transform.Find("DirectionalLight").gameObject : null;
        }
        if (PointLight == null)
        {
            PointLight = transform.Find("PointLight") != null ? transform.Find("PointLight").gameObject : null;
        }
        if (SpotLight == null)
        {
            SpotLight = transform.Find("SpotLight") != null ? transform.Find("SpotLight").gameObject : null;
        }
        if (LightObj == null)
        {
            LightObj = transform.Find("LightObj") != null ? transform.Find("LightObj").gameObject : null;
        }
        // LightObj must exist before setup runs, but it does not get a mesh.
        if (SpotLight && PointLight && DirectionalLight && LightObj && once == -1)
        {
            once = 1;
            // A MeshFilter is added only if one is missing, so a mesh that is already there is not
            // replaced.
            if (!DirectionalLight.GetComponent<MeshFilter>())
            {
                DirectionalLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
            }
            if (!PointLight.GetComponent<MeshFilter>())
            {
                PointLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
            }
            if (!SpotLight.GetComponent<MeshFilter>())
            {
                SpotLight.AddComponent<MeshFilter>().mesh = go.GetComponent<MeshFilter>().mesh;
            }

            // The panel is requested only when the grid has no child named MainLightUI, so a
            // second MCamera does not add a duplicate.
            GameObject lightUIGrid = GameObject.Find("Canvas").transform.FindChild("AttributeUI/Mask/Grid").gameObject;
            if (null == lightUIGrid.transform.Find("MainLightUI"))
            {
                GetAssetBundle.Instance.GetName("MainLightUI");
                MainLightUI.Instance.SetOBJ(gameObject);
            }
        }
        if (m_Camera.gameObject.activeSelf)
        {
            if (DirectionalLight && DirectionalLight.activeSelf)
            {
                DirectionalLight.transform.rotation = m_Camera.transform.rotation * direction;
            }
            if (PointLight && PointLight.activeSelf)
            {
                PointLight.transform.rotation = m_Camera.transform.rotation * direction;
            }
            if (SpotLight && SpotLight.activeSelf)
            {
                SpotLight.transform.rotation = m_Camera.transform.rotation * direction;
            }

        }
        // This block runs after the top camera block, so when both cameras are active the forward
        // camera's rotation is the one that stays.
        if (f_Camera.gameObject.activeSelf)
        {
            if (DirectionalLight && DirectionalLight.activeSelf)
            {
                DirectionalLight.transform.rotation = f_Camera.transform.rotation * direction;
            }
            if (PointLight && PointLight.activeSelf)
            {
                PointLight.transform.rotation = f_Camera.transform.rotation * direction;
            }
            if (SpotLight && SpotLight.activeSelf)
            {
                SpotLight.transform.rotation = f_Camera.transform.rotation * direction;
            }

        }
    }
    void OnGUI()
    {

    }
}
