using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
    public static readonly string Data = Path.Combine(Path.GetTempPath(), "maze-tests-" + Environment.ProcessId);

    static readonly List<(FieldInfo field, object value)> initialStatics = new List<(FieldInfo, object)>();

    [ModuleInitializer]
    internal static void Init()
    {
        Application.persistentDataPath = Data;
        foreach (var type in typeof(GameConfiguration).Assembly.GetTypes())
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add((f, f.GetValue(null)));
    }

    public static void CleanData()
    {
        if (Directory.Exists(Data)) Directory.Delete(Data, true);
        Directory.CreateDirectory(Data);
    }

    /// <summary>A fresh start of the game on an empty data folder, as a new process: the scripts' statics start over.</summary>
    public static void Start()
    {
        CleanData();
        foreach (var (field, value) in initialStatics) field.SetValue(null, value is Array a ? a.Clone() : value);
        Host.Boot(Data);
    }

    /// <summary>Runs typed commands through the host and returns what it printed.</summary>
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        var before = Console.Out;
        Console.SetOut(output);
        try { foreach (var c in commands) Host.Execute(c); }
        finally { Console.SetOut(before); }
        return output.ToString();
    }

    /// <summary>Runs the host as its own process on the data folder, with the commands as its input.</summary>
    public static (string output, int exitCode) RunProcess(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", "Host.dll \"" + Data + "\"")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using var process = Process.Start(info);
        foreach (var c in commands) process.StandardInput.WriteLine(c);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        Assert.True(process.WaitForExit(60000));
        return (output, process.ExitCode);
    }

    public static GameObject Object(string name) => Engine.SceneObjects.First(g => g.name == name && g.activeInHierarchy);
}
