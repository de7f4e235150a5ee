using System.Collections.Generic;
using Xunit;

public class AchivementTests
{
    // ZGPlayerData.AddQuestCnt: a new code starts at 1, the count rises past the last step by one
    // and then stays, and stops once the reward count passes the number of steps.
    [Fact]
    public void QuestCountStopsOneAboveTheLastStep()
    {
        ZGPlayerData._achivementData.Clear();
        var data = new ZGExcelData_Achivement { CODE = "A900" };
        data.COUNT.AddRange(new[] { 1, 3 });

        for (int i = 0; i < 10; i++) ZGPlayerData.AddQuestCnt(data);
        Assert.Equal(4, ZGPlayerData.GetQuestCNT("A900"));

        ZGPlayerData._achivementData[0].QUEST_COUNT = 0;
        ZGPlayerData._achivementData[0].CNT = 3;
        ZGPlayerData.AddQuestCnt(data);
        Assert.Equal(0, ZGPlayerData.GetQuestCNT("A900"));
    }
}
