// Stand-in for Slay the Spire 2's CardModel (sts2.dll).
namespace MegaCrit.Sts2.Core.Models;

public abstract class CardModel
{
    public virtual string PortraitPath => $"res://images/card_portraits/{GetType().Name.ToLowerInvariant()}.png";
}
