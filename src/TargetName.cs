/// <summary>
/// Names six dragon movement targets, from Home to SitTarget.
/// </summary>
public enum TargetName
{
    Home,
    TowardsCamera,
    RunInCircles,
    FlyInCircles,
    DigTarget,
    SitTarget
}
