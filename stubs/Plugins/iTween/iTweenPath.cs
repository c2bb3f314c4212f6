// Stand-in for iTween's iTweenPath: a named list of path nodes in the scene; GetPath finds an active one by name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public Color pathColor = Color.cyan;
    public List<Vector3> nodes = new List<Vector3>() { Vector3.zero, Vector3.zero };
    public bool initialized;

    public int nodeCount { get { return nodes.Count; } }

    // The nodes of the active path named requestedName (case is ignored), or null when there is none.
    public static Vector3[] GetPath(string requestedName)
    {
        // Scans the scene, where iTween looks in a table filled by OnEnable.
        foreach (Object o in FindObjectsOfType(typeof(iTweenPath)))
        {
            iTweenPath path = (iTweenPath)o;
            if (string.Equals(path.pathName, requestedName, System.StringComparison.OrdinalIgnoreCase)) return path.nodes.ToArray();
        }
        Debug.Log("No path with that name (" + requestedName + ") exists! Are you sure you wrote it correctly?");
        return null;
    }
}
