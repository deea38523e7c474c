/*
 * Checks three things. Loading the mod through Hosts changes Bury's portrait path but leaves
 * StrikeIronclad's default. Godot's bootstrap reports success. Every path the patch maps to exists
 * as a file under the Godot project directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using lorvario.NadjaCardSkin.Example;
using lorvario.NadjaCardSkin.Scripts;
using MegaCrit.Sts2.Core.Models.Cards;
using Xunit;

namespace lorvario.NadjaCardSkin.Tests;

public class JobTests
{
    [Fact]
    public void ModLoadsAndPatchesPortraits()
    {
        Hosts.LoadMod(Path.Combine(Hosts.ProjectDir, "NadjaCardSkin.json"));
        Assert.Equal("res://NadjaCard/bury_nadja.png", new Bury().PortraitPath);
        Assert.Equal("res://images/card_portraits/strikeironclad.png", new StrikeIronclad().PortraitPath);
    }

    [Fact]
    public void GodotBootstrapInitializesAssembly()
    {
        Assert.True(Hosts.InitializeGodot());
    }

    [Fact]
    public void EveryPortraitIsAFileOfTheGodotProject()
    {
        // CustomPortraits is private and static, so it is read through reflection with a null
        // target.
        var portraits = (Dictionary<string, string>)typeof(CardModel_GetPortrait_Patch).GetField("CustomPortraits", BindingFlags.NonPublic | BindingFlags.Static)!.GetValue(null)!;
        // Passing the path as the message names whichever portrait file is absent.
        Assert.All(portraits.Values, path => Assert.True(File.Exists(Hosts.FilePath(path)), path));
    }
}
