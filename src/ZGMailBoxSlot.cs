/*
 * Shows one mail entry in the mail box. SetSlot picks the message by category, binds that
 * category's string sprites, and chooses the icon and amount by item code. Clk_Button starts a
 * claim request for the item's type to the mailbox URL. When the reply's retCode is 0, it runs the
 * type's callback, removes the slot and relays out the grid. It also lowers the stored new-mail
 * count, hides the new-mail marker and deletes the item from the box. The loading indicator is
 * switched on only for coin claims, but switched off when any claim coroutine ends.
 */
using UnityEngine;
using System.Collections;

public class ZGMailBoxSlot : MonoBehaviour {

	public UILabel		_text;
	public UISprite		_icon;
	public UILabel		_coinText;

	public ZGStringAndUISprite[]	_B;
	public ZGStringAndUISprite[]	_F;
	public ZGStringAndUISprite[]	_I;

	UIScrollView	_scrollView;
	ZGMailItemData _dataLink;
	ZGMailBox		_mailBox;

	//--------------------------------------------------------------------------------------------------------
	public void SetSlot( UIScrollView scrollView, ZGMailItemData dataLink, ZGMailBox mailUI )
	{
		_scrollView = scrollView;
		_dataLink = dataLink;
		_mailBox = mailUI;

		if( _dataLink != null )
		{
			// Categories "P", "F" and "R" select _B, _F and _I. Any other category leaves the text
			// unchanged and binds nothing.
			ZGStringAndUISprite[] bind = null;
			if( _dataLink.category.Equals( "P" ) )
			{
				bind = _B;
				_text.text = ZGLocalize.Text("ID_PURCHASE_MSG");
			}
			else if( _dataLink.category.Equals( "F" ) )
			{
				bind = _F;
				string msg = ZGLocalize.Text("ID_REWORD_MSG_F");
				// For "F" mail, the sender in from fills the first placeholder of the localized
				// message.
				_text.text = string.Format( msg, _dataLink.from );
			}
			else if( _dataLink.category.Equals( "R" ) )
			{
				bind = _I;
				// The type is matched case-insensitively through ToUpper, and any type other than
				// W or C gets the E message.
				if( _dataLink.type.ToUpper().Equals( "W" ) )
				{
					_text.text = ZGLocalize.Text("ID_REWORD_MSG_W");
				}
				else if( _dataLink.type.ToUpper().Equals( "C" ) )
				{
					_text.text = ZGLocalize.Text("ID_REWORD_MSG_C");
				}
				else
				{
					_text.text = ZGLocalize.Text("ID_REWORD_MSG_E");
				}
			}

			//.실제 데이터와 스트링 바인드.
			if( bind != null ) for( int i = 0; i < bind.Length; i++ ) bind[i].Set();

			// COIN, BUFF, GOLD, SILVER and BRONZE are fixed codes, and any other code is looked up
			// as a knight code. If no knight matches, the icon and text keep their earlier values.
			if( _dataLink.code.Equals( "COIN" ) )
			{
				_icon.spriteName = CoinImageName( _dataLink.cnt );
				// The "n0" format adds group separators and no decimals, so 12000 shows as
				// "12,000" in an English culture.
				_coinText.text = string.Format( "{0:n0}", _dataLink.cnt );
			}
			else if( dataLink.code.Equals( "BUFF" ) )
			{
				_icon.spriteName = "BUFF payment_1";
				_coinText.text = ZGLocalize.Text( "ID_DOUBLE_COIN" );
			}
			else if( _dataLink.code.Equals( "GOLD" ) )
			{
				_icon.spriteName = "UI_mail_gold";
				_coinText.text = string.Format( "{0:n0}", _dataLink.cnt );
			}
			else if( _dataLink.code.Equals( "SILVER" ) )
			{
				_icon.spriteName = "UI_mail_silver";
				_coinText.text = string.Format( "{0:n0}", _dataLink.cnt );
			}
			else if( _dataLink.code.Equals( "BRONZE" ) )
			{
				_icon.spriteName = "UI_Mail_bronze";
				_coinText.text = string.Format( "{0:n0}", _dataLink.cnt );
			}
			else
			{
				ZGExcelData_Knight data = ZGDataContainer.GetKnightData( _dataLink.code );
				if( data != null )
				{
					_icon.spriteName = data.NAME;
					_coinText.text =  ZGLocalize.Text( data.UI_NAME );
				}
			}
		}
	}
	//--------------------------------------------------------------------------------------------------------
	public void Clk_Button()
	{
		if( _dataLink.code.Equals( "COIN" ) )
		{
			// Only coin claims turn on the loading indicator.
			StartCoroutine( GetMail_Coroutine( "COIN", CoinComplete ) );

			ZGUIManager.Loading( true );
		}
		else if( _dataLink.code.Equals( "BUFF" ) )
		{
			// On success, the buff claim sets the coin-double flag and pushes server data through
			// ZGWWW.
			StartCoroutine( GetMail_Coroutine( "BUFF", delegate( Boomlagoon.JSON.JSONObject obj )
			{
				ZGPlayerData._isCoinDoubleBuff = true;
				ZGWWW.Connect( ZGWWW._setServerData );
			} ) );
		}
		else if( _dataLink.code.Equals( "GOLD" ) )
		{
			StartCoroutine( GetMail_Coroutine( "GOLD", GoldComplete ) );			
		}
		else if( _dataLink.code.Equals( "SILVER" ) )
		{
			StartCoroutine( GetMail_Coroutine( "SILVER", SliverComplete ) );
		}
		else if( _dataLink.code.Equals( "BRONZE" ) )
		{
			StartCoroutine( GetMail_Coroutine( "BRONZE", BronzeComplete ) );
		}
		else
		{
			// Every other code is claimed as "CHARACTER". The callback buys a fresh copy of the
			// knight data and does nothing if the code no longer resolves.
			StartCoroutine( GetMail_Coroutine( "CHARACTER", delegate( Boomlagoon.JSON.JSONObject obj )
			{
				ZGExcelData_Knight knightData = new ZGExcelData_Knight();
				ZGExcelData_Knight linkKnightData = ZGDataContainer.GetKnightData( _dataLink.code );
				if( linkKnightData == null ) return;
				linkKnightData.Copy( knightData );
				ZGPlayerData.BuyCharacter( knightData );
			} ) );
		}
	}
	//--------------------------------------------------------------------------------------------------------
	private void CoinComplete( Boomlagoon.JSON.JSONObject obj )
	{
		// The server's coin total replaces the local value rather than being added to it.
		ZGPlayerData._coin = (int)obj.GetNumber( "coin" );
	}
	//------------------------------------------------------------------------------------------
	private void GoldComplete( Boomlagoon.JSON.JSONObject obj )
	{

	}
	//--------------------------------------------------------------------------------------------------------
	private void SliverComplete( Boomlagoon.JSON.JSONObject obj )
	{

	}
	//------------------------------------------------------------------------------------------
	private void BronzeComplete( Boomlagoon.JSON.JSONObject obj )
	{

	}
	//--------------------------------------------------------------------------------------------------------
	private IEnumerator GetMail_Coroutine( string mail_type, System.Action<Boomlagoon.JSON.JSONObject> completeFunc )
	{
		// Without a stored login ID, no request is sent and only the loading indicator is turned
		// off.
		string userId = EncryptedPlayerPrefs.GetString( "LOGIN_ID", string.Empty );
		if( !string.IsNullOrEmpty( userId ) )
		{
			WWWForm form = new WWWForm();
			form.AddField( "login_id", userId );
			form.AddField( "idx", _dataLink.idx );
			form.AddField( "mail_type", mail_type );

			string url = ZGWWW.GAME_SERVER( ZGDBInfoDataClass.GetData( "php_path" ), _mailBox._getMailItemURL );
			WWW w = new WWW( url, form );

			yield return w;
			if( string.IsNullOrEmpty( w.error ) )
			{
				if( !string.IsNullOrEmpty( w.text ) )
				{
					Boomlagoon.JSON.JSONObject obj = Boomlagoon.JSON.JSONObject.Parse( w.text );
					// Any retCode other than 0 is logged, and the slot stays.
					if( obj.GetNumber("retCode") == 0 )
					{
						if( completeFunc != null ) completeFunc( obj );

						// Destroy takes effect at the end of the frame, so the remaining steps
						// still run on this slot.
						Destroy( gameObject );
						
						ZGPlayerInfoUi.Refresh();
						
						_mailBox._grid.enabled = true;
						_mailBox._grid.Reposition();

						// The lowered count is saved to PlayerPrefs, so it carries over to the
						// next session.
						ZGWWW.newMailCnt--;
						PlayerPrefs.SetInt( "MAIL_COUNT_quadarex", ZGWWW.newMailCnt );
						ZGUIManager._instance._newMailBoxOBJ.SetActive( false );

						_mailBox.DeleteItem( _dataLink );
					}
					else
					{
						Debug.LogError( "PHPError : " + w.text );
					}
				}
				else
				{
					Debug.LogError( "ECHO : " + w.error );
				}
			}
			else
			{
				Debug.LogError( "ServerError : " + w.error );
			}
		}

		// Reached on every path, including a missing login and server errors.
		ZGUIManager.Loading( false );
	}

	public string CoinImageName( int coin )
	{
		// More than 5000 coins gives gamble_coin4, 1001 to 5000 gives gamble_coin3, and 1000 or
		// less, zero and negatives included, gives gamble_coin2.
		if( coin > 5000 )
		{
			return ("gamble_coin4");
		}
		else if( coin <= 5000 && coin > 1000 )
		{
			return ("gamble_coin3");
		}
		else
		{
			return ("gamble_coin2");
		}
	}
}
