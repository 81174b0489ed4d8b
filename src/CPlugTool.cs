using System.Text;

public static class CPlugTool
{
	/// <summary>
	/// The text as it reads after a trip through UTF-8.
	/// </summary>
	public static string ToUTF8(string s)
	{
		return Encoding.UTF8.GetString(Encoding.UTF8.GetBytes(s));
	}
}
