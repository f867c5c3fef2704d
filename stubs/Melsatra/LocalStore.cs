// Shared by the outside-service stand-ins below: where their files lie (settings, under persistentDataPath
// by default) and how their JSON is read into the plain dictionaries and lists the game expects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Melsatra
{
    internal static class LocalStore
    {
        public static string GetPath(string setting, string fileName)
        {
            string path = Environment.GetEnvironmentVariable(setting);
            return string.IsNullOrEmpty(path) ? Path.Combine(Application.persistentDataPath, fileName) : path;
        }

        // Numbers come back as long (or double), as MiniJSON gives them.
        public static object ToObject(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    return element.EnumerateObject().ToDictionary(x => x.Name, x => ToObject(x.Value));
                case JsonValueKind.Array:
                    return element.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long number;
                    return element.TryGetInt64(out number) ? (object)number : element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
