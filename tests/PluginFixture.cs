using System;
using System.IO;
using System.Reflection;
using RoR2;
using Xunit;

namespace ItemRouletteChinese.Tests
{
    /// <summary>
    /// Starts the plug-in once per test process as the host does: zh-CN, new Plugin, Awake, Start.
    /// The patches and the cached language live for the whole process.
    /// </summary>
    public sealed class PluginFixture
    {
        public PluginFixture()
        {
            Language.SetCurrentLanguage("zh-CN");
            var plugin = new Plugin();
            foreach (var message in new[] { "Awake", "Start" })
                typeof(Plugin).GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(plugin, null);
        }

        /// <summary>What the stand-ins write to standard output while action runs, last newline cut.</summary>
        internal static string Written(Action action)
        {
            var original = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return writer.ToString().TrimEnd('\r', '\n');
        }
    }

    [CollectionDefinition("Plugin")]
    public sealed class PluginCollection : ICollectionFixture<PluginFixture>
    {
    }
}
