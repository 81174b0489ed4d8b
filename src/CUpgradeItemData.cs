/*
 * Price and effects of one upgrade step; effects splits effectmsg on '/' once with invariant
 * culture, so "1.5/2" gives {1.5, 2}.
 */
using System;

[Serializable]
public class CUpgradeItemData
	{

	public string effectmsg;
	public int price;
	float[] _effects;
	public float[] effects{
		get{
			if(_effects == null){
				string[] strs = effectmsg.Split('/');
				_effects = new float[strs.Length];
				for(int j = 0 ; j < strs.Length ; j ++){
					_effects[j] = float.Parse(strs[j], System.Globalization.CultureInfo.InvariantCulture);
				}
			}

			return _effects;
		}
	}
	}
