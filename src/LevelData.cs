using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage's data, loaded from Resources/Stages: the bubbles and heroes CreateLevel places, and
/// the stage's moves, targets, star scores, number and name.
/// </summary>
public class LevelData : ScriptableObject
{
    public enum typeBubble { red, pink, blue, green, yellow, rose }
    public enum typeHero { banana, carrot, pear, plum }

    public string stageName;
    public int stageNumber;
    public int limitMoves;
    public int targetsNumber;
    public int Star1;
    public int Star2;
    public int Star3;
    public List<BubbleInfo> bubblesInfo;
    public List<HeroInfo> heroesInfo;
}

[Serializable]
public class BubbleInfo
{
    public LevelData.typeBubble bubbleType;
    public Vector2 position;
}

[Serializable]
public class HeroInfo
{
    public LevelData.typeHero heroType;
    public Vector2 position;
}
