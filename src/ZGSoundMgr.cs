/*
 * Plays effects and music through AudioSources on one object that MakeSource creates on first use
 * and keeps across scene loads. Effects reuse the source whose clip has the same name, so
 * replaying a sound restarts it instead of stacking a second copy; a new name adds a source, and
 * sources are not removed. Music uses one looping source, and PlayBGM records the row in
 * _currentBGM before it checks the sound option.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 사운드 재생. Effects and music come from the Sound sheet: PlaySound and PlayBGMSound find a row
/// by its audio name, ChangeBGMSound finds the music row by its target (a stage number or a place
/// such as "Title_village"). With ZGOPTION.SOUND off nothing plays, but the chosen music is kept so
/// that ResumeSound can start it again.
/// </summary>
public static class ZGSoundMgr
{
    static GameObject _soundObject = null;
    static AudioSource _bgmSource = null;
    /// <summary>
    /// Grows by one source per distinct clip name; it is cleared only when MakeSource creates the
    /// object.
    /// </summary>
    static List<AudioSource> _effectSource = new List<AudioSource>();
    static ZGExcelData_Sound _currentBGM = null;

    static void MakeSource()
    {
        if (_soundObject != null)
        {
            return;
        }
        _soundObject = new GameObject("ZGSoundMgr");
        Object.DontDestroyOnLoad(_soundObject);
        _bgmSource = _soundObject.AddComponent<AudioSource>();
        _bgmSource.loop = true;
        _effectSource.Clear();
    }

    static AudioSource GetEffectSource(string audioName)
    {
        // A source counts as this sound's when its clip's name equals audioName; calling Play on
        // it again restarts that clip from the beginning.
        for (int i = 0; i < _effectSource.Count; i++)
        {
            if (_effectSource[i].clip != null && _effectSource[i].clip.name.Equals(audioName))
            {
                return _effectSource[i];
            }
        }
        AudioSource source = _soundObject.AddComponent<AudioSource>();
        _effectSource.Add(source);
        return source;
    }

    static ZGExcelData_Sound FindBGM(string target)
    {
        // Rows come from the ZGExcelLoader_Sound on the "ExcelData" prefab. The first BGM row
        // whose TARGET equals the text wins, e.g. ChangeBGMSound(3) looks for TARGET "3".
        Transform prefab = ZGDataContainer.GetPrefab("ExcelData");
        if (prefab == null)
        {
            return null;
        }
        List<ZGExcelData_Sound> list = prefab.GetComponent<ZGExcelLoader_Sound>()._DataList;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].TYPE == SOUND_TYPE.BGM && list[i].TARGET.Equals(target))
            {
                return list[i];
            }
        }
        ZGLog.LogError(ZGLog.Msg("[can not find the target] ", "BGM => ", target));
        return null;
    }

    public static void PlaySound(string audioName)
    {
        // With sound off, an effect is dropped rather than queued; unlike music, nothing is kept
        // to play it later.
        if (ZGOPTION.SOUND == false)
        {
            return;
        }
        ZGExcelData_Sound data = ZGDataContainer.GetExcelData("Sound", audioName) as ZGExcelData_Sound;
        if (data == null)
        {
            return;
        }
        MakeSource();
        AudioSource source = GetEffectSource(audioName);
        source.clip = data.CLIP;
        source.volume = data.VOLUME;
        source.Play();
    }

    public static void StopSound(string audioName)
    {
        // Ensures the object and list exist before the loop; if no effect has played yet, the list
        // is empty and nothing stops.
        MakeSource();
        for (int i = 0; i < _effectSource.Count; i++)
        {
            if (_effectSource[i].clip != null && _effectSource[i].clip.name.Equals(audioName))
            {
                _effectSource[i].Stop();
            }
        }
    }

    public static void PlayBGMSound(string audioName)
    {
        PlayBGM(ZGDataContainer.GetExcelData("Sound", audioName) as ZGExcelData_Sound);
    }

    public static void ChangeBGMSound(int stage)
    {
        ChangeBGMSound(stage.ToString());
    }

    public static void ChangeBGMSound(string target)
    {
        PlayBGM(FindBGM(target));
    }

    static void PlayBGM(ZGExcelData_Sound data)
    {
        if (data == null)
        {
            return;
        }
        MakeSource();
        _currentBGM = data;
        _bgmSource.clip = data.CLIP;
        _bgmSource.volume = data.VOLUME;
        // The clip and volume are set even while sound is off, so ResumeSound only needs to call
        // Play.
        if (ZGOPTION.SOUND)
        {
            _bgmSource.Play();
        }
    }

    public static void AllStopSound()
    {
        MakeSource();
        // _currentBGM is kept, so a later ResumeSound restarts the same music.
        _bgmSource.Stop();
        for (int i = 0; i < _effectSource.Count; i++)
        {
            _effectSource[i].Stop();
        }
    }

    public static void ResumeSound()
    {
        MakeSource();
        // Nothing plays if no music was ever chosen. The volume stays as PlayBGM set it for this
        // same row.
        if (_currentBGM != null)
        {
            _bgmSource.clip = _currentBGM.CLIP;
            _bgmSource.Play();
        }
    }
}
