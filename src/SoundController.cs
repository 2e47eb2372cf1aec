/*
 * Holds the game's audio. Awake publishes it as the static Instance, and Start builds a
 * name-to-clip dictionary from the aduios list. The methods play the background source or named
 * child AudioSources, and IsOpen gates playback.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundController : MonoBehaviour {
    public static SoundController Instance;
    private void Awake() {
        // Each new instance replaces the previous one.
        Instance = this;
    }

    public Dictionary<string, AudioClip> musicDic = new Dictionary<string, AudioClip>();
    public List<AudioClip> aduios = new List<AudioClip>();

    public AudioSource defeatSource;//主相机资源文件
    public AudioSource loser;
    public AudioSource snicker;

    public bool IsOpen=true;
    // Start is called before the first frame update
    void Start() {
        for (int i = 0; i < aduios.Count; i++) {
            // Keyed by clip name. Two clips with the same name make Dictionary.Add throw.
            musicDic.Add(aduios[i].name, aduios[i]);
        }
    }


    /// <summary>
    /// 播放背景音
    /// </summary>
    /// <param name="musicName"></param>
    public void PlayDefeatMusic(string musicName) {
        if (IsOpen) {
            // The name must be one of the clips in aduios, or the dictionary lookup throws
            // KeyNotFoundException.
            defeatSource.clip = musicDic[musicName];
            defeatSource.Play();

        }
    }

    public void PlayMusic(string name) {
        if (IsOpen) {
            // The name must match a direct child holding an AudioSource.
            transform.Find(name).GetComponent<AudioSource>().Play();
        }
    }

    public void CloseMusic(string name) {
        // Pausing is not gated by IsOpen.
        transform.Find(name).GetComponent<AudioSource>().Pause();
    }
}
