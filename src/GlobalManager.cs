/*
 * Creates the "GlobalManager" object from its Resources prefab only when none with that name
 * exists.
 */
using UnityEngine;

public class GlobalManager: MonoBehaviour
{
    public static void Check()
    {
        GameObject globalManager = GameObject.Find("GlobalManager");
        if (globalManager == null)
        {
            var obj =  Instantiate(Resources.Load("Prefabs/GlobalManager"));
            obj.name = "GlobalManager";
        }
    }

}
