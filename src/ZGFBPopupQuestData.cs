/// <summary>
/// Holds one quest's definition, progress and reward, as shown by a quest slot. COIN_IMAGE picks an
/// icon by reward size: 6000 gives gamble_coin4, 3000 gives gamble_coin3, and 1000 or less (zero
/// included) gives gamble_coin2. Copy overwrites every field of this instance with the values of
/// its argument.
/// </summary>
[System.Serializable]
public class ZGFBPopupQuestData
{
	public string CODE 		= string.Empty;
	public string TITLE		= string.Empty;
	
	public string DTYPE 		= string.Empty; 	// D:day, A:All
	public string QTYPE 		= string.Empty; 	// 퀘스트 타입
	public int	  CUR_CNT		= 0;	
	public int	  MAX_CNT  		= 0;
	public string REWARD_TYPE	= string.Empty;		// 보상 유무 	없음(#), 캐릭터, 코인
	public int 	  REWARD		= 0; 		// 값
	public string CHARCODE 		= string.Empty;		// 보상 캐릭터 코드
    
    public bool   IsComplete    = false;
    
    public string COIN_IMAGE    
    { 
        get
        {
            if(REWARD > 5000)
		        return "gamble_coin4";
            else if(REWARD <= 5000 && REWARD > 1000)
		        return "gamble_coin3";
            else
                return "gamble_coin2";
        }
    }
	
	public void Copy(ZGFBPopupQuestData dest)
	{
		this.CODE 			= dest.CODE;
		this.TITLE 			= dest.TITLE;
		this.DTYPE			= dest.DTYPE;
		this.QTYPE			= dest.QTYPE;
		this.CUR_CNT		= dest.CUR_CNT;
		this.MAX_CNT		= dest.MAX_CNT;
		this.REWARD_TYPE	= dest.REWARD_TYPE;
		this.REWARD			= dest.REWARD;
		this.CHARCODE		= dest.CHARCODE;
        
        this.IsComplete     = dest.IsComplete;
	}
}
