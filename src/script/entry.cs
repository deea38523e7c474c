using System.Reflection;
using HarmonyLib;
using MegaCrit.Sts2.Core.Modding;
using MegaCrit.Sts2.Core.Models;
using MegaCrit.Sts2.Core.Localization;

namespace lorvario.NadjaCardSkin.Scripts;

/// <summary>
/// The string names the static method below for the mod loader to call, so renaming Initialize
/// means changing it here too.
/// </summary>
[ModInitializer("Initialize")]
public class Entry
{
    /// <summary>
    /// Nullable because it stays unset until Initialize runs; the static field keeps the instance
    /// reachable after Initialize returns.
    /// </summary>
    private static Harmony? _harmony;

    public static void Initialize()
    {
        // The id string tags every patch this instance applies.
        _harmony = new Harmony("lorvario.NadjaCardSkin");
        // PatchAll scans this assembly for classes marked with HarmonyPatch, so the portrait patch
        // below is applied without being registered by name.
        _harmony.PatchAll(Assembly.GetExecutingAssembly());
    }
}
/// <summary>
/// Targets the property getter, so every read of PortraitPath passes through Postfix after the
/// original getter has produced its value.
/// </summary>
[HarmonyPatch(typeof(CardModel), nameof(CardModel.PortraitPath), MethodType.Getter)]
public static class CardModel_GetPortrait_Patch
{
    /// <summary>
    /// Keys are card class names, not display names, and use the default case-sensitive comparer,
    /// so "bury" would not match "Bury". The table is built once and never changed afterward.
    /// </summary>
    private static readonly System.Collections.Generic.Dictionary<string, string> CustomPortraits =
    new()
    {
        ["Afterlife"] = "res://NadjaCard/afterlife_nadja.png",
        ["BansheesCry"] = "res://NadjaCard/banshees_cry_nadja.png",
        ["Bodyguard"] = "res://NadjaCard/bodyguard_nadja.png",
        ["BoneShards"] = "res://NadjaCard/bone_shards_nadja.png",
        ["BorrowedTime"] = "res://NadjaCard/borrowed_time_nadja.png",
        ["Bury"] = "res://NadjaCard/bury_nadja.png",
        ["Calcify"] = "res://NadjaCard/calcify_nadja.png",
        ["CallOfTheVoid"] = "res://NadjaCard/call_of_the_void_nadja.png",
        ["CaptureSpirit"] = "res://NadjaCard/capture_spirit_nadja.png",
        ["Cleanse"] = "res://NadjaCard/cleanse_nadja.png",
        ["Countdown"] = "res://NadjaCard/countdown_nadja.png",
        ["DanseMacabre"] = "res://NadjaCard/danse_macabre_nadja.png",
        ["DeathMarch"] = "res://NadjaCard/death_march_nadja.png",
        ["Deathbringer"] = "res://NadjaCard/deathbringer_nadja.png",
        ["DeathsDoor"] = "res://NadjaCard/deaths_door_nadja.png",
        ["DefendNecrobinder"] = "res://NadjaCard/defend_necrobinder_nadja.png",
        ["Defile"] = "res://NadjaCard/defile_nadja.png",
        ["Defy"] = "res://NadjaCard/defy_nadja.png",
        ["Delay"] = "res://NadjaCard/delay_nadja.png",
        ["Dirge"] = "res://NadjaCard/dirge_nadja.png",
        ["DrainPower"] = "res://NadjaCard/drain_power_nadja.png",
        ["Dredge"] = "res://NadjaCard/dredge_nadja.png",
        ["Eidolon"] = "res://NadjaCard/eidolon_nadja.png",
        ["EnfeeblingTouch"] = "res://NadjaCard/enfeebling_touch_nadja.png",
        ["Eradicate"] = "res://NadjaCard/eradicate_nadja.png",
        ["Fear"] = "res://NadjaCard/fear_nadja.png",
        ["Flatten"] = "res://NadjaCard/flatten_nadja.png",
        ["ForbiddenGrimoire"] = "res://NadjaCard/forbidden_grimoire_nadja.png",
        ["GlimpseBeyond"] = "res://NadjaCard/glimpse_beyond_nadja.png",
        ["GraveWarden"] = "res://NadjaCard/grave_warden_nadja.png",
        ["Graveblast"] = "res://NadjaCard/graveblast_nadja.png",
        ["HighFive"] = "res://NadjaCard/high_five_nadja.png",
        ["Invoke"] = "res://NadjaCard/invoke_nadja.png",
        ["Lethality"] = "res://NadjaCard/lethality_nadja.png",
        ["NecroMastery"] = "res://NadjaCard/necro_mastery_nadja.png",
        ["Neurosurge"] = "res://NadjaCard/neurosurge_nadja.png",
        ["Pagestorm"] = "res://NadjaCard/pagestorm_nadja.png",
        ["Parse"] = "res://NadjaCard/parse_nadja.png",
        ["Poke"] = "res://NadjaCard/poke_nadja.png",
        ["Protector"] = "res://NadjaCard/protector_nadja.png",
        ["PullAggro"] = "res://NadjaCard/pull_aggro_nadja.png",
        ["PullFromBelow"] = "res://NadjaCard/pull_from_below_nadja.png",
        ["Rattle"] = "res://NadjaCard/rattle_nadja.png",
        ["Reanimate"] = "res://NadjaCard/reanimate_nadja.png",
        ["Reap"] = "res://NadjaCard/reap_nadja.png",
        ["ReaperForm"] = "res://NadjaCard/reaper_form_nadja.png",
        ["RightHandHand"] = "res://NadjaCard/right_hand_hand_nadja.png",
        ["Sacrifice"] = "res://NadjaCard/sacrifice_nadja.png",
        ["Scourge"] = "res://NadjaCard/scourge_nadja.png",
        ["SculptingStrike"] = "res://NadjaCard/sculpting_strike_nadja.png",
        ["SentryMode"] = "res://NadjaCard/sentry_mode_nadja.png",
        ["SharedFate"] = "res://NadjaCard/shared_fate_nadja.png",
        ["Shroud"] = "res://NadjaCard/shroud_nadja.png",
        ["SicEm"] = "res://NadjaCard/sic_em_nadja.png",
        ["Snap"] = "res://NadjaCard/snap_nadja.png",
        ["Soul"] = "res://NadjaCard/soul_nadja.png",
        ["SoulStorm"] = "res://NadjaCard/soul_storm_nadja.png",
        ["Sow"] = "res://NadjaCard/sow_nadja.png",
        ["SpiritOfAsh"] = "res://NadjaCard/spirit_of_ash_nadja.png",
        ["Spur"] = "res://NadjaCard/spur_nadja.png",
        ["Squeeze"] = "res://NadjaCard/squeeze_nadja.png",
        ["StrikeNecrobinder"] = "res://NadjaCard/strike_necrobinder_nadja.png",
        ["SweepingGaze"] = "res://NadjaCard/sweeping_gaze_nadja.png",
        ["TheScythe"] = "res://NadjaCard/the_scythe_nadja.png",
        ["TimesUp"] = "res://NadjaCard/times_up_nadja.png",
        ["Transfigure"] = "res://NadjaCard/transfigure_nadja.png",
        ["Undeath"] = "res://NadjaCard/undeath_nadja.png",
        ["Unleash"] = "res://NadjaCard/unleash_nadja.png",
        ["Wisp"] = "res://NadjaCard/wisp_nadja.png",
    };

    /// <summary>
    /// Harmony binds parameters by name: __instance is the card being read, and __result is the
    /// original getter's return value passed by ref. Renaming either parameter breaks the
    /// injection.
    /// </summary>
    private static void Postfix(CardModel __instance, ref string __result)
    {
        // GetType() returns the runtime subclass, so a Bury card reached through a CardModel
        // reference still yields "Bury". A class derived from a listed card has its own name and
        // does not match.
        string cardName = __instance.GetType().Name;
        if (CustomPortraits.TryGetValue(cardName, out var path))
            __result = path;
    }
}
