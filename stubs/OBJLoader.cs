// Plain stand-in of a runtime Wavefront OBJ importer, not the real library:
// it only builds the object hierarchy (one child per "o"/"g" statement), no meshes.
using System;
using System.IO;
using UnityEngine;

namespace Dummiesman
{
    public class OBJLoader
    {
        public GameObject Load(string path)
        {
            var lines = File.ReadAllLines(path);
            var root = new GameObject(Path.GetFileNameWithoutExtension(path));
            foreach (var line in lines)
            {
                var parts = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 2 && (parts[0] == "o" || parts[0] == "g"))
                    new GameObject(parts[1].Trim()).transform.SetParent(root.transform, false);
            }
            return root;
        }
    }
}
