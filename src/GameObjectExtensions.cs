/*
 * Builds the hierarchy path of a GameObject by prepending each ancestor's name, giving for example
 * "Canvas/Panel/Button".
 */
using UnityEngine;

public static class GameObjectExtensions {
    public static string GetFullName(this GameObject go) {
        string name = go.name;
        while(go.transform.parent != null) {
            go = go.transform.parent.gameObject;
            name = go.name + "/" + name;
        }
        return name;
   }
}
