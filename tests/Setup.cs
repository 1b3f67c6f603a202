using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scripts keep their state in statics and read the data folder once, so every test runs in
/// one collection against one data folder that each test empties first.
/// </summary>
public static class Setup
{
    public static readonly string Data = Path.Combine(Path.GetTempPath(), "maze-tests-" + System.Environment.ProcessId);

    [ModuleInitializer]
    internal static void Init()
    {
        Application.persistentDataPath = Data;
        Resources.folder = Path.Combine(Data, "Resources");
    }

    public static void CleanData()
    {
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
        Directory.CreateDirectory(Resources.folder);
    }
}
