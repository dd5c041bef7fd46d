/// <summary>
/// Serializable containers for id-and-name table rows, with a generic array wrapper.
/// </summary>
[System.Serializable]
public class DataArray<T> where T:Data
{
    public T[] dataArray;
}
[System.Serializable]
public class Data
{
    public int id;
    public string name="";

}
