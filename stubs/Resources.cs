// Stand-in for the Unity engine: Resources reads the text .asset files under Application.dataPath/Resources.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using YamlDotNet.RepresentationModel;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(Application.dataPath, "Resources", path + ".asset");
            if (!File.Exists(file)) return null;
            var yaml = new YamlStream();
            yaml.Load(new StringReader(File.ReadAllText(file)));
            var asset = (T)Fill(((YamlMappingNode)yaml.Documents[0].RootNode).Children.Values.First(), typeof(T));
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object =>
            Directory.GetFiles(Path.Combine(Application.dataPath, "Resources", path), "*.asset").Order()
                .Select(file => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(file)))).ToArray();

        // Fills each public field from the key of its name, or of Unity's serialized name (m_Value for value).
        static object Fill(YamlNode node, Type type)
        {
            if (node is YamlScalarNode scalar) return Convert.ChangeType(scalar.Value, type, CultureInfo.InvariantCulture);
            var map = ((YamlMappingNode)node).Children.ToDictionary(p => p.Key.ToString(), p => p.Value);
            var value = RuntimeHelpers.GetUninitializedObject(type);
            // Only public fields are filled here, so an asset's private [SerializeField] fields
            // stay null or zero, whereas Unity's loading fills them.
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (map.TryGetValue(field.Name, out var child) || map.TryGetValue("m_" + char.ToUpper(field.Name[0]) + field.Name[1..], out child))
                    field.SetValue(value, Fill(child, field.FieldType));
            return value;
        }
    }
}
