// Small replacement for the inspector and serialisation library (FullInspector): behaviours whose
// fields the library serialises, the settings with their processors, and the types src/FullInspector
// names.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace FullInspector
{
    public class BaseBehavior : MonoBehaviour
    {
        protected virtual void Awake()
        {
            fiSettings.Load();
        }
    }

    public class BaseBehavior<TSerializer> : BaseBehavior { }

    /// <summary>Serialises with the FullSerializer library; fields are kept live here.</summary>
    public class FullSerializerSerializer { }

    public static class fiSettings
    {
        public static bool EmitWarnings;
        public static string RootDirectory = "Assets/FullInspector2/";
        static bool loaded;

        /// <summary>The first use runs every fiSettingsProcessor in the loaded assemblies, once.</summary>
        public static void Load()
        {
            if (loaded) return;
            loaded = true;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types.Where(t => typeof(fiSettingsProcessor).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
                {
                    ((fiSettingsProcessor)Activator.CreateInstance(t)).Process();
                }
            }
        }
    }

    public class fiGraphMetadata { }
}

namespace FullInspector.Internal
{
    public sealed class InspectedProperty { }
    public sealed class InspectedMethod { }
}

namespace FullInspector.Serializers.Formatter
{
    public class DictionarySurrogateSelector { }
}
