/*
 * Builds sound records from rows and loads each audio clip from Resources while loading, from the
 * BGM or EFFECT folder under Sound depending on type. Rows with an empty No or AudioName are
 * dropped. Find looks records up by audio name.
 */
using UnityEngine;
using System.Collections.Generic;


public class ZGExcelLoader_Sound : ZKCSVReader
{

    public List<ZGExcelData_Sound> _DataList = new List<ZGExcelData_Sound>();

	
	override public void SetData (List <Dictionary <string, object>> data)
	{
		_DataList.Clear ();
		foreach (Dictionary<string, object> dict in data) {
			//0. 번호
			string no = dict["No"].ToString ();
			if (string.IsNullOrEmpty (no)) {
				continue;
			}
			ZGExcelData_Sound unit = new ZGExcelData_Sound();

			//1. 이름
			unit.NAME = dict ["Name"].ToString ();
			//2. 타겟
			unit.TARGET = dict ["Target"].ToString ();
            //3.  출력
            unit.TYPE = dict["Type"].Equals("BGM") ? SOUND_TYPE.BGM : SOUND_TYPE.EFFECT;
            //4. 오디오명
            unit.AUDIO_NAME = dict["AudioName"].ToString();

             //5.볼륨
            string volume = dict["Volume"].ToString();
            if (!string.IsNullOrEmpty(volume))
            {
                // Volume is clamped to 0..1: for example, 1.5 is stored as 1 and -0.2 as 0.
                float value = float.Parse(volume);
                if (value < 0)
                    value = 0;
                if (value > 1)
                    value = 1;
                unit.VOLUME = value;
            }
            //6.클립
            if (!string.IsNullOrEmpty(unit.AUDIO_NAME))
            {
                // The record is added even when the clip fails to load, so CLIP can be null.
                unit.CLIP = FindClipData(unit.TYPE, unit.AUDIO_NAME);
                _DataList.Add(unit);
            }
		}
	}

    /// <summary>
    /// Matches on AUDIO_NAME, not on NAME; logs an error and returns null on a miss.
    /// </summary>
    public ZGExcelData_Sound Find(string audioName)
	{
		for(int i=0; i<_DataList.Count; i++)
		{
            if (_DataList[i].AUDIO_NAME.Equals(audioName))
				return _DataList[i];
		}

        string message = ZGLog.Msg("[can not find the target] ", "ZGExcelData_Sound => ", audioName);
		ZGLog.LogError(message);

		return null;


	}

	AudioClip FindClipData(SOUND_TYPE type, string audioName)
	{
		AudioClip audioClip = null;
		// The load path is built from "Sound/", this folder and the audio name.
		string folderName = (type == SOUND_TYPE.BGM) ? "BGM/" : "EFFECT/";
		string path = ZGLog.Msg("Sound/", folderName, audioName);
		audioClip = Resources.Load<AudioClip> (path);

		if (audioClip == null) 
		{
			string message = ZGLog.Msg ("[Could not Find Audio clip]"
			                            , " TYPE => ", type.ToString()
			                            ," NAME => ", audioName);
			ZGLog.LogError (message);
		}

		return audioClip;
	}
}
