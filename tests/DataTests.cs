// The data tables the game ships, read through DataManage as initGame reads them.
using System.Linq;
using Xunit;

/// <summary>
/// Loads the shipped tables once through initForeverTable and checks their row counts, ids and
/// layout positions. The other tests build single rows of MapData, LoginPackData and OS_MapItemData
/// by hand to check how each one parses its text fields. The collection name puts these tests in
/// the same sequential group as the other Game tests.
/// </summary>
[Collection("Game")]
public class DataTests
{
    [Fact]
    public void shippedTablesLoadAndEveryLayoutParses()
    {
        DataManage.Manage.initForeverTable();

        // Skin ids must be exactly 1 to 6, with no gaps or extras, once sorted.
        Assert.Equal(Enumerable.Range(1, 6), DataManage.Manage.getTable<SkinData>().table.Keys.OrderBy(id => id));
        Assert.Equal(7, DataManage.Manage.getTable<LoginPackData>().table.Count);
        Assert.NotNull(DataManage.Manage.getTable<TaskData>().getData(1));
        var types = new System.Collections.Generic.HashSet<MapObjType>();
        foreach (MapParameterData layout in DataManage.Manage.getTable<MapParameterData>().table.Values)
        {
            foreach (OS_MapItemData item in layout.dataAry)
            {
                types.Add(item.itemType);
                Assert.InRange(item.itemPos.x, -2, 2);
                Assert.InRange(item.itemPos.z, 0, 15);
            }
        }
        // Together, the layouts must use every MapObjType value at least once, so a type with no
        // layout row fails here.
        Assert.Equal(System.Enum.GetValues(typeof(MapObjType)).Length, types.Count);
        // An id that is not in the table gives null rather than throwing.
        Assert.Null(DataManage.Manage.getTable<MapData>().getData(999));
    }

    [Fact]
    public void mapTempIdPicksFromItsElementList()
    {
        MapData mapData = new MapData { element = "3,7,9" };
        // Fifty reads are taken because the value may differ from one read to the next, and every
        // read must be one of the listed ids.
        for (int i = 0; i < 50; i++)
        {
            Assert.Contains(mapData.mapTempId, new[] { 3, 7, 9 });
        }
    }

    [Fact]
    public void loginAwardReadsIdAndCount()
    {
        // The id comes before the colon and the count after it: "5:100" gives id 5 and count 100.
        LoginPackData pack = new LoginPackData { award = "5:100" };
        Assert.Equal(100, pack.awardNum);
        Assert.Equal(5, pack.awardId);
    }

    [Fact]
    public void layoutRowReadsEveryField()
    {
        // From this row the type is 5 (Rockfall), hp 3, fall time 20, dwell time 40, and the
        // position has x -1 and z 9.
        OS_MapItemData item = new OS_MapItemData("5,0,3:4,1:20:40,2,-1:9");
        Assert.Equal(MapObjType.Rockfall, item.itemType);
        Assert.Equal(3, item.itemHp);
        Assert.Equal(20, item.fallTime);
        Assert.Equal(40, item.dwellTime);
        Assert.Equal(-1, item.itemPos.x);
        Assert.Equal(9, item.itemPos.z);
        // A type number with no MapObjType value, such as 42, falls back to Block.
        Assert.Equal(MapObjType.Block, new OS_MapItemData("42,0,0:0,0:0:0,0,0:0").itemType);
    }
}
