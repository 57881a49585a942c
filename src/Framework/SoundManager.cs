/*
 * Plays background music on a looping AudioSource on this object and one-shot effects on a second
 * source, loading clips through ResManager. Effect clips stay cached by name for the manager's
 * lifetime. The music clip is unloaded and replaced only when a different track is requested. The
 * music and effect switches are persisted in PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Framework{
    public class SoundManager : ManagerComponent{

		private Dictionary<string, AudioClip> m_clips;
		private AudioSource m_music;
		private AudioSource m_sound;

		/// <summary>
		/// The value -1 means "not read yet". The getter reads PlayerPrefs on first use and
		/// defaults to enabled.
		/// </summary>
		private int music_switch=-1;
		private int effect_switch=-1;
		public bool MusicEnabled{
			
			get{
				if(music_switch==-1){
					music_switch=PlayerPrefs.GetInt("snd_music_enable",1);
				}
				return music_switch==1;
			}
			set{
				
				music_switch=value?1:0;
				PlayerPrefs.SetInt("snd_music_enable",music_switch);
			}
		}
		public bool EffectEnabled{
			get{
				if(effect_switch==-1){
					effect_switch=PlayerPrefs.GetInt("snd_effect_enable",1);
				}
				return effect_switch==1;
			}
			set{
				effect_switch=value?1:0;
				PlayerPrefs.SetInt("snd_effect_enable",effect_switch);
			}
		}


		void Start(){

			//长期保留资源
			m_clips=new Dictionary<string, AudioClip>();

			//创建音效监听器
			gameObject.AddComponent<AudioListener>();
			//创建背景音乐节点
			m_music=gameObject.AddComponent<AudioSource>();
			m_music.loop=true;
			//创建音效节点
			GameObject SoundObject =new GameObject();
			
			SoundObject.name="_SoundObject";
			
			m_sound=SoundObject.AddComponent<AudioSource> ();


		}
		
		/// <summary>
		/// 播放背景音乐.
		/// </summary>
		/// <param name="name">Name.</param>
		public void PlayMusic(string name){

			if(!MusicEnabled)
				return;

			AudioClip clip=m_music.clip;
			// The previous music clip is unloaded only when a different track is requested.
			// Requesting the same name simply replays the current clip.
			if(clip!=null&&clip.name!=name){
				Resources.UnloadAsset(clip);
			}
			if(clip==null||clip.name!=name){
				clip=ManagerAccessBehaviour.ResManager.LoadAudioClip(name);
				m_music.clip=clip;
			}
			m_music.Play();
			
		}

		public void StopMusic(){
			if(m_music.isPlaying){
				m_music.Stop();
			}
		}
		/// <summary>
		/// 播放音效节点.
		/// </summary>
		/// <param name="name">Name.</param>
		public void PlayEffect(string name){
			if(!EffectEnabled)
				return;

			AudioClip clip;
			if (!m_clips.TryGetValue(name,out clip)) { 
				clip =ManagerAccessBehaviour.ResManager.LoadAudioClip(name);
				m_clips.Add(name,clip);
			}
			// A cached clip whose audio data is no longer loaded is replaced by a fresh load
			// before it is played.
			if (clip.loadState != AudioDataLoadState.Loaded) {
				m_clips.Remove(name);
				clip=ManagerAccessBehaviour.ResManager.LoadAudioClip(name);
				m_clips.Add(name,clip);
			}
			m_sound.PlayOneShot(clip);

			
		}
		/// <summary>
		/// 停止播放音效
		/// </summary>
		public void StopEffect(string name){

			AudioClip clip;
			// The name only decides whether to act. Stopping affects everything playing on the
			// shared effect source.
			if (m_clips.TryGetValue(name,out clip)) {
				m_sound.Stop();
			}
			return;
		}
		public void StopEffect(){

			m_sound.Stop();

		}
		
		
		/// <summary>
		/// 播放音频，在原点位置播放
		/// </summary>
		/// <param name="name">Name.</param>
		public void PlayEffectAtPoint(string name){
			if(!EffectEnabled)
				return;

			AudioClip clip;
			if (!m_clips.TryGetValue(name,out clip)) { 
				clip =ManagerAccessBehaviour.ResManager.LoadAudioClip(name);
				m_clips.Add(name,clip);
			}
			if (clip.loadState != AudioDataLoadState.Loaded) {
				m_clips.Remove(name);
				clip=ManagerAccessBehaviour.ResManager.LoadAudioClip(name);
				m_clips.Add(name,clip);
			}
			// PlayClipAtPoint plays at the world origin on a temporary source that Unity creates,
			// so StopEffect cannot stop it.
			AudioSource.PlayClipAtPoint(clip, Vector3.zero);
		}
		
    }
}
