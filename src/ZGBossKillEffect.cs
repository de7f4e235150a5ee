/*
 * Shows a stage-clear banner. OnPlay activates the object, picks the English or other sprite by
 * ZGLocalize.MyLanguge, and resets the alphas. It then restarts the child tweeners and particle
 * systems cached in Awake. OnStop stops those particles and hides the object.
 */
using UnityEngine;

public class ZGBossKillEffect : MonoBehaviour
{
    public UISprite _sprite;
    public UISprite _backSprite;
    private UITweener[] _tweener;
    private ParticleSystem[] _particleSystem;

    void Awake()
    {
        _tweener = gameObject.GetComponentsInChildren<UITweener>();
        _particleSystem = gameObject.GetComponentsInChildren<ParticleSystem>();
    }

    public void OnPlay()
    {
        gameObject.SetActive(true);

        if (ZGLocalize.MyLanguge == SystemLanguage.English)
        {
            _sprite.spriteName = "stage clear_EN";
        }
        else
            _sprite.spriteName = "stage clear_TAI";


        _sprite.alpha = 1f;


        _backSprite.alpha = 0.6f;

        // ResetToBeginning before Play makes each tween restart from its start on every call, even
        // after a finished run.
        for (int i = 0; i < _tweener.Length; i++)
        {
            _tweener[i].ResetToBeginning();
            _tweener[i].Play(true);
        }


        for (int i = 0; i < _particleSystem.Length; i++)
        {
            _particleSystem[i].Play();
        }
    }

    public void OnStop()
    {
        for (int i = 0; i < _particleSystem.Length; i++)
        {
            _particleSystem[i].Stop();
        }

        gameObject.SetActive(false);
    }
}
