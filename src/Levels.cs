/*
 * A serializable container for per-level save data: lock state, name, star count and whether the
 * level was played.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Levels
{
    public List<LevelData> levels = new List<LevelData>();
}

[Serializable]
public class LevelData
{
    public bool isLocked;

    public string levelName;

    public int numberOfStars;

    public bool playedOnce;
}
