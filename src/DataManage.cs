using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the game's data tables, one per record type, each keyed by record id. The tables are
/// read once by initForeverTable from the TextAssets Data/&lt;type name&gt; (JSON of a DataArray).
/// </summary>
public class DataManage : SingleClass<DataManage>
{
    private Dictionary<Type, object> tableDic = new Dictionary<Type, object>();

    public void initForeverTable()
    {
        loadTable<MapData>();
        loadTable<MapParameterData>();
        loadTable<SkinData>();
        loadTable<TaskData>();
        loadTable<LoginPackData>();
    }

    private void loadTable<T>() where T : Data
    {
        TextAsset textAsset = SingleClass<ResourcesManage>.Manage.loadAsset<TextAsset>("Data", typeof(T).Name);
        DataArray<T> dataArray = JsonUtility.FromJson<DataArray<T>>(textAsset.text);
        tableDic[typeof(T)] = new DataTable<T>(dataArray.dataArray);
    }

    public DataTable<T> getTable<T>() where T : Data
    {
        return (DataTable<T>)tableDic[typeof(T)];
    }
}

/// <summary>
/// One data table: its records keyed by id.
/// </summary>
public class DataTable<T> where T : Data
{
    public Dictionary<int, T> table = new Dictionary<int, T>();

    public DataTable(T[] dataArray)
    {
        foreach (T data in dataArray)
        {
            table.Add(data.id, data);
        }
    }

    /// <summary>
    /// Returns null for an id the table does not hold.
    /// </summary>
    public T getData(int id)
    {
        T data;
        table.TryGetValue(id, out data);
        return data;
    }
}
