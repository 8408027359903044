using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine.Networking;

public class test_global : MonoBehaviour {
    public static List<string> strList = new List<string>();
    private static bool is_state = false;
	// Use this for initialization
	void Start () {
        _a("sd.global_Singleton", "bb", new object[] { "22323" });
        _a("sd.global_Singleton", "bbs", null);
    }

    /// <summary>
    /// Looks up a public static method by type name in the executing assembly and invokes it with
    /// no target; a missing type or method throws before the call. The class name is recorded
    /// unless an "active" call finds it already listed.
    /// </summary>
    public static void _a(string classname,string methed,object[] obj)
    {
        is_state = false;
        foreach (string str in strList)
        {
            if (str == classname && methed == "active")
            {
                is_state = true;
            }
        }
        if (!is_state)
        {
            strList.Add(classname);
        }
        
        Type _type = Assembly.GetExecutingAssembly().GetType(classname);
        MethodInfo methodInfo = _type.GetMethod(methed);
        methodInfo.Invoke(null, obj);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
