// Stand-in for Slay the Spire 2's LocString (sts2.dll).
namespace MegaCrit.Sts2.Core.Localization;

public class LocString;
