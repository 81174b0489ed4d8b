/// <summary>
/// One award: a CAConfig type and a count, from the text "type,value".
/// </summary>
public class CAAward
{
	public int type;
	public int value;

	public CAAward(string s)
	{
		string[] args = s.Split(',');
		type = int.Parse(args[0]);
		value = int.Parse(args[1]);
	}
}
