/*
 * Waits one frame so URL can be set after creation, then assigns the sprite that ZGDataContainer
 * returns for it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZGWWWFriendSprite : MonoBehaviour
{
	public SpriteRenderer _spriteRenderer;

	public string URL = string.Empty;

	private IEnumerator Start()
	{
		yield return null;
		this._spriteRenderer.sprite = ZGDataContainer.GetFriendSprite(this.URL);
	}
}
