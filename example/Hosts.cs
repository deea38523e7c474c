// Stands in for the hosts: Godot's .NET host, and Slay the Spire 2's mod loader and card screen.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Godot.Bridge;
using Godot.NativeInterop;
using MegaCrit.Sts2.Core.Modding;
using MegaCrit.Sts2.Core.Models;

namespace lorvario.NadjaCardSkin.Example;

public static class Hosts
{
    public static readonly string ProjectDir = FindProjectDir();

    /// <summary>
    /// Initializes Godot first, then loads the mod from its manifest. Each argument names a card
    /// class looked up in the namespace that holds the cards of CardModel's assembly. A name with
    /// no matching type is reported and skipped.
    /// </summary>
    public static void Main(string[] cardNames)
    {
        Console.WriteLine($"godotsharp_game_main_init returned {InitializeGodot()}");
        Console.WriteLine($"loaded mod {LoadMod(Path.Combine(ProjectDir, "NadjaCardSkin.json"))}");
        foreach (var name in cardNames)
        {
            var type = typeof(CardModel).Assembly.GetType($"MegaCrit.Sts2.Core.Models.Cards.{name}");
            if (type == null)
            {
                Console.WriteLine($"{name}: no such card");
                continue;
            }
            // The card is created through its parameterless constructor. Its PortraitPath is read
            // only after LoadMod has run the mod's initializer.
            var path = ((CardModel)Activator.CreateInstance(type)!).PortraitPath;
            Console.WriteLine($"{name}: {path} ({(File.Exists(FilePath(path)) ? "a file" : "no file")} in src/)");
        }
    }

    public static unsafe bool InitializeGodot()
    {
        // InitializeFromGameProject is non-public and lives in a type named only by string, so it
        // is reached through reflection. Its method handle is then called as an unmanaged function
        // pointer.
        var main = Type.GetType("GodotPlugins.Game.Main, NadjaCardSkin")!.GetMethod("InitializeFromGameProject", BindingFlags.NonPublic | BindingFlags.Static)!;
        var init = (delegate* unmanaged<IntPtr, IntPtr, IntPtr, int, godot_bool>)main.MethodHandle.GetFunctionPointer();
        // UnmanagedCallbacks is a non-public nested type, so its size comes from its type handle
        // rather than from sizeof. The same size is passed to the call.
        var size = RuntimeHelpers.SizeOf(typeof(NativeFuncs).GetNestedType("UnmanagedCallbacks", BindingFlags.NonPublic)!.TypeHandle);
        var unmanagedCallbacks = stackalloc byte[size];
        var managedCallbacks = stackalloc byte[sizeof(ManagedCallbacks)];
        return init(IntPtr.Zero, (IntPtr)managedCallbacks, (IntPtr)unmanagedCallbacks, size).ToBool();
    }

    public static string LoadMod(string manifestPath)
    {
        // The manifest's "id" is also used as the assembly name to load.
        var id = JsonDocument.Parse(File.ReadAllText(manifestPath)).RootElement.GetProperty("id").GetString()!;
        // Single throws unless exactly one type in that assembly carries ModInitializerAttribute.
        var modClass = Assembly.Load(id).GetTypes().Single(t => t.IsDefined(typeof(ModInitializerAttribute)));
        // Invoke with null target and no arguments works only for a static, parameterless
        // initializer method.
        modClass.GetMethod(modClass.GetCustomAttribute<ModInitializerAttribute>()!.InitializerMethod)!.Invoke(null, null);
        return id;
    }

    public static string FilePath(string resPath) => Path.Combine(ProjectDir, resPath["res://".Length..]);

    private static string FindProjectDir()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the output directory until an ancestor contains src/project.godot.
        while (!File.Exists(Path.Combine(dir.FullName, "src", "project.godot")))
            dir = dir.Parent!;
        return Path.Combine(dir.FullName, "src");
    }
}
