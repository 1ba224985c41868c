/*
 * Saves and loads the player's progress as one binary file under the persistent data path. Save
 * and Load walk the same field order: aid, decoded shekels and evilness, each powerup stock, the
 * doubler, the IAP flags and counts, then SceneMeta's data.
 */
using UnityEngine;
using System.IO;

public class Persistent
{
	public static string aid = "none";

	static string path
	{
		get { return Application.persistentDataPath + "/castleDoombadSave"; }
	}

	public static void Save()
	{
		// FileMode.Create replaces any earlier save.
		using(BinaryWriter w = new BinaryWriter(File.Open(path, FileMode.Create)))
		{
			w.Write(aid);
			w.Write(globalData.Decryptionnum(Game.shekels));
			w.Write(globalData.Decryptionnum(Game.evilness));
			foreach(int stock in PowerupStocks.stocks)
			{
				w.Write(stock);
			}
			w.Write(Game.shekelPickupDoubler);
			w.Write(IAP.hasUnlockStages);
			w.Write(IAP.recaptures);
			w.Write(IAP.skipLevels);
			SceneMeta.Write(w);
		}
	}

	public static void Load(bool createIfMissing, int shekels, int evilness, int stocks, int rf)
	{
		// Without a file, the given start values are applied and saved only when createIfMissing
		// is set; otherwise state stays as it is.
		if(!File.Exists(path))
		{
			if(createIfMissing)
			{
				Game.shekels = globalData.Encryptnum(shekels);
				Game.evilness = globalData.Encryptnum(evilness);
				for(int i = 0; i < PowerupStocks.stocks.Length; i++)
				{
					PowerupStocks.stocks[i] = stocks;
				}
				Save();
			}
			return;
		}

		using(BinaryReader r = new BinaryReader(File.OpenRead(path)))
		{
			aid = r.ReadString();
			Game.shekels = globalData.Encryptnum(r.ReadInt32());
			Game.evilness = globalData.Encryptnum(r.ReadInt32());
			for(int i = 0; i < PowerupStocks.stocks.Length; i++)
			{
				PowerupStocks.stocks[i] = r.ReadInt32();
			}
			Game.shekelPickupDoubler = r.ReadBoolean();
			IAP.hasUnlockStages = r.ReadBoolean();
			IAP.recaptures = r.ReadInt32();
			IAP.skipLevels = r.ReadInt32();
			SceneMeta.Read(r, rf);
		}
	}

	public static void ResetData()
	{
		// The aid and the IAP unlock, recapture and skip values are not reset here.
		SceneMeta.ResetData();
		Game.shekels = globalData.Encryptnum(0);
		Game.evilness = globalData.Encryptnum(0);
		for(int i = 0; i < PowerupStocks.stocks.Length; i++)
		{
			PowerupStocks.stocks[i] = 0;
		}
		Game.shekelPickupDoubler = false;
		Save();
	}
}
