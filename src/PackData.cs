/// <summary>
/// Reward table rows whose award string "id:num" is split into two ints on first read.
/// </summary>
[System.Serializable]
public class LoginPackData : Data
{
    public string award= "";

    private int _awardId;
    private int _awardNum;
    public int awardId
    {
        get {
            // Zero means not parsed yet, so an award with id 0 is parsed again on every read. For
            // "1001:5", awardId is 1001 and awardNum is 5.
            if (_awardId.Equals(0))
            {
                parseAward();
            }
            return _awardId; }
    }
    public int awardNum
    {
        get {
            if (_awardNum.Equals(0))
            {
                parseAward();
            }
            return _awardNum;
        }
    }


    void parseAward()
    {
        // A string without ':' throws IndexOutOfRangeException, and a non-numeric part throws
        // FormatException.
        string[] awardParts = award.Split(':');
        _awardId = int.Parse(awardParts[0]);
        _awardNum = int.Parse(awardParts[1]);
    }
}

[System.Serializable]
public class OnlineRewardData : Data
{
    public int waittime;
    public string award= "";

    private int _awardId;
    private int _awardNum;
    public int waitTime;
    public int awardId
    {
        get {
            // Same lazy parse as LoginPackData, with the same zero-means-unparsed rule.
            if (_awardId.Equals(0))
            {
                parseAward();
            }
            return _awardId; }
    }
    public int awardNum
    {
        get {
            if (_awardNum.Equals(0))
            {
                parseAward();
            }
            return _awardNum;
        }
    }


    void parseAward()
    {
        string[] awardParts = award.Split(':');
        _awardId = int.Parse(awardParts[0]);
        _awardNum = int.Parse(awardParts[1]);
    }
}
