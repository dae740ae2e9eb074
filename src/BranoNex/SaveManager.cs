/*
 * Persists one CCPermanentData object as a BinaryFormatter file under the persistent data path.
 * GetInstance attaches the manager to the GameManager object and loads the file once. Callers then
 * change PermanentData in place and call SavePermanentData, which rewrites the whole file. Loading
 * goes through a binder that accepts only allowed types and makes deserialization throw on
 * anything else.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using WelvoNix;


namespace BranoNex {
/// <summary>
/// 存储管理器 存储读取PermanentData序列化文件
/// </summary>
public class SaveManager : MonoBehaviour{
	// 单例模式
	private static SaveManager _instance = null;
	[System.NonSerialized]
	public CCPermanentData PermanentData;

	public static SaveManager GetInstance()
	{
		if( _instance == null )
		{
			_instance = GameManager.GetInstance().gameObject.AddComponent<SaveManager>();
			// The file is read only here; later changes on disk are not seen unless
			// LoadPermanentData is called again.
			_instance.LoadPermanentData();
		}

		return _instance;
	}

	public void LoadPermanentData(){
		PermanentData = (CCPermanentData)Load(Application.persistentDataPath + "/" + "ln_WelvoNix" + "/" + "data");
		// Load returns null when the file is missing, so a first run starts from the constructor
		// defaults.
		if( PermanentData == null )
		{
			PermanentData = new CCPermanentData();
		}
	}

	public void SavePermanentData(){
		Save(Application.persistentDataPath+"/"+"ln_WelvoNix"+"/"+"data" ,PermanentData);
	}

	/// <summary>
	/// 当文件已经存在时 采用Open打开  没有则不执行
	/// </summary>
	private object Load(string path)
	{
		object obj = null;
		BinaryFormatter bf = new BinaryFormatter();
		bf.Binder = new PermanentDataBinder();
		FileStream file = null;
		// if the file actually exists
		if( File.Exists( path ) ){
			try {
				file = File.Open( path, FileMode.Open, FileAccess.Read );
				obj = bf.Deserialize( file );
			}catch{
				// Read and binder errors reach the caller, and finally closes the file either way.
				throw;
			}finally{
				if( file != null ){	
					file.Close();
				}
			}
		}else{
			return null;
		}
		return obj;
	}

	/// <summary>
	/// 当若没有路径 CreatDic 创建
	/// 若没有文件名 Create 创建
	/// </summary>
	private void Save(string path, object obj){
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = null;
		try {
			// if directory doesn't exist, we create it
			if (!Directory.Exists (path)) {
				Directory.CreateDirectory (Path.GetDirectoryName (path));	
			}
			// FileMode.Create truncates any old save before the new data is written.
			file = File.Open (path, FileMode.Create, FileAccess.Write);
			bf.Serialize (file, obj);
		} catch{
			throw;
		} finally{
			if( file != null ){	
				file.Close();
			}
		}
	}

	/// <summary>
	/// 只允许存档数据所需的类型被反序列化
	/// </summary>
	private sealed class PermanentDataBinder : SerializationBinder {
		public override System.Type BindToType(string assemblyName, string typeName){
			// Tries the assembly-qualified name first, then looks the name up in the save-data
			// type's assembly.
			System.Type type = System.Type.GetType (typeName + ", " + assemblyName);
			if (type == null) {
				type = typeof(CCPermanentData).Assembly.GetType (typeName);
			}
			if (IsAllowed (type)) {
				return type;
			}
			throw new SerializationException ("Unexpected type in save data: " + typeName);
		}

		private static bool IsAllowed(System.Type type){
			if (type == null) {
				return false;
			}
			// Arrays are unwrapped first. For example, KeyValuePair<string,bool>[] becomes
			// KeyValuePair<string,bool>, whose arguments string and bool pass, and which is
			// accepted at the generic check.
			while (type.IsArray) {
				type = type.GetElementType ();
			}
			if (type == typeof(CCPermanentData) || type == typeof(string) || type.IsPrimitive) {
				return true;
			}
			if (type.IsGenericType) {
				foreach (System.Type arg in type.GetGenericArguments ()) {
					if (!IsAllowed (arg)) {
						return false;
					}
				}
				// A generic type passes only if every type argument is allowed and the type itself
				// is in System.Collections.Generic of the core library.
				return type.Assembly == typeof(object).Assembly && type.Namespace == "System.Collections.Generic";
			}
			return false;
		}
	}
}
}
