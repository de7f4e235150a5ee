/*
 * Serializes _questData from ZGPacket_GetFBQuestListData into the FB_DQUEST and FB_AQUEST fields.
 * Each entry has the same CODE#COUNT#Y/N, comma-joined format that Complete parses. The field an
 * entry goes to depends on its definition's DTYPE.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Text;

public class ZGPacket_SetFBQuestListData : ZGPacket
{
    public ZGPacket_SetFBQuestListData()
    {

    }

    //데이터 배열
    private static StringBuilder d_QuestSB = new StringBuilder();
    /// <summary>
    /// Both builders are static, shared by every instance and emptied at the start of each
    /// SetField.
    /// </summary>
    private static StringBuilder a_QuestSB = new StringBuilder();

    //json
    protected override void SetField(JSONObject json)
    {
        base.SetField(json);
        d_QuestSB.Length = 0;
        a_QuestSB.Length = 0;
        for( int i = 0; i < ZGPacket_GetFBQuestListData._questData.Count; i++ )
        {
            ZGFBPopupQuestData _quest = GetQuest(ZGPacket_GetFBQuestListData._questData [ i ].Code);
            // Stored quests with no definition in either list are left out of both fields.
            if( _quest != null )
            {
                //데이터1 : Code, 데이터2 : count, 데이터3 : 완료여부
                string markStr = string.Empty;
                string AcheckStr = ( ZGPacket_GetFBQuestListData._questData [ i ].Clear ) ? "Y" : "N";
                markStr = string.Format("{0}#{1}#{2}",
                                        ZGPacket_GetFBQuestListData._questData [ i ].Code,
                                        ZGPacket_GetFBQuestListData._questData [ i ].Count,
                                        AcheckStr );


                // A comma is added only when the target builder already has content. For example,
                // D-type Q1 (2, N) and Q2 (0, Y) give "Q1#2#N,Q2#0#Y".
                if( ( _quest.DTYPE.Equals( "D" ) ? d_QuestSB : a_QuestSB ).Length > 0 )
                {
                    markStr = string.Format(",{0}",markStr);
                }

                // Only DTYPE "D" goes to FB_DQUEST. Every other DTYPE, whichever list defined it,
                // goes to FB_AQUEST.
                if( _quest.DTYPE.Equals( "D" ) )
                {
                    d_QuestSB.Append( markStr );
                }
                else
                {
                    a_QuestSB.Append( markStr );
                }
            }
        }

        json.Add( "FB_DQUEST", d_QuestSB.ToString() );
        json.Add( "FB_AQUEST", a_QuestSB.ToString() );
    }


    //퀘스트 데이터를 만들때 찾기 함수.
    private ZGFBPopupQuestData GetQuest( string Code )
    {
        ZGFBPopupQuestData[] quests = ZGDataContainer.GetFBQuest(true);
        for( int i = 0; i < quests.Length; i++ )
        {
            if( quests [ i ].CODE.Equals( Code ) )
            {
                return quests [ i ];
            }
        }

        quests = ZGDataContainer.GetFBQuest(false);        
        for( int i = 0; i < quests.Length; i++ )
        {
            if( quests [ i ].CODE.Equals( Code ) )
            {
                return quests [ i ];
            }
        }

        return null;
    }
}
