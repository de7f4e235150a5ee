/*
 * Base component for characters, holding the sprite renderer, state fields and facing rotations.
 * PlaySound maps an integer state to the overridable idle, death or damage sound hook; other
 * states play nothing.
 */
using UnityEngine;

public class ZGCharacter : MonoBehaviour
{
	protected delegate void	delegateStateUpdate();

	protected bool	_isLeft	= false;

    public SpriteRenderer _spriteRender;

	[HideInInspector]
	public ANIMATION_TYPE		_STATE_TYPE;
	[HideInInspector]
	public CHARACTER_STATE_TYPE _charaterType;

	protected	delegateStateUpdate	_stateUpdate;

  /// <summary>
  /// Left turns the object 180 degrees about Y to mirror it; RIght applies no rotation.
  /// </summary>
  public static  Quaternion  Left    = Quaternion.Euler(0, 180,  0);
  public static  Quaternion  RIght   = Quaternion.Euler(0, 0,    0);

	public	void	PlaySound(int state)
	{
		switch ((ANIMATION_TYPE)state)
		{
			case ANIMATION_TYPE.IDLE:
				PlaySound_Idle();
				break;
			case ANIMATION_TYPE.DIE:
				PlaySound_DIE();
				break;
			case ANIMATION_TYPE.DAMAGE:
				PlaySound_DAMAGE();
				break;
		}
	}

    public virtual void PlaySound_Idle()
    {

    }

	public virtual void PlaySound_DIE()
	{
		// Nothing
	}
	public virtual void PlaySound_DAMAGE()
	{
		// Nothing
	}

	virtual public void SetState(int state)
	{
	}
}
