/// <summary>
/// Constant event-label strings. Flurry_StageClear is indexed by stage number: entry 0 is empty,
/// and entry n, for n from 1 to 20, holds the label naming stage n.
/// </summary>
public class Alice3
{
	public const string Flurry_TotalStar = "total star";
	public const string Flurry_Launch = "launch game";
	public const string Flurry_PlayAd = "play Ad";
	public const string Flurry_RefusedAd = "refused Ad";
	public static string[] Flurry_StageClear
		= {
			string.Empty,
			"stage1 clear",
			"stage2 clear",
			"stage3 clear",
			"stage4 clear",
			"stage5 clear",
			"stage6 clear",
			"stage7 clear",
			"stage8 clear",
			"stage9 clear",
			"stage10 clear",
			"stage11 clear",
			"stage12 clear",
			"stage13 clear",
			"stage14 clear",
			"stage15 clear",
			"stage16 clear",
			"stage17 clear",
			"stage18 clear",
			"stage19 clear",
			"stage20 clear",
		};
}
