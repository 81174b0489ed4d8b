/*
 * Keeps the current offset that all keyed values in CUserData and CCPet are stored against: each
 * is held as value minus key and read as stored plus key. Chanage replaces the key and shifts
 * every stored value of CGameData's user, its pets and CGameManage's run counters by the
 * difference, so every read value stays the same. isChange marks that this re-keying is in
 * progress, which stops the keyed setters from starting another Chanage while it runs.
 */
using UnityEngine;

/// <summary>
/// CS密钥
/// </summary>
public static class CSecretKey {

	/// <summary>
	/// True only while Chanage runs; keyed setters check it to avoid re-keying recursively.
	/// </summary>
	public static bool isChange = false;

	/// <summary>
	/// Current offset; CUserData copies it into its own secretkey field on each change.
	/// </summary>
	public static int secretkey = 0;



	public static void Chanage(int number = 0)
	{
		// Zero means "pick one": Random.Range with ints returns -50 to 49, and a zero result
		// becomes -1, so the key is never 0 after a random pick.
		if(number == 0 )
		{
			number = Random.Range(-50,50);
			if(number == 0 )
			{
				number = -1;
			}
		}
          
        isChange = true;

		// Old key minus new key; adding it to a raw stored value keeps the read value. Example:
		// old 10, new 3, stored 5 reads 15; diff 7 makes stored 12, which reads 12 + 3 = 15.
		int diff = secretkey - number;

		CUserData user = CGameData.instance.userData;

        secretkey = number;
        // Stored in the user data as well, so the saved data carries the key its values were
        // offset with.
        user.secretkey = number;

        // Goes through the property after the key has changed: it reads stored + new and writes
        // back minus new, which leaves the stored value raised by diff.
        user.coin_Gold += diff;
        user.coin_Diamond += diff;
        user.fuel += diff;
		user.coin_LuckyDraw += diff;
		// Covers the five item slots and thirteen profile slots CreateInit allocates; the Add
		// methods change raw values directly.
		for(int i = 0 ,imax = 5; i < imax ; i++)
		{
			user.AddItemCount(i,diff);
		}

        for (int i = 0; i < 13; i++)
        {
            user.AddProfile(i, diff);
        }

        
        for (int i = 0; i < user.cultivateData.pets.Length; i++)
        {
            user.cultivateData.pets[i].exp += diff;
            user.cultivateData.pets[i].hunger += diff;
            user.cultivateData.pets[i].outputCountDown += diff;
        }

        // The run counters are shifted with the same diff, so they have to follow the same offset
        // scheme as the user data.
        CGameManage.instance.distance += diff;
        CGameManage.instance.crashClowns += diff;
        CGameManage.instance.crashFireRing += diff;
        CGameManage.instance.goldNum += diff;
        CGameManage.instance.energy += diff;
        isChange = false;
	}



	
}
