using System;

/// <summary>
/// What a good costs to buy.
/// </summary>
[Serializable]
public class CDPrice
{
	public ECoin coinType;
	public int price;
}
