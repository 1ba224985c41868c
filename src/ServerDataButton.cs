/*
 * Restores the save held on the server. If a server record is present, its base64-decoded bytes
 * overwrite the local save file, and the game reloads it through Persistent.Load.
 */
using UnityEngine;
using System;
using System.IO;

public class ServerDataButton : MonoBehaviour
{	
	void OnClick ()
	{
		if(globalData.serverRecord != string.Empty)
		{
			string path = Application.persistentDataPath + "/castleDoombadSave";

			byte[] array = Convert.FromBase64String(globalData.serverRecord);

			// FileMode.Create truncates any existing save before the write.
			FileStream fs = File.Open(path, FileMode.Create);
			   
			fs.Write(array, 0, array.Length);
			fs.Close();

			
			Persistent.Load(false,0,0,0,0);
			
			Audio.Play(Audio.audioIns.category);
		}
	}
}
