namespace Ord.Client
{
	using System;
	using System.IO;
	using System.Runtime.Serialization.Formatters.Binary;
	using UnityEngine;
	using Ord.Client.Network;
	using Ord.Common;
	using Ord.Common.Packet;
	using Ord.Common.PlayerData;

	public static class CLocalSave
	{
		static CLocalSave()
		{
		}

		//************************************************
		//実処理的な。ファイルを作る
		private static void Serialize(string path, object obj)
		{
			var binary = new BinaryFormatter();
			// File.Create truncates any existing file at this path, and the using block closes the
			// stream even when serializing throws.
			using(var stream = File.Create(path))
			{
				
				binary.Serialize(stream, obj);
			}
		}

		//************************************************
		//実処理的な。ファイルをロードする
		private static object Deserialize(string path)
		{
			var binary = new BinaryFormatter();
			// Only the replay's types (what Save is given) may be built from the file.
			binary.Binder = new CSerializeBinder(typeof(CReplayData), typeof(COneFC), typeof(COneNotify), typeof(ReqWeapon), typeof(PlayerDataBattleMember));
			object ret;
			using(var stream = File.OpenRead(path))
			{
				ret = binary.Deserialize(stream);
			}
			return ret;
		}

		//ファイル系内容なので、返り値が必要。falseならファイルピンチ
		public static bool Save(string path, object data)
		{
			//データパスを取得して保存する
			string savePath	= ToSavePath(path);
			
			var dir = Path.GetDirectoryName(savePath);
			// The directory is made first so nested paths such as "replay/a.dat" can be saved;
			// CreateDirectory also creates missing parent folders.
			if(!Directory.Exists(dir))
			{
				Directory.CreateDirectory(dir);
			}

			// Only serializing sits in the try, so an exception from creating the directory
			// reaches the caller instead of returning false.
			try
			{
				//システマチックにSerialize
				Serialize(savePath, data);
			}
			catch(Exception ex)
			{
				Debug.LogException(ex);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns false and leaves data null when the file is missing or reading fails; a cast to
		/// the wrong T also throws inside the try and so returns false.
		/// </summary>
		public static bool Load<T>(string path, out T data) where T : class
		{
			data = null;
			string savePath	= ToSavePath(path);

			if(!File.Exists(savePath)) return false;
			
			try
			{
				data = (T)Deserialize(savePath);
			}
			catch(Exception ex)
			{
				Debug.LogException(ex);
				return false;
			}
			return true;
		}
		

		//Applacation.persistentをパスに付け加え文字列で返す
		//ファイルではない事に注意
		private static string ToSavePath(string path)
		{
			// For example, "replay/a.dat" becomes persistentDataPath + "/replay/a.dat", so Save
			// and Load given the same string use the same file.
			return UnityEngine.Application.persistentDataPath + "/" + path;
		}
    }
}
