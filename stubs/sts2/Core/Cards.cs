// Stand-in for a few of Slay the Spire 2's cards (sts2.dll).
namespace MegaCrit.Sts2.Core.Models.Cards;

public class Bury : CardModel;

public class Afterlife : CardModel;

public class StrikeNecrobinder : CardModel;

public class StrikeIronclad : CardModel;
