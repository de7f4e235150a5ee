/*
 * Stores server connection settings parsed from a JSON object and hands them out by key. Parser
 * must run first. It clears the table, stores seven string settings, and refreshes the private IP
 * list only when server_patch reads READY. It then marks the DB-info receive state as OK. Until
 * Parser has run, GetData returns an empty string for every key.
 */
using UnityEngine;
using System.Collections.Generic;
using Boomlagoon.JSON;

public static class ZGDBInfoDataClass
{
    /// <summary>
    /// Member names double as dictionary keys in the KeyType overload of GetData, so each name must
    /// match a key written in Parser.
    /// </summary>
    public enum KeyType
    {
        php_path        =   0,
        fb,
        fb_app_link,
        server_patch,
        patch_time_from,
        patch_time_to,
        server_id,
    }

    static Dictionary<string,string>    _dicData = new Dictionary<string, string>();

    /// <summary>
    /// Keeps its previous contents when server_patch is anything other than READY.
    /// </summary>
    public static List<string> _privateIpList = new List<string>();

    public static void Parser( JSONObject obj )
    {
        _dicData.Clear();

        _dicData["php_path"] = ZGWWW.MakeJsonToURL(obj.GetString( "php_path" ));
        _dicData["fb"] = ZGWWW.MakeJsonToURL(obj.GetString( "fb" ));
        _dicData["fb_app_link"] = ZGWWW.MakeJsonToURL(obj.GetString( "fb_app_link" ));
        _dicData["server_patch"] = ZGWWW.MakeJsonToURL(obj.GetString( "server_patch" ));
        _dicData["patch_time_from"] = ZGWWW.MakeJsonToURL(obj.GetString( "patch_time_from" ));
        _dicData["patch_time_to"] = ZGWWW.MakeJsonToURL(obj.GetString( "patch_time_to" ));
        _dicData["server_id"] = ZGWWW.MakeJsonToURL(obj.GetString( "server_id" ));

        // Compared in upper case, so "ready" or "Ready" also refresh the IP list.
        if( _dicData["server_patch"].ToUpper().Equals("READY"))
        {
            _privateIpList.Clear();

            JSONArray ipArray = obj.GetArray( "manager_ip" );

            // A missing manager_ip array leaves the list cleared but empty.
            if( ipArray != null )
            {
                for( int i = 0; i < ipArray.Length; ++i )
                {
                    _privateIpList.Add( ipArray[ i ].Obj.GetString( "ip" ) );
                }
            }
        }

        ZGWWW._dbInfoServerReciveType = ZGWWW.DBInfoServerReciveType.OK;
    }

    /// <summary>
    /// Returns string.Empty for an unknown key, so callers cannot tell a missing key from a key
    /// whose stored value is empty.
    /// </summary>
    public static string GetData( string key )
    {
        if( _dicData.ContainsKey( key ) )
        {
            return _dicData[key];
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Looks up the enum member's name. For example, KeyType.server_id reads the "server_id" entry.
    /// </summary>
    public static string GetData( KeyType type )
    {
        if( _dicData.ContainsKey( type.ToString() ) )
        {
            return _dicData[type.ToString()];
        }
        else
        {
            return string.Empty;
        }
    }
}
