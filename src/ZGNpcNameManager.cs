/*
 * Creates one hidden name label per configured NPC type at Awake and sets its localization ID from
 * the type. Lookups return the first label whose type matches. Callers set TRAGET_NPC on the
 * returned ZGLinkNpcNameData and call Show. Init hides every label and clears the targets, so each
 * must be assigned again before the next Show.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGNpcNameManager : MonoBehaviour {

	public ZGNpcNameUIItemData[] _npcTypeList;
	/// <summary>
	/// Built in _npcTypeList order. A type gets no entry when the "NPC Name" prefab is missing, and
	/// lookups for it then return null.
	/// </summary>
	List<ZGLinkNpcNameData> _nameObjectList = new List<ZGLinkNpcNameData>();
	//-----------------------------------------------------------------------------------
	void Awake() {
		MakeUI();
	}
	//-----------------------------------------------------------------------------------
	void MakeUI() {
		Transform parent = this.transform;

		for( int i = 0; i < _npcTypeList.Length; i++ ) {
			
			// The prefab is fetched on every pass, so one missing lookup skips only that type.
			Transform resource = ZGDataContainer.GetPrefab( "NPC Name" );
			if( resource != null ) {
				Transform npcUI = Object.Instantiate( resource );
				
				npcUI.parent = parent;
				npcUI.localPosition = Vector3.zero;
				npcUI.localScale = Vector3.one;
				
				npcUI.gameObject.SetActive( false );
				
				ZGLinkNpcNameData item = new ZGLinkNpcNameData();
				item.UI = npcUI.gameObject;
				item._linkData = _npcTypeList[i];
				_nameObjectList.Add( item );

				// Each prefab must have an NGUILabelChange and a UILabel among its children.
				NGUILabelChange label = npcUI.GetComponentInChildren<NGUILabelChange>();
				label._item.Label = npcUI.GetComponentInChildren<UILabel>();
				// The label's localization ID comes from the NPC type, so unmapped types get an
				// empty ID.
				label._item.LocalID = GetTypeToLocalID( _npcTypeList[i]._npcType );
			}		
		}
	}
	//-----------------------------------------------------------------------------------
	public string GetTypeToLocalID(BLOCK_OBJECT objectType)
	{
		// Thirteen types map to fixed localization IDs, and any type not listed returns an empty
		// string.
		switch(objectType)
		{
		case(BLOCK_OBJECT.SCARECROW):
			return "ID_NPC_HITMOD";
		case(BLOCK_OBJECT.BUFF_SHOP):
			return "ID_NPC_BUFFSHOP";
		case(BLOCK_OBJECT.SWEET_KNIGHT):
			return "ID_NPC_FACEBOOK";
		case(BLOCK_OBJECT.WARP):
			return "ID_NPC_WARP";
		case(BLOCK_OBJECT.RANK):
			return "ID_NPC_RANKING";
		case(BLOCK_OBJECT.TIP):
			return "ID_NPC_TIP";
		case(BLOCK_OBJECT.UPGRADE_SHOP):
			return "ID_NPC_SMITH";
		case(BLOCK_OBJECT.ACHIVEMENT):
			return "ID_NPC_ARCHIE";
		case(BLOCK_OBJECT.PRESENT):
			return "ID_NPC_BOX";
		case(BLOCK_OBJECT.GAMBLE):
			return "ID_NPC_GAMBLE";
		case(BLOCK_OBJECT.QUEST):
			return "ID_NPC_QUEST";
		case(BLOCK_OBJECT.EVENT):
			return "ID_NPC_EVENT";
        case (BLOCK_OBJECT.MANAGER):
            return "ID_NPC_MANAGER";
		default:
			return string.Empty;
		}
	}
	//-----------------------------------------------------------------------------------
	public void Init() {
		for( int i = 0; i < _nameObjectList.Count; i++ ) {
			_nameObjectList[i].UI.SetActive( false );
			// Clearing the target means Show needs TRAGET_NPC assigned again first.
			_nameObjectList[i].TRAGET_NPC = null;
		}
	}
	//-----------------------------------------------------------------------------------
	public ZGLinkNpcNameData GetUI( ZGTownNPC npc ) {
		// Returns the first entry with a matching type, so a type listed twice only ever yields
		// its first label.
		for( int i = 0; i < _nameObjectList.Count; i++ ) {
			if( _nameObjectList[i]._linkData._npcType == npc._objectTYpe ) return _nameObjectList[i];
		}
		
		return null;
	}
	//-----------------------------------------------------------------------------------
	public ZGLinkNpcNameData GetUI_SweetKnight() {
		// The three helpers below do the same first-match search for one fixed type each.
		for( int i = 0; i < _nameObjectList.Count; i++ ) {
			if( _nameObjectList[i]._linkData._npcType == BLOCK_OBJECT.SWEET_KNIGHT ) return _nameObjectList[i];
		}
		
		return null;
	}
	//-----------------------------------------------------------------------------------
	public ZGLinkNpcNameData GetUI_BuffShopNPC() {
		for( int i = 0; i < _nameObjectList.Count; i++ ) {
			if( _nameObjectList[i]._linkData._npcType == BLOCK_OBJECT.BUFF_SHOP ) return _nameObjectList[i];
		}
		
		return null;
	}
	//-----------------------------------------------------------------------------------
	public ZGLinkNpcNameData GetUI_Scarecrow() {
		for( int i = 0; i < _nameObjectList.Count; i++ ) {
			if( _nameObjectList[i]._linkData._npcType == BLOCK_OBJECT.SCARECROW ) return _nameObjectList[i];
		}
		
		return null;
	}
}
