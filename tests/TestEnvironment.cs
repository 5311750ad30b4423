/*
 * Gives the test run its own settings folder before any add-in code runs, and turns off parallel
 * test runs, since the tests share static add-in state. The module initializer creates a unique
 * temporary folder and points the config home variable at it. The path properties then locate the
 * add-in's config file under ApplicationData, and WriteConfig writes it there.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Declared here so the compiler recognizes [ModuleInitializer] on a framework that does not
    /// define this attribute.
    /// </summary>
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace OutlookAddInCalsafen.Tests
{
    /// <summary>Points ApplicationData (Mono: XDG_CONFIG_HOME) at a temporary folder before the add-in's singletons start.</summary>
    internal static class TestEnvironment
    {
        public static string AppData { get; private set; }

        /// <summary>
        /// Runs when the test assembly loads, before any test class or add-in singleton touches the
        /// settings path.
        /// </summary>
        [ModuleInitializer]
        internal static void Init()
        {
            // A new GUID each run, so runs never share or overwrite each other's config and logs.
            AppData = Path.Combine(Path.GetTempPath(), "calsafen-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(AppData);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", AppData);
        }

        public static string AddInDir => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BRAVITRO.OutlookAddInCalsafen");
        public static string ConfigFile => Path.Combine(AddInDir, "config", "OutlookAddInCalsafen.cfg");

        /// <summary>
        /// Creates the config folder first, as it does not exist in a fresh folder.
        /// </summary>
        public static void WriteConfig(string xml)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
            File.WriteAllText(ConfigFile, xml);
        }
    }
}
