/*
 * Points the follow camera at a town object and waits for the camera to settle, then five more
 * seconds. It then hands the camera back to the player, saves the town level and sets
 * ZGPlayer.KEY_LOCK to false. The static calls go through the instance stored in Awake.
 */
using UnityEngine;
using System.Collections;

public class ZGTraceTownCamera : MonoBehaviour {

	private FollowCamera _fllowCamera;
	private void Start()
	{
		_fllowCamera = GetComponent<FollowCamera>();
	}

	private static ZGTraceTownCamera _instance = null;
	private void Awake()
	{
		_instance = this;
	}

	public static void Ready()
	{
		_instance._fllowCamera.target = null;
	}

	private void MoveNewTown(GameObject target)
	{
		_fllowCamera.target = target;

		StartCoroutine(CheckedMove());
	}

	private IEnumerator CheckedMove()
	{
		yield return null;

		// The first frame is skipped above so the camera can start moving; this loop then waits
		// until interpVelocity drops below 3.
		while(_fllowCamera.interpVelocity >= 3f)
		{
			yield return null;
		}

		yield return new WaitForSeconds(5f);

		_fllowCamera.target = ZGPlayer.player.gameObject;

		EncryptedPlayerPrefs.SetInt("SAVE_LOACAL_TOWN_LEVEL", ZGPlayerData._townLevel);
		ZGPlayer.KEY_LOCK = false;
	}

	public static void NewTown(GameObject target = null)
	{
		if(target == null)
		{
			return;
		}

		_instance.MoveNewTown(target);
	}
}
