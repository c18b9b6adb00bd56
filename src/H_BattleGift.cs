/*
 * Serializable battle gift record: an id, a score, and parallel arrays of five reward IDs and
 * counts.
 */
using System;

[Serializable]
public class H_BattleGift
{
    public int id;
    public int score;
    public int[] rewardID;
    public int[] rewardCount;

    public H_BattleGift()
    {
        rewardID = new int[5];
        rewardCount = new int[5];
    }

}
