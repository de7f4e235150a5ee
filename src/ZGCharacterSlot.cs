/*
 * Shows one knight in a scroll list, setting its tint and box and tile overlays from the knight's
 * attribute and whether ZGPlayerData._characterCode holds its code. SetData wires the scroll view,
 * copies the data into the slot's own knight record, sets sprite names and branches on ATTRIBUTE.
 * For owned NORMAL, HIDDEN and HIDE knights it changes the slot's record to DEFAULT and hides both
 * overlays. Start sizes the character sprite pixel-perfect one frame after starting. BuyCharacter
 * passes the slot's record to ZGPlayerData.
 */
using UnityEngine;
using System.Collections;

public class ZGCharacterSlot : MonoBehaviour
{
    public UIDragScrollView _dragScrollView;
    public UISprite _box;
    public UISprite _character;
    public UISprite _tile;

	public GameObject	_angelActiveObj;
	public GameObject	_soldOutObj;

    /// <summary>
    /// The slot's own record, a separate object from the one passed to SetData, so the ATTRIBUTE
    /// rewrites below never touch the caller's object.
    /// </summary>
    public ZGExcelData_Knight _knightData = new ZGExcelData_Knight();

    //---------------------------------------------------------------------------------
    private IEnumerator Start()
    {
        // Delays the sizing by one frame, so the sprite name in place after that frame is the one
        // measured.
        yield return null;
        _character.MakePixelPerfect();
    }

    //---------------------------------------------------------------------------------
    public void SetData(UIScrollView scrollView, ZGExcelData_Knight knightData)
    {
        if (_dragScrollView != null)
        {
            _dragScrollView.scrollView = scrollView;
        }

        // With null data, the branch below runs on whatever the slot's record already holds.
        if (knightData != null)
        {
            knightData.Copy(_knightData);
            _character.spriteName = knightData.NAME;
            _box.spriteName = knightData.BOX;
        }

        //.속성.
        if( _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.DEFAULT || _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.LIMITED || _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.NEWBIE )
        {
            // DEFAULT, LIMITED and NEWBIE knights are always shown white with no box or tile.
            WhiteColorCharacter();
            _box.gameObject.SetActive(false);
            _tile.gameObject.SetActive(false);
        }


        //.보통 캐릭터 인지 검사.
        else if (_knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.NORMAL)
        {
            // NORMAL knights keep their current colour. Owning one only turns it into DEFAULT and
            // hides the overlays.
            for (int i = 0; i < ZGPlayerData._characterCode.Count; i++)
            {
                if (ZGPlayerData._characterCode[i].Equals(_knightData.CODE))
                {
                    _knightData.ATTRIBUTE = KNIGHT_ATTRIBUTE.DEFAULT;
                    _box.gameObject.SetActive(false);
                    _tile.gameObject.SetActive(false);

                    break;
                }
            }
        }
        else if (_knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.HIDDEN)
        {
			// Shown black until the player is found to own this knight's code.
			BlackColorCharacter();
            for (int i = 0; i < ZGPlayerData._characterCode.Count; i++)
            {
                if (ZGPlayerData._characterCode[i].Equals(_knightData.CODE))
                {
                    _knightData.ATTRIBUTE = KNIGHT_ATTRIBUTE.DEFAULT;
                    WhiteColorCharacter();
                    _box.gameObject.SetActive(false);
                    _tile.gameObject.SetActive(false);

                    break;
                }
            }
        }

        //.BLACK.
        else if (_knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.PAY)
        {
            // PAY knights stay black whether owned or not.
            BlackColorCharacter();
        }

		else if ( _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.COIN_1000 ||
            _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.COIN_5000 ||
            _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.COIN_10000 ||
            _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.COIN_20000 ||
            _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.COIN_50000 ||
            _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.COIN_100000 )
		{
			// Coin-priced knights show white with no sold-out marker when ZGUIManager.CoinBuyDay
			// is true, and gray with the marker otherwise.
			_character.color = ZGUIManager.CoinBuyDay ? Color.white : Color.gray;

			if( _soldOutObj != null ) _soldOutObj.SetActive( !ZGUIManager.CoinBuyDay );
		}

		//.BUFF.
		else if( _knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.BUFF ) {
			// The angel object is shown only while the coin-double buff is active.
			if( _angelActiveObj != null ) _angelActiveObj.SetActive( ZGPlayerData._isCoinDoubleBuff );
		}

		else if (_knightData.ATTRIBUTE == KNIGHT_ATTRIBUTE.HIDE)
		{
			// HIDE behaves like HIDDEN: black until owned, then white without overlays.
			BlackColorCharacter();

			for (int i = 0; i < ZGPlayerData._characterCode.Count; i++)
			{
				if (ZGPlayerData._characterCode[i].Equals(_knightData.CODE))
				{
					_knightData.ATTRIBUTE = KNIGHT_ATTRIBUTE.DEFAULT;
					WhiteColorCharacter();
					_box.gameObject.SetActive(false);
					_tile.gameObject.SetActive(false);
					
					break;
				}
			}
		}
    }
	//-------------------------------------------------------------------------------------
	public void BlackColorCharacter()
	{
		// Both tint helpers skip the change when the character sprite is not assigned.
		if( _character != null ) _character.color = Color.black;
	}
    //-------------------------------------------------------------------------------------
    public void WhiteColorCharacter()
    {
        if (_character != null) _character.color = Color.white;
    }
    //-------------------------------------------------------------------------------------
    public void BuyCharacter()
    {
        // Passes the slot's record, whose ATTRIBUTE SetData may already have changed to DEFAULT.
        ZGPlayerData.BuyCharacter(_knightData);
    }
    //-------------------------------------------------------------------------------------
}
