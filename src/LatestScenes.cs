/// <summary>
/// A shared static flag, false until some code sets it, that persists across scene loads.
/// </summary>
public static class LatestScenes
{
    public static bool reloadedBuildingScene = false;
}
