/*
 * Pairs an NPC name label with the NPC it labels. Show turns the NPC's world position into a
 * viewport point with the main camera, and then into UI-camera world space. It adds the configured
 * offset and places the label there.
 */
using UnityEngine;

public class ZGLinkNpcNameData  {

	public GameObject UI;
	public Transform TRS, TRAGET_NPC;

	public  ZGNpcNameUIItemData		_linkData;

	public void Show( Camera mainCamera, Camera uiCamera ) {
		
		// The label's transform is cached on the first Show.
		if( TRS == null ) TRS = UI.transform;
		UI.SetActive( true );
		
		Vector3 viewPos = mainCamera.WorldToViewportPoint(TRAGET_NPC.position);
		Vector3 uiPos = uiCamera.ViewportToWorldPoint(viewPos);
		// z is zeroed before the offset is added, so the offset's z becomes the final z.
		uiPos.z = 0f;
		uiPos.x += _linkData._offest.x;
		uiPos.y += _linkData._offest.y;
		uiPos.z += _linkData._offest.z;
		TRS.position = uiPos;
	}
	
	public void HIde() {
		UI.SetActive( false );
	}
}
