/// <summary>
/// 摄像机FOV选择类型
/// </summary>
public enum TOUCHTYPE
{
    /// <summary>
    /// The values are compared against a camera FOV threshold of 4.0.
    /// </summary>
    FINGER = 0,						//当摄像机FOV小于4.0,使用此值提高角色触摸敏感度
    MOUSE = 1,						//当摄像机FOV大于于4.0,使用此值提高鼠标点击敏感度			
}
