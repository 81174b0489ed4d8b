/// <summary>
/// Award types of the activities: 300 + i is costume i and 400 + i missile i, the two ranges
/// swapped against the goods ids.
/// </summary>
public static class CAConfig
{
	public const int AT_Gold = 1;
	public const int AT_Diamond = 2;
	public const int AT_Fuel = 3;
	public const int AT_LuckyCoin = 4;
	public const int AT_HeadDash = 5;
	public const int AT_HeartReviver = 6;
	public const int AT_Food_1 = 7;
	public const int AT_Food_2 = 8;
	public const int AT_Food_3 = 9;
	public const int AT_Clothing = 300;
	public const int AT_Missiles = 400;

	public static string GetPropNameByType(int type)
	{
		return Localization.instance.Get("award" + type);
	}

	public static string GetIconNameByType(int type)
	{
		return "awards/" + type;
	}
}
