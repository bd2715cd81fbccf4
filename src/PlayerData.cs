using CodeStage.AntiCheat.ObscuredTypes;
using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity can save these type-and-level pairs.
/// </summary>
[Serializable]
public class PlayerHero
{
    public PlayerData.TYPE type;
    public int level;
}

[Serializable]
public class PlayerGun
{
    public GunData.TYPE type;
    public int level;
}
