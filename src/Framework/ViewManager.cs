/*
 * Places UI views built from prefabs under a scene camera or a tips camera, both found by tag.
 * Views are reused when a child with the same name already exists. A Lua callback receives the
 * view and is then disposed. The manager can also instantiate views synchronously, close them, and
 * switch the scene camera's UICamera input on and off.
 */
using UnityEngine;
using System.Collections;
using LuaInterface;

namespace Framework{
	//场景和UI布局
    public class ViewManager : ManagerComponent{	
		
		private Transform m_sceneCamera;
		private Transform m_tipCamera;
		
		/// <summary>
		/// The camera is found by tag on first use and then cached. If no object carries the tag,
		/// the property returns null and the search is retried on the next access.
		/// </summary>
		private Transform SceneCamera{
			get{				
				if(m_sceneCamera==null){					
					GameObject _camera=GameObject.FindWithTag("CameraScene");					
					if(_camera!=null){
						m_sceneCamera=_camera.transform;
					}					
				}				
				return m_sceneCamera;
				
			}
		}
		private Transform TipCamera{
			get{				
				if(m_tipCamera==null){					
					GameObject _camera=GameObject.FindWithTag("CameraTips");					
					if(_camera!=null){
						m_tipCamera=_camera.transform;
					}					
				}				
				return m_tipCamera;
				
			}
		}

		public  void CreateSceneView(string name,LuaFunction func=null) {

			NativeCall.AddSceneData(SceneData.View,name);

			StartCoroutine(OnCreateView(name,SceneCamera,func));

		}
		
		public  void CreateTipsView(string name,LuaFunction func=null) {
			
			NativeCall.AddSceneData (SceneData.View,name);

			StartCoroutine(OnCreateView(name,TipCamera,func));
		}


		private IEnumerator OnCreateView(string name,Transform parent,LuaFunction func=null){

			//面板Prefab已存在
			Transform child=parent.Find(name);
			// An existing child with this name is handed to the callback at once, which skips
			// loading and the LuaBehaviour check.
			if(child!=null){
				//先执行回调
				if(func!=null){
					func.Call(child.gameObject);
					func.Dispose();
				}
				yield break;
			}

			//等待一哈
			yield return new WaitForEndOfFrame ();

			//载入预制体

			GameObject prefab=ManagerAccessBehaviour.ResManager.LoadPrefab(name);

			yield return new WaitForEndOfFrame();
			// If loading fails, the callback is disposed without being called, so Lua receives no
			// result.
			if(prefab==null){
				if(func!=null){
					func.Dispose();
				}
				yield break;
			}
			//加载游戏物体
			child=parent.Find(name);
			GameObject go=child!=null?child.gameObject:Instantiate(prefab);
			go.name = name;
			go.transform.parent = parent;
			go.transform.localScale = Vector3.one;
        	go.transform.localPosition = Vector3.zero;
			//先添加脚本			
			if (go.GetComponent<LuaBehaviour> ()== null) {
				go.AddComponent<LuaBehaviour> ();
			}
			// The callback runs one frame after LuaBehaviour is ensured on the view.
			yield return new WaitForEndOfFrame ();
			if(func!=null){
				func.Call(go);
				func.Dispose();
			}
			Extension.Logger.LogDebug("Create View:"+name);
		}
		
		// 加载并实例化预制体，并返回克隆的实例
		public GameObject InstantiateView(string name,GameObject parent){
			
			// Any exception while loading or placing the view is logged and turned into a null
			// return.
			try{

				NativeCall.AddSceneData(SceneData.View,name);

				GameObject prefab=ManagerAccessBehaviour.ResManager.LoadPrefab(name);

				GameObject go=Instantiate(prefab);

				go.name = name;

				go.transform.parent = parent.transform;

				go.transform.localScale =Vector3.one;

				go.transform.localPosition = Vector3.zero;

				go.transform.localEulerAngles = Vector3.zero;

				return go;

			}catch(System.Exception e){
				Extension.Logger.LogError("Cannot load:"+name+", msg:"+e.Message);
				return null;
			}
		}

		public void CloseView(GameObject  go,bool isDestroy){
			if(go==null){
				return;
			}
			if(isDestroy)
				Destroy(go);
			else
				go.SetActive(false);
		}
		
		public void SetSceneCameraEnabled(bool active){

			Camera camera=SceneCamera.GetComponent<Camera>();
			camera.enabled=active;
		}
		
		public void SetEventReceiver(bool active){
			
			UICamera uiCamera=SceneCamera.GetComponent<UICamera>();
			
			if(active){
				
				// The value 1 << 5 limits event handling to layer 5 only.
				uiCamera.eventReceiverMask = 1 << 5;
			}else{
				uiCamera.eventReceiverMask = 0;
				// Each disable schedules its own re-enable 2.5 seconds later. An earlier disable's
				// coroutine can therefore turn input back on before a later one expires.
				StartCoroutine(SetEventMask());
			}
		}
		
		private IEnumerator SetEventMask(){
			
			yield return new WaitForSeconds (2.5f);
			
			UICamera uiCamera=SceneCamera.GetComponent<UICamera>();
			
			uiCamera.eventReceiverMask = 1 << 5;
			
		}
	}
}
