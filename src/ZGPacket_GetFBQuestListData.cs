/*
 * Loads Facebook quest progress from the server into the static _questData list and pushes changes
 * back through ZGWWW._setFBQuestListData. Quests travel as comma-separated entries of the form
 * CODE#COUNT#Y/N. Complete rebuilds the list from FB_AQUEST, or from the non-daily defaults when
 * that field is empty. It then adds fresh daily defaults when FB_NEW_QUEST is "Y", or parses
 * FB_DQUEST otherwise, and uploads when anything was reset. FBQuestPlay and FBTotalQuestPlay raise
 * counts up to each quest's MAX_CNT and upload when a count changes.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System.Collections.Generic;
using System.Text;

public class ZGPacket_GetFBQuestListData : ZGPacket
{
    public ZGPacket_GetFBQuestListData()
    {

    }

    public class ZGFBQuestData
    {
        public string Code = string.Empty;
        public int Count;
        public bool Clear;
    }

    /// <summary>
    /// Positions of the code, count and cleared flag within one '#'-separated quest entry.
    /// </summary>
    const int DATE_TYPE_CODE = 0;
    const int DATE_TYPE_COUNT = 1;
    const int DATE_TYPE_ISOK = 2;
    /// <summary>
    /// Reset in SetField and read at the end of Complete, so SetField has to run before Complete
    /// for the flag to start false.
    /// </summary>
    bool _isUpload;

    //데이터 배열
    static StringBuilder sb = new StringBuilder();    
    public static List<ZGFBQuestData> _questData = new List<ZGFBQuestData>();

    //json
    protected override void SetField( JSONObject json )
    {        
        base.SetField(json);
        _isUpload = false;

    }
    //json
    protected override void Complete( JSONObject json )
    {
        // Cleared even when FB_NEW_QUEST is empty, in which case the list stays empty and nothing
        // is uploaded.
        _questData.Clear( );
        string FB_NEW_QUEST     = json.GetString( "FB_NEW_QUEST" );
        if( !string.IsNullOrEmpty( FB_NEW_QUEST ) )
        {
            string    FB_AQUEST = json.GetString("FB_AQUEST");

            if( !string.IsNullOrEmpty( FB_AQUEST ) )
            {
                MakeQuestData( FB_AQUEST );
                // Runs while only the non-daily entries are loaded, so the default-list comparison
                // it makes sees no daily quests.
                RefreshNewQuest( );
            }
                
            else
            {
                MakeDefaultQuestData( false );
                _isUpload = true;
            }
            
            //새로운 퀘스트라면
            if( FB_NEW_QUEST.Equals( "Y" ) )
            {
                // Daily quests are appended at zero progress instead of being read from FB_DQUEST,
                // and the reset state is sent back.
                MakeDefaultQuestData( true );
                _isUpload = true;
            }
            else
            {
                string FB_DQUEST        = json.GetString("FB_DQUEST");
                if( !string.IsNullOrEmpty( FB_DQUEST ) )
                {
                    MakeQuestData( FB_DQUEST );
                }
            }
        }

        if( _isUpload )
        {
            ZGWWW.Connect ( ZGWWW._setFBQuestListData );
        }

    }
    protected override void ErrorFunc(int errorID)
    {
        ZGUIManager.Loading(false,false);
    }


    //코드로 데이터 찾기
    public static ZGFBQuestData Find( string CODE )
    {
        for( int i = 0; i < _questData.Count; i++ )
        {
            if( _questData[ i ].Code.Equals( CODE ) )
            {
                return _questData [ i ];
            }
        }

        return null;
    }
    //디폴트 퀘스트 데이터를 만듦
    private void MakeDefaultQuestData( bool isDaily )
    {
        sb.Length = 0;

        ZGFBPopupQuestData[] defaultQuest = ZGDataContainer.GetFBQuest( isDaily );

        for( int i = 0; i < defaultQuest.Length; i++ )
        {
            string mark = ( i + 1 < defaultQuest.Length ) ? string.Format( "{0}#{1}#{2}," , defaultQuest[ i ].CODE,0,"N" ) : string.Format( "{0}#{1}#{2}" , defaultQuest [ i ].CODE, 0, "N" );
            sb.Append( mark );
        }

        MakeQuestData( sb.ToString( ) );
    }
    //퀘스트 데이터 만들기
    private void MakeQuestData(string QuestStr)
    {
        string[] QuestData = QuestStr.Split( new char[ ] { ',' } );
        if( QuestData == null )
        {
            return;
        }

        ZGFBQuestData _newData = null;

        for( int i = 0; i < QuestData.Length; i++ )
        {
            string[] questData = QuestData[i].Split( new char[ ] { '#' } );
            if( !string.IsNullOrEmpty(questData[ DATE_TYPE_CODE ]) )
            {
                _newData = new ZGFBQuestData();
                if( _newData != null )
                {
                    _newData.Code = questData[ DATE_TYPE_CODE ];
                    _newData.Count = ( !string.IsNullOrEmpty( questData[ DATE_TYPE_COUNT ] ) ) ? int.Parse( questData[ DATE_TYPE_COUNT ] ) : 0;
                    _newData.Clear = ( !string.IsNullOrEmpty( questData[ DATE_TYPE_ISOK  ] ) ) ? questData[ DATE_TYPE_ISOK ].Equals( "Y" ) : false;

                    _questData.Add( _newData );
                }
            }
        }
    }

    //떄와 퀘스트가 다른지 체크
    private void RefreshNewQuest( )
    {
        if( !IsNewAllQuest( ) )
            return;
        
        /////////////// 리셋 ///////////////////////
        List<ZGFBQuestData> rmCache = new List<ZGFBQuestData>();
        for( int i = 0; i < _questData.Count; i++ )
        {
            ZGFBQuestData _newData = new ZGFBQuestData();
            _newData.Code = _questData [ i ].Code;
            _newData.Count = _questData[ i ].Count;
            _newData.Clear = _questData[ i ].Clear;
            rmCache.Add( _newData );
        }

        _questData.Clear( );
        ZGFBPopupQuestData[] defaultQuest = ZGDataContainer.GetFBQuest(false);
        for( int i = 0; i < defaultQuest.Length; i++ )
        {
            ZGFBQuestData _newData = new ZGFBQuestData();
            _newData.Code = defaultQuest [ i ].CODE;
            _newData.Clear = false;
            _newData.Count = 0;
            _questData.Add( _newData );
        }

        for( int i = 0; i < _questData.Count; i++ )
        {
            for( int j = 0; j < rmCache.Count; j++ )
            {
               if( rmCache[ j ].Code.Equals( _questData [ i ].Code ) )
                {
                    _questData [ i ].Clear = rmCache [ j ].Clear;
                    _questData [ i ].Count = rmCache [ j ].Count;
                }
            }
        }

        rmCache.Clear( );
        rmCache = null;
        _isUpload = true;
    }

    /// <summary>
    /// True if any stored code is missing from the non-daily defaults, or if the counts differ. For
    /// example, stored A,B against defaults A,B,C finds no unknown code, but 2 != 3 gives true.
    /// </summary>
    private bool IsNewAllQuest( )
    {
        ZGFBPopupQuestData[] defaultQuest = ZGDataContainer.GetFBQuest(false);
        for( int i = 0; i < _questData.Count; i++ )
        {
            bool isNew = true;
            for( int j = 0; j < defaultQuest.Length; j++ )
            {
                if( defaultQuest [ j ].CODE.Equals( _questData [ i ].Code) )
                {
                    isNew = false;
                    break;
                }
            }
            if( isNew )
            {
                return true;
            }
        }

        return _questData.Count != defaultQuest.Length;
    }

    //퀘스트 플레이
    public static void FBQuestPlay( string TYPE, bool isDayQuest = true )
    {
        //전체를 돌면서
        ZGFBPopupQuestData[] playQuest = ZGDataContainer.GetFBQuest(isDayQuest);

        bool isPlay = false;
        for( int i = 0; i < playQuest.Length; i++ )
        {
            if( playQuest[i].QTYPE.Equals( TYPE ) )
            {
                for( int j = 0; j < _questData.Count; j++ )
                {
                    if( _questData [ j ].Code.Equals( playQuest [ i ].CODE ) && !_questData [ j ].Clear && _questData [ j ].Count < playQuest[i].MAX_CNT)
                    {
                        _questData [ j ].Count ++;
                        isPlay = true;
                    }
                }

            }
        }

        if( isPlay == true )
        {
            ZGWWW.Connect( ZGWWW._setFBQuestListData );
        }
    }

    //퀘스트 종료
    public static void FBTotalQuestPlay( )
    {
        ZGFBPopupQuestData[] dailyQuest = ZGDataContainer.GetFBQuest( true );

        bool isPlay = false;

        for( int i = 0; i < dailyQuest.Length; i++ )
        {
            ZGPacket_GetFBQuestListData.ZGFBQuestData _newData = null;
            _newData = ZGPacket_GetFBQuestListData.Find(dailyQuest[ i ].CODE);
            
            if( _newData != null )
            {
                if( _newData.Clear == false )
                {
                    return;
                }
            }
        }

        ZGFBPopupQuestData[] defaultQuest = ZGDataContainer.GetFBQuest(false);
                
        for( int i = 0; i < defaultQuest.Length; i++ )
        {
            ZGPacket_GetFBQuestListData.ZGFBQuestData _newData = null;
            _newData = ZGPacket_GetFBQuestListData.Find(defaultQuest[ i ].CODE);
            
            if( _newData != null)
            {
                if( defaultQuest[ i ].QTYPE.Equals( "DQ" ) && !_newData.Clear && _newData.Count < defaultQuest[i].MAX_CNT)
                {
                    _newData.Count ++;
                    isPlay = true;
                }
            }
        }

        if( isPlay == true )
        {
            ZGWWW.Connect( ZGWWW._setFBQuestListData );
        }
    }
}
