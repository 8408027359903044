/*
 * Invokes public static methods by class and method name through reflection and records the class
 * names used in strList. Start makes two such calls on sd.global_Singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine.Networking;

public class test_global : MonoBehaviour {
    public static List<string> strList = new List<string>();
    private static bool isListed = false;
	// Use this for initialization
	void Start () {
        InvokeStatic("sd.global_Singleton", "bb", new object[] { "22323" });
        InvokeStatic("sd.global_Singleton", "bbs", null);
    }

    public static void InvokeStatic(string classname,string method,object[] args)
    {
        // A class is appended on every call except an "active" call for a class already listed, so
        // repeated names can occur.
        isListed = false;
        foreach (string str in strList)
        {
            if (str == classname && method == "active")
            {
                isListed = true;
            }
        }
        if (!isListed)
        {
            strList.Add(classname);
        }
        
        // An unknown class or method makes the following call throw, and because the target is
        // null, only static methods can be invoked.
        Type type = Assembly.GetExecutingAssembly().GetType(classname);
        MethodInfo methodInfo = type.GetMethod(method);
        methodInfo.Invoke(null, args);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
