/// <summary>
/// Serializable task row adding type, description, number, reward and colour fields.
/// </summary>
[System.Serializable]
public class TaskData:Data
{
    public int type = 0;
    public string description= "";
    public int number = 0;
    public int reward = 0;
    public int colour = 0;
}
