/// <summary>
/// Road type for stage 3, with RoadWithHard's behaviour unchanged.
/// </summary>
public class Stage3_Road : RoadWithHard {
}
