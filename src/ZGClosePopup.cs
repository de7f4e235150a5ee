/*
 * A quit confirmation popup. Opening shows it and registers Clk_Cancle with ZGUIManager's escape
 * handling. Cancelling removes that handler and hides the popup, and OK quits the application.
 */
using UnityEngine;

public class ZGClosePopup : MonoBehaviour
{
	//--------------------------------------------------------------------
	public void OnOpen()
	{
		this.gameObject.SetActive( true );

		ZGUIManager.SetEscapeObject( Clk_Cancle );
	}

    //--------------------------------------------------------------------
	public void Clk_Cancle()
	{
		// Removes the same handler OnOpen registered, so the two calls stay paired.
		ZGUIManager.PopEscapeObject( Clk_Cancle );

		this.gameObject.SetActive( false );
	}

    //--------------------------------------------------------------------
	public void Clk_OK()
	{
		Application.Quit();
	}
}
