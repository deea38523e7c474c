using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Godot.Bridge;
using Godot.NativeInterop;
using lorvario.NadjaCardSkin.Scripts;
using MegaCrit.Sts2.Core.Modding;
using MegaCrit.Sts2.Core.Models.Cards;
using Xunit;

namespace lorvario.NadjaCardSkin.Tests;

public class JobTests
{
    [Fact]
    public void ModLoadsAndPatchesPortraits()
    {
        var modClass = Assembly.Load("NadjaCardSkin").GetTypes().Single(t => t.IsDefined(typeof(ModInitializerAttribute)));
        modClass.GetMethod(modClass.GetCustomAttribute<ModInitializerAttribute>()!.InitializerMethod)!.Invoke(null, null);
        Assert.Equal("res://NadjaCard/bury_nadja.png", new Bury().PortraitPath);
        Assert.Equal("res://images/card_portraits/strikeironclad.png", new StrikeIronclad().PortraitPath);
    }

    [Fact]
    public unsafe void GodotBootstrapInitializesAssembly()
    {
        var main = Type.GetType("GodotPlugins.Game.Main, NadjaCardSkin")!.GetMethod("InitializeFromGameProject", BindingFlags.NonPublic | BindingFlags.Static)!;
        var init = (delegate* unmanaged<IntPtr, IntPtr, IntPtr, int, godot_bool>)main.MethodHandle.GetFunctionPointer();
        var size = RuntimeHelpers.SizeOf(typeof(NativeFuncs).GetNestedType("UnmanagedCallbacks", BindingFlags.NonPublic)!.TypeHandle);
        var unmanagedCallbacks = stackalloc byte[size];
        var managedCallbacks = stackalloc byte[sizeof(ManagedCallbacks)];
        Assert.True(init(IntPtr.Zero, (IntPtr)managedCallbacks, (IntPtr)unmanagedCallbacks, size).ToBool());
    }

    [Fact]
    public void EveryPortraitIsAFileOfTheGodotProject()
    {
        var portraits = (Dictionary<string, string>)typeof(CardModel_GetPortrait_Patch).GetField("CustomPortraits", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "src", "project.godot")))
            dir = dir.Parent!;
        Assert.All(portraits.Values, path => Assert.True(File.Exists(Path.Combine(dir.FullName, "src", path["res://".Length..])), path));
    }
}
