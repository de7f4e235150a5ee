using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class ZGPacket_Notify : ZGPacket
{
    public ZGPacket_Notify()
    {
    }


    protected override void SetField( JSONObject json )
    {

        json.Add("Language", ZGLocalize.MyLanguge.ToString());
        json.Add("version", ZGVersion._bundleVersion);
        string strDevice = string.Empty;
        if( Application.platform == RuntimePlatform.Android )
        {
            strDevice = "A";
        }
        else if( Application.platform == RuntimePlatform.IPhonePlayer )
        {
            strDevice = "I";
        }
        else
        {
            strDevice = "P";
        }
        
        json.Add( "device", strDevice );

    }

    protected override void Complete(JSONObject json)
    {
        Debug.Log("complete");
        Queue<tagNotifyData> notifyData = ZGNotifyUI.NotifyData;

        // With no queue to fill, the response is ignored and nothing is cleared.
        if( notifyData == null ) 
            return;

        //이전 데이터를 초기화 한다.
        notifyData.Clear( );

        JSONArray _array = json.GetArray( "NOTICE" );
        
        // Reached after the clear, so a response without NOTICE leaves the queue empty.
        if( _array == null )
        {
            Debug.Log("json array is null");;
            return;
        }
       

        for( int i = 0; i < _array.Length; i++ )
        {
            JSONObject _jsonData = _array[ i ].Obj;


            tagNotifyData data = new tagNotifyData();

            data.Type			= _jsonData.GetString( "TYPE" );
            data.ID				= _jsonData.GetString( "ID" );

            data.RewardID		= _jsonData.GetString( "REWORD_ID" );

            data.RewardCount    =   (int)_jsonData.GetNumber( "REWORD_CNT" );

            data.Title			= _jsonData.GetString( "TITLE" );
            // Removes the four-character text sequence backslash-r-backslash-n, real newlines and
            // the text backslash-n, in that order. This runs before the '#' replacement, so only
            // '#' produces line breaks. For example, "A#B" becomes two lines.
            data.Title = data.Title.Replace("\\r\\n", string.Empty).Replace( "\n", string.Empty ).Replace( "\\n", string.Empty );
            
            //#을 전부 줄바꿈으로 치환
            data.Title = data.Title.Replace("#","\n");

			
            data.Text  = _jsonData.GetString("TEXT");
            data.Text  = data.Text.Replace("\\r\\n", string.Empty).Replace("\n", string.Empty).Replace("\\n",string.Empty);

            //#을 전부 줄바꿈으로 치환
            data.Text = data.Text.Replace("#","\n");


            notifyData.Enqueue( data );

        }

    }
}
