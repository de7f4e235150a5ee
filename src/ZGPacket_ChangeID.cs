/*
 * Requests an ID change with the new id and name. Once the request completes, it persists the new
 * id locally.
 */
using UnityEngine;
using Boomlagoon.JSON;

public class ZGPacket_ChangeID : ZGPacket
{
	public string _newID = string.Empty;
	public string _name = string.Empty;

    public ZGPacket_ChangeID()
    {
        
    }
    
    protected override void SetField( JSONObject json )
    {
		// Both fields must be set by the caller before the packet is sent, or empty strings go
		// out.
		json.Add( "new_id", _newID );
		json.Add( "name", _name );
    }
    
    protected override void Complete( JSONObject json )
    {
		// Runs only once the request has completed, so the stored LOGIN_ID changes only after the
		// server accepts the change.
		EncryptedPlayerPrefs.SetString( "LOGIN_ID", _newID );
    }
}
