/*
 * Reads limited-edition sale data into static fields that ZGPacket_BuyLimitedEdition and others
 * read. Only the first array element counts. A "Y" flag copies index, count, from/to, knight code
 * and sale code. Any other flag resets everything through Init. A missing or empty array keeps the
 * previous values.
 */
using UnityEngine;
using Boomlagoon.JSON;
public class ZGPacket_GetLimitedEdition : ZGPacket {

    public ZGPacket_GetLimitedEdition()
    {
    }
    
    public static int _index = 0;
    public static int _cnt = 0;
    public static string _from = string.Empty;
    public static string _to = string.Empty;

	public static string _knight_code = string.Empty;
	public static string _sale_code = string.Empty;

    /// <summary>
    /// Restores every field to 0 or empty. It is also called from Complete when the first entry is
    /// not flagged "Y".
    /// </summary>
    public static void Init()
    {
        _index = 0;
        _cnt = 0;
        _from = string.Empty;
        _to = string.Empty;
		_knight_code = string.Empty;
		_sale_code = string.Empty;
    }

    protected override void Complete(JSONObject json)
    {
        JSONArray _array = json.GetArray( "limited_edition" );

        if( _array == null )
			return;

        if(_array.Length > 0)
        {
            if(_array[0].Obj.GetString( "limited_edition" ).Equals("Y") == true)
            {
                _index = (int)_array[0].Obj.GetNumber( "index" );
                _cnt = (int)_array[0].Obj.GetNumber( "cnt" );
                _from = _array[0].Obj.GetString( "from" );
                _to = _array[0].Obj.GetString( "to" );

				_knight_code = _array[0].Obj.GetString( "knight_code" );
				_sale_code = _array[0].Obj.GetString( "sale_code" );

            }
            else
            {
                Init();
            }
        }
    }
}
