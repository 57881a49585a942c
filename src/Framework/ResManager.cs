/*
 * Loads assets from AssetBundles in the "res/" folder under the data path, loading dependencies
 * first as listed in the bundle manifest. Names are lowercased and given the ".ass" extension.
 * Each bundle load is reference-counted, so UnloadAsset frees a bundle only when all of its loads
 * are undone. Prefabs are cached by name. Audio clips, text files and the localization table come
 * from bundles that are opened and released again right away. Initialize must run first, because
 * it sets PathURL and the manifest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;
using System.Text.RegularExpressions;
namespace Framework{
    public class ResManager : ManagerComponent{
		private string PathURL;

		private AssetBundleManifest manifest;
		
		// 记录已经加载的AB包
		Dictionary<string,AssetBundle> loadedBundles = new Dictionary<string, AssetBundle>();
		
		// 记录每个AB包被“使用/加载”的次数
		Dictionary<string, int> usageCountDict = new Dictionary<string, int>();
		
		Dictionary<string,string> m_localize=new Dictionary<string, string>();

		// 缓存加载的预制体
		Dictionary<string,GameObject> cachePrefabs = new Dictionary<string, GameObject>();		

		public void Initialize(){
			PathURL=Extension.ExtensionUtil.GetDataPath()+"res/";
			AssetBundle _curBundle=AssetBundle.LoadFromFile(PathURL+"res");
		
			// The root bundle only supplies the manifest. Unloading it with false keeps the
			// manifest object already loaded from it usable.
			manifest=_curBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
			_curBundle.Unload(false);
			
			LoadLocalization(string.Format( "language_{0}",Extension.DeviceInfo.GetLanguageCode()));
		}

		public bool BundleExists(string name){
			string nameEx = name.ToLower ();
			if (!nameEx.EndsWith (".ass")) {
				nameEx += ".ass";
			}	
			string path = PathURL + nameEx;	
			return System.IO.File.Exists (path) || System.IO.Directory.Exists (path);
		}


		/// <summary>
		///  加载AB包：自动加载依赖包，并记录加载次数
		/// </summary>
		private AssetBundle LoadBundle(string name){
			string nameEx = name.ToLower ();
			if (!nameEx.EndsWith (".ass")) {
				nameEx += ".ass";
			}
			// Adds one reference to this bundle and to its dependencies, so each call must be
			// balanced by one UnLoadBundle.
			LoadBundleInDepend(nameEx);
			return loadedBundles [nameEx];
		}

	
		/// <summary>
		/// 加载AB包：递归加载依赖包，并记录计数
		/// </summary>
		private void LoadBundleInDepend(string bundleName){

			// 先加载依赖
			string[] dependencies = manifest.GetAllDependencies(bundleName);
			// GetAllDependencies returns the full dependency set, and each entry recurses again,
			// so a shared dependency is counted once per path. For example, if A needs B and B
			// needs C, loading A leaves C at 2, B at 1 and A at 1.
			foreach (string dependBundle in dependencies){
				LoadBundleInDepend(dependBundle);
			}
			// 如果AB包还没加载，则加载
			if (!loadedBundles.ContainsKey (bundleName)) {
				// 加载当前AB包
				string bundlePath = PathURL + bundleName;
				AssetBundle loaded = AssetBundle.LoadFromFile(bundlePath);
				loadedBundles.Add(bundleName,loaded);
				usageCountDict.Add(bundleName, 1);
				
			}else{
				// 说明这个Bundle已加载过,更新引用计数
				usageCountDict[bundleName]++;
			}
		}


		// 卸载指定名称的Bundle
		private void UnLoadBundle(string name){
			string nameEx = name.ToLower ();
			if (!nameEx.EndsWith (".ass")) {
				nameEx += ".ass";
			}
			// Names that were never loaded are ignored. The recursive walk mirrors
			// LoadBundleInDepend, so counts drop by exactly what loading added.
			if (usageCountDict.ContainsKey (nameEx)) {
				UnloadBundleInDepend (nameEx);
			}
		}
		
		// 递归卸载Bundle及其依赖
		private void UnloadBundleInDepend(string bundleName){
			// 卸载依赖项
			string[] dependencies = manifest.GetAllDependencies(bundleName);
			foreach (string dependBundle in dependencies){
				UnloadBundleInDepend(dependBundle);
			}
			
			// 减少引用计数
			usageCountDict [bundleName]--;
			// 如果引用=0，真正卸载
			if (usageCountDict [bundleName] <= 0) {
				// Unload(true) also destroys the objects already loaded from this bundle.
				loadedBundles [bundleName].Unload (true);
				loadedBundles.Remove (bundleName);
				usageCountDict.Remove (bundleName);
			}
		}

		public void LoadLocalization(string name){
			string nameEx = name.ToLower ();
			if (!nameEx.EndsWith (".ass")) {
				nameEx += ".ass";
			}	
			string path = PathURL + nameEx;
			
			AssetBundle _curBundle=AssetBundle.LoadFromFile(path);
			
			// The asset is looked up by the name as passed in, while the bundle file name is
			// lowercased.
			TextAsset textFiles= _curBundle.LoadAsset<TextAsset>(name);
			
			string[] lines=Regex.Split(textFiles.text, "\\r\\n");

			_curBundle.Unload(false);
			m_localize.Clear();


			for (int i = 0; i <lines.Length-1 ; i+=2) {
				string key=lines[i].Replace("\\n", "\n");
				string value=lines[i+1].Replace("\\n", "\n");
				if(!string.IsNullOrEmpty(key)){
					if(!m_localize.ContainsKey(key)){
						m_localize.Add (key, value);
					}                             
				}
			}
		}

		public string Translate(string key){
			string ret;

			// Returns the key itself when AppConfig.IsEnabledByDefault is false or when no
			// translation exists.
			if (AppConfig.IsEnabledByDefault && m_localize.TryGetValue (key, out ret)) {
				return ret;
			}
			return key;
		}
		//加载音效
		public AudioClip LoadAudioClip(string name){
			string nameEx = name.ToLower ();
			if (!nameEx.EndsWith (".ass")) {
				nameEx += ".ass";
			}	
			string path = PathURL + nameEx;
			
			AssetBundle _curBundle=AssetBundle.LoadFromFile(path);
			
			AudioClip audioClip= _curBundle.LoadAsset<AudioClip>(name);
			
			_curBundle.Unload(false);
			
			return audioClip;
		}
		
		public string[] LoadTextLines(string name){

			List<string> ret=new List<string>();
			string nameEx = name.ToLower ();
			if (!nameEx.EndsWith (".ass")) {
				nameEx += ".ass";
			}
			string path = PathURL + nameEx;
			
			AssetBundle _curBundle=AssetBundle.LoadFromFile(path);
			
			TextAsset textFiles= _curBundle.LoadAsset<TextAsset>(name);
			
			// Each line stands on its own after newline unescaping, and empty lines are dropped.
			string[] lines=Regex.Split(textFiles.text, "\\r\\n");
			
			_curBundle.Unload(false);
			ret.Clear();

			for (int i = 0; i <lines.Length; i++) {

				string temp=lines[i].Replace("\\n", "\n");
				if(!string.IsNullOrEmpty(temp)){
					ret.Add(temp);
				}
			}
			return ret.ToArray ();
		}

		public T LoadAsset<T>(string name)where T:UnityEngine.Object  {
			// 加载对应的AssetBundle
			AssetBundle bundle = LoadBundle(name);
			
			// 加载资源
			return bundle.LoadAsset<T>(name);
			
		}

		public GameObject LoadPrefab(string name){
			GameObject prefab;
			// 检查缓存
			if (!cachePrefabs.TryGetValue (name, out prefab)) {
				// 加载对应的AssetBundle
				AssetBundle bundle = LoadBundle (name);
				// 加载资源			
				prefab = bundle.LoadAsset<GameObject> (name);
				// Only a cache miss calls LoadBundle, so repeated LoadPrefab calls for one name
				// add a single bundle reference in total.
				cachePrefabs.Add (name,prefab);
			}			
			return prefab;
		}


		/// <summary>
		/// Without unloadAll this does nothing. With it, the cached prefab is dropped and one
		/// reference on its bundle is released.
		/// </summary>
		public void UnloadAsset( string name, bool unloadAll = false){
			if (unloadAll) {
				cachePrefabs.Remove (name);
				UnLoadBundle (name);
			}
        }
		

		public void LoadPrefabsWithCallback(LuaFunction func){
			
			StartCoroutine(LoadPrefabs(func));
			
		}


	    private System.Collections.IEnumerator LoadPrefabs (LuaFunction func = null){

			// Waits one frame, then invokes the Lua callback once.
			yield return 0 ;
			if(func != null) func.CallOnce();
		}

        private System.Collections.IEnumerator LoadPrefabAsync (string name){
			AssetBundle bundle = LoadBundle (name);

            AssetBundleRequest request = bundle.LoadAssetAsync(name, typeof(GameObject));
			yield return request;


            GameObject prefab = request.asset as GameObject;
            cachePrefabs.Add(name,prefab);
		}
    }
}
