/// <summary>
/// Map table rows: each lazily parses its string column into a cached array on first read.
/// </summary>
[System.Serializable]
public class MapData:Data
{
    public int order;
    public string element="";
    private int[] mapAry;
    public int mapTempId
    {
        get {

            // Parsed only once, so later edits to element are not seen. For "3,5,8" mapAry becomes
            // {3,5,8}; int.Parse throws on any non-numeric piece, including an empty element.
            if (mapAry == null)
            {
                string[] keys = element.Split(',');
                mapAry = new int[keys.Length];
                for (int i = 0; i < keys.Length; i++)
                {
                    mapAry[i] = int.Parse(keys[i]);
                }
            }

            // The int form of Range excludes the max, so each read picks one id at random, using
            // index 0 to 2 in the example.
            int index = UnityEngine.Random.Range(0, mapAry.Length);
            return mapAry[index];
        }
    }
     
}
[System.Serializable]
public class MapParameterData:Data
{

    public string data="";
    private OS_MapItemData[] _itemAry;
    public OS_MapItemData[] dataAry
    {
        get
        {
            // When data is empty the getter returns null and tries again on the next read; each
            // '#'-separated piece becomes one item.
            if (_itemAry == null&&!string.IsNullOrEmpty(data))
            {
                string[] dataStr = data.Split('#');
                _itemAry = new OS_MapItemData[dataStr.Length];
                for (int i = 0; i < _itemAry.Length; i++)
                {
                    _itemAry[i] = new OS_MapItemData(dataStr[i]);
                }
            }
            return _itemAry;
        }
    }
       
}
