// Stand-in for Slay the Spire 2's ModInitializerAttribute (sts2.dll), which its mod loader reads.
using System;

namespace MegaCrit.Sts2.Core.Modding;

[AttributeUsage(AttributeTargets.Class)]
public class ModInitializerAttribute(string initializerMethod) : Attribute
{
    public string InitializerMethod { get; } = initializerMethod;
}
