/*
 * Pins a label over a world target each LateUpdate by mapping it through the main camera to screen
 * space and back through the UI camera. OnOpen must set the cameras and target before the first
 * LateUpdate.
 */
using UnityEngine;

public class ZGGiftCoinLabelEffect : MonoBehaviour
{
	Camera _mainCamera;
	Camera _uiCamera;
	Transform _target;
	public UILabel _label;

	public void OnOpen(Camera mainCm,Camera uiCm,string Text, Transform Target)
	{
		_mainCamera = mainCm;
		_uiCamera = uiCm;
		_target = Target;
		_label.text = Text;
	}

	void LateUpdate ()
	{
		Vector3 screenPos = _mainCamera.WorldToScreenPoint(_target.position);
		Vector3 uiPos = _uiCamera.ScreenToWorldPoint(screenPos);
		uiPos.z = 0;
		this.transform.position = uiPos;
	}

	public void Delete()
	{
		Destroy(this.gameObject);
	}
}
