using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests
{
    [Fact]
    public void TheDataAssetHoldsTheRanksKnivesRolesAndPrefabs()
    {
        World.Fresh();
        MyScriptsSaveData data = MyScriptsSaveData.GetManagerVars();
        Assert.Equal(new[] { "Bronze", "Silver", "Gold", "Platinum", "Diamond" }, data.levels.Select(l => l.LevelName));
        Assert.Equal(new[] { 20, 60, 120, 200, 300 }, data.levels.Select(l => l.LevelUpgradeNum));
        Assert.All(data.levels, l => Assert.Equal(l.LevelLeader, l.LevelDiffOneNum + l.LevelDiffTwoNum + l.LevelDiffThrNum));
        Assert.Equal(new[] { 3, 3, 4, 5, 5, 6, 6, 7, 7, 8 }, data.kinfes.Select(k => k.KinfeNum));
        Assert.Equal(new[] { 0, 0, 0, 400, 400, 900, 0, 1500, 1500, 3000 }, data.kinfes.Select(k => k.KinfePrice));
        Assert.Equal("Kinfe9", data.kinfes[9].kinfePrb.name);
        Assert.Equal(3000, data.Roles[3].rolePrice);
        Assert.All(data.Roles, r => Assert.Equal(7, r.roleColors.Count));
        Assert.Equal("role3_6_loser", data.Roles[3].roleColors[6].loser.name);
        Assert.Equal("Defense6", data.Roles[0].defense[6].name);
        Assert.Equal("Leader", data.LeaderPrb.name);
        Assert.Equal(ObstacleState.Move, data.ObstaclePrbFour.GetComponent<ObstacleControl>().state);
        Assert.Equal(propType.weaponB, data.weaponBProp.GetComponent<Prop>().type);
        Assert.Contains("Adam", data.nameStr);
    }
}
