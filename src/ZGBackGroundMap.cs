/*
 * Drives the stage background sprite through a static instance. ChangeMap fades a stage's sprite
 * in while reopening the clouds. BossIn closes the clouds, fades the map out and then shows the
 * boss effect. Init resets the sprite, the effect and the position for the current stage. Stage
 * numbers come in 1-based and are clamped to the sprite array inside the fade.
 */
using System.Collections;
using UnityEngine;

public class ZGBackGroundMap : MonoBehaviour
{
    private static ZGBackGroundMap _instance = null;
    public GameObject _bossEffect;
    public Vector3 _initPos = new Vector3(0f, -0.9f, 10f);
    public SpriteRenderer _mapSprite;
    public Sprite[] _stageSprite;

    private void Awake()
    {
        // Without a linked sprite array this object destroys itself and never becomes _instance.
        if (this._stageSprite == null)
        {
            ZGLog.LogError("Stage Map Not LInk");
            Object.Destroy(base.gameObject);
        }
        else
        {
            _instance = this;
        }
    }

    public static void BossIn()
    {
        if (_instance != null)
        {
            ZGCloudManager._instatnce.AllClose();
            _instance.StartCoroutine(_instance.BossInCoroutine());
        }
    }

    public static void ChangeMap(int stage)
    {
        // The stage goes through Get10StageOver first. StopAllCoroutines then ends any running
        // fade, so two fades never change the alpha at once.
        stage = ZGGamePlay.Get10StageOver(stage);
        if (_instance != null)
        {
            _instance.StopAllCoroutines();
            _instance.StartCoroutine(_instance.ChangeMapCoroutine(stage - 1));
        }
    }

    private IEnumerator BossInCoroutine()
    {
        while (this._mapSprite.color.a > 0f)
        {
            // Alpha drops by the frame time on each step, so a fully opaque map fades out in about
            // one second.
            this._mapSprite.color = new Color(this._mapSprite.color.r, this._mapSprite.color.g, this._mapSprite.color.b, this._mapSprite.color.a - Time.deltaTime);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        this._bossEffect.gameObject.SetActive(true);
    }

    private IEnumerator ChangeMapCoroutine(int stage)
    {
        // Clamps the index. With 5 sprites, -1 becomes 0 and 7 becomes 4.
        if (stage < 0)
        {
            stage = 0;
        }
        else if (stage >= this._stageSprite.Length)
        {
            stage = this._stageSprite.Length - 1;
        }
        this._mapSprite.sprite = this._stageSprite[stage];
        this._bossEffect.gameObject.SetActive(false);
        while (this._mapSprite.color.a < 1f)
        {
            this._mapSprite.color = new Color(this._mapSprite.color.r, this._mapSprite.color.g, this._mapSprite.color.b, this._mapSprite.color.a + Time.deltaTime);
            ZGCloudManager._instatnce.AllOpen();
            yield return new WaitForSeconds(Time.deltaTime);
        }
        yield return null;
    }

    public static void Init()
    {
        if (_instance != null)
        {
            _instance.StopAllCoroutines();
            ChangeMap(ZGGamePlay.Stage - 1);
            _instance._bossEffect.gameObject.SetActive(false);
            // The array is indexed here without clamping, so Stage must be between 1 and the
            // sprite count.
            _instance._mapSprite.sprite = _instance._stageSprite[ZGGamePlay.Stage - 1];
            _instance._mapSprite.transform.localPosition = _instance._initPos;
        }
    }
}
