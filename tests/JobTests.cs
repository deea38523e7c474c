using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Godot.Bridge;
using Godot.NativeInterop;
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
}
