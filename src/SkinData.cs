/// <summary>
/// Serializable skin row that adds integer attributes, each starting at zero, to the id and name.
/// </summary>
[System.Serializable]
public class SkinData : Data
{
    public int head = 0;
    public int body = 0;
    public int tail = 0;
    public int weights = 0;
    public int quality = 0;
    public int sort = 0;
    public int video = 0;
    public int skill = 0;
}
