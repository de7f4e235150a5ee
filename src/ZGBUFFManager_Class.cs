/*
 * Runs timed player buffs: each ZGBUFFData carries remaining seconds, a PLAYER_BUFF type and an
 * effect object, and one of three updater classes is called with it every frame. Each updater
 * subtracts Time.deltaTime from TIME, drives its own visual effect, and calls End once TIME is
 * zero or below, which sets BUFF back to NONE.
 */
using UnityEngine;

/// <summary>
/// Unity serializes the public fields; TIME and BUFF are hidden from the Inspector but still
/// stored.
/// </summary>
[System.Serializable]
public class ZGBUFFData
{
    // 버프 지속 시간
    [HideInInspector]
    public float TIME = 0;
    
    // 버프 타입
	[HideInInspector]
    public PLAYER_BUFF BUFF = PLAYER_BUFF.NONE;
    
    // 이펙트 타겟 
    public GameObject _effectObject;
}

public class ZGBUFFUpdate_SHIELD
{
    public ParticleSystem _particleSystem;
    /// <summary>
    /// The particle system is fetched once and cached. If the effect object was switched off while
    /// time remains, it is switched back on and its particles are restarted.
    /// </summary>
    public void Update(ZGBUFFData data)
    {
        if (_particleSystem == null)
        {
            _particleSystem = data._effectObject.GetComponent<ParticleSystem>();
        }

        data.TIME -= Time.deltaTime;

        if (data._effectObject.activeSelf == false)
        {
            data._effectObject.SetActive(true);
            _particleSystem.Play();
        }

        if (data.TIME <= 0) End(data);
    }

    public void End(ZGBUFFData data)
    {
        data._effectObject.SetActive(false);
        data.BUFF = PLAYER_BUFF.NONE;
    }
}




public class ZGBUFFFUpdate_ONEFUNCH
{
    const float BLINK_TIME = 0.2f;
    float _blinkTime = BLINK_TIME;
    public void Update(ZGBUFFData data)
    {
        _blinkTime -= Time.deltaTime;
        // The effect toggles after every 0.2 seconds of frame time, so it blinks on and off for as
        // long as the buff lasts.
        if (_blinkTime <= 0)
        {
            data._effectObject.SetActive(!data._effectObject.activeSelf);
            _blinkTime = BLINK_TIME;
        }

		data.TIME -= Time.deltaTime;
        if (data.TIME <= 0) End(data);
    }

    public void End(ZGBUFFData data)
    {
        data._effectObject.SetActive(false);
        data.BUFF = PLAYER_BUFF.NONE;
        // Switches back to the current stage's background music when the buff ends.
        ZGSoundMgr.ChangeBGMSound(ZGGamePlay.Stage);
    }
}


#region Reverse
public class ZGBUFFFUpdate_REVERSE
{
    Color _color = new Color(1, 1, 1, 1);
    SpriteRenderer _image;
    bool _isRising;
    float _spd = 3;
    public void Update(ZGBUFFData data)
    {
        if (_image == null)
        {
            _image = data._effectObject.GetComponent<SpriteRenderer>();
        }
        // Lerp only approaches its target, so the 0.8 and 0.3 thresholds below flip direction.
        // With speed 3 at 60 fps, each frame moves green about 5% of the remaining way, starting
        // from white and dimming first.
        _color.g = _isRising ? Mathf.Lerp(_color.g, 1, Time.deltaTime * _spd) : Mathf.Lerp(_color.g, 0, Time.deltaTime * _spd);

        if (_isRising){
            if (_color.g > 0.8f)
            {
                _isRising = false;
            }
		} else if (_color.g < 0.3f)
        {
            _isRising = true;
        }
        _image.color = _color;

		data.TIME -= Time.deltaTime;
        if (data.TIME <= 0) End(data);
    }

    public void End(ZGBUFFData data)
    {
        _image.color = Color.white;
        data.BUFF = PLAYER_BUFF.NONE;
        ZGSoundMgr.ChangeBGMSound(ZGGamePlay.Stage);
    }
}
#endregion
