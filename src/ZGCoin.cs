/*
 * A collectible coin. Take replaces this coin with a fresh clone of the Coin prefab at the given
 * local position, gives the clone the collected amount and its collect animation state, shows a
 * "+amount" label and destroys the original. ChangeAnimation destroys the coin on the death state
 * and ignores the others.
 */
using UnityEngine;

public class ZGCoin : ZGCharacter
{
	public Animator _animator = null;
	public int		_takeCnt = 0;

	public void Idle()
	{
		_animator.SetInteger("Change", 0);
	}

	public void Take(Transform parent, Vector3 pos, int takeCnt)
	{
		Transform coinPrefab = ZGDataContainer.GetPrefab("Coin");
		if (coinPrefab != null)
		{
			Transform coinTRS = GameObject.Instantiate(coinPrefab);

			if (coinTRS != null)
			{
				coinTRS.parent = parent;
				coinTRS.transform.localScale = Vector3.one;
				coinTRS.transform.localPosition = pos;

				ZGCoin coinScript = coinTRS.GetComponent<ZGCoin>();
				if (coinScript != null)
				{
					coinScript._takeCnt = takeCnt;
					coinScript._animator.SetInteger("Change", 1);

					// The label appears only when the clone carries a ZGCoin component.
					CoinLabelEffect(takeCnt);
				}
			}
		}

		Destroy(this.gameObject);
	}

    /// <summary>
    /// 코인 획득시 연출.
    /// </summary>
    public static void CoinLabelEffect(int coin)
    {
        // Clones the template label under the same parent with the same scale and position, so
        // each pickup gets its own label; a coin value of 5 shows "+5".
        Transform newClone = GameObject.Instantiate(ZGUIManager._instance._actionCoinLabel);
        newClone.parent = ZGUIManager._instance._actionCoinLabel.parent;
        newClone.localScale = ZGUIManager._instance._actionCoinLabel.localScale;
        newClone.position = ZGUIManager._instance._actionCoinLabel.position;

        UILabel label = newClone.GetComponent<UILabel>();

        label.text = string.Format("+{0}", coin.ToString());
        newClone.gameObject.SetActive(true);
    }

	public override void PlaySound_DIE()
	{
		// Nothing
	}

	public override void PlaySound_DAMAGE()
	{
		ZGSoundMgr.PlaySound("coin");
	}

	public void ChangeAnimation(int state)
	{
		ANIMATION_TYPE STATE_TYPE = (ANIMATION_TYPE)state;
		switch (STATE_TYPE)
		{
			case ANIMATION_TYPE.IDLE:
				{
					
				}
				break;
			case ANIMATION_TYPE.DIE:
				{
					Destroy(this.gameObject);
				}
				break;
			case ANIMATION_TYPE.DAMAGE:
				{
				}
				break;
		}
	}
}
