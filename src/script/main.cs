/*
 * At startup, Godot calls the exported entry point to set up managed scripting. It routes the core
 * assembly's native imports to Godot's library, installs the native function table, returns
 * managed callbacks and registers this assembly's scripts. Exceptions are printed and reported as
 * failure.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Godot;
using Godot.Bridge;
using Godot.NativeInterop;

// ReSharper disable once CheckNamespace
namespace GodotPlugins.Game;

internal static class Main
{
    [UnmanagedCallersOnly(EntryPoint = "godotsharp_game_main_init")]
    private static godot_bool InitializeFromGameProject(IntPtr godotDllHandle, IntPtr outManagedCallbacks,
        IntPtr unmanagedCallbacks, int unmanagedCallbacksSize)
    {
        try
        {
            DllImportResolver dllImportResolver = new GodotDllImportResolver(godotDllHandle).OnResolveDllImport;

            var coreApiAssembly = typeof(GodotObject).Assembly;

            // This runs before the native calls below, so P/Invoke in the core assembly resolves
            // against the library handle Godot passed in.
            NativeLibrary.SetDllImportResolver(coreApiAssembly, dllImportResolver);

            NativeFuncs.Initialize(unmanagedCallbacks, unmanagedCallbacksSize);

            ManagedCallbacks.Create(outManagedCallbacks);

            ScriptManagerBridge.LookupScriptsInAssembly(typeof(Main).Assembly);

            return godot_bool.True;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            return false.ToGodotBool();
        }
    }
}
