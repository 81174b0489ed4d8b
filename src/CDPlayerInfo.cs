/// <summary>
/// One ranking row.
/// </summary>
public class CDPlayerInfo
{
	public int ranking;
	public string nickname;
	public int score;
	public int distance;
}
