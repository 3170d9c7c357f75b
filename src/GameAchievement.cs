/// <summary>
/// Steam achievements; each member name is the achievement's API name.
/// </summary>
public enum GameAchievement { FIRSTRUN, DETAIL, CAR, DRIVE, BUY }
