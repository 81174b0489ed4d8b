/*
 * Serializable amount of one currency, pairing a coin kind with a count.
 */
using System;

[Serializable]
public class CDCoin
	{
		public int number;
		public ECoin type;

	public CDCoin ()
	{
	}

	public CDCoin(ECoin _type , int _num){
		number = _num;
		type = _type;
	}
	}

public enum ECoin
{
	CT_Gold,
	CT_Diamond,
	CT_RMB
}
