// Stand-in for the BepInEx loader and R2API.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BepInEx.Logging;
using RoR2;

namespace BepInEx
{
    public class BaseUnityPlugin { protected ManualLogSource Logger => new(GetType().GetCustomAttribute<BepInPlugin>().Name); }

    public class BepInPlugin(string GUID, string Name, string Version) : Attribute { public string Name = Name; }
    public class BepInDependency(string GUID, BepInDependency.DependencyFlags flags) : Attribute { public enum DependencyFlags { HardDependency } }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        private void Log(string level, object data) => System.Console.WriteLine($"[{level}:{sourceName}] {data}");
        public void LogDebug(object data) => Log("Debug", data);
        public void LogError(object data) => Log("Error", data);
        public void LogFatal(object data) => Log("Fatal", data);
        public void LogInfo(object data) => Log("Info", data);
        public void LogMessage(object data) => Log("Message", data);
        public void LogWarning(object data) => Log("Warning", data);
    }
}

namespace R2API.Utils
{
    public class R2APISubmoduleDependency(params string[] submodules) : Attribute { }

    public static class CommandHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddToConsoleWhenReady()
        {
            // This stub registers every ConCommand method of the calling assembly at once, whereas
            // R2API defers registration until the game console is ready.
            foreach (MethodInfo method in Assembly.GetCallingAssembly().GetTypes().SelectMany(type => type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(method => method.IsDefined(typeof(ConCommandAttribute))))
            {
                RoR2.Console.instance.commands[method.GetCustomAttribute<ConCommandAttribute>().commandName] = method;
            }
        }
    }
}

namespace BepInEx.Configuration
{
    class Placeholder { }
}
